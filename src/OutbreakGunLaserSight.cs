/*
 * Draws an aiming laser forward from this object and puts a small sphere where it strikes a
 * character or enemy. Update watches the ShootableWeapon's m_Aiming flag. A fresh press starts
 * LaserCheck, which latches isAiming after 0.3 seconds, and the line and dot are drawn only while
 * isAiming is true. startColor and endColor are copied to the LineRenderer every frame. Depending
 * on the laser skin read in Start, one of two looping coroutines may rewrite those colours, and
 * OnDisable and OnEnable stop and restart them.
 */
using UnityEngine;
using System.Collections;

public class OutbreakGunLaserSight : MonoBehaviour {

	private LineRenderer lineR;              
	private RaycastHit hit;                  
	private GameObject hitSphere;            
	/// <summary>
	/// Lags the weapon's aiming flag: it turns true only when LaserCheck confirms aiming, but
	/// Update clears it at once when aiming stops.
	/// </summary>
	private bool isAiming;                   
	public GameObject gun;                   
	private Opsive.UltimateCharacterController.Items.Actions.ShootableWeapon gunComponent;
	private bool isCoroutineRunning;
	Vector3 localPos = Vector3.zero;

	private GameObject laserDot;
	private Color startColor = new Color(1f, 0f, 0f, 0.8f);
	private Color endColor = new Color(0.85f, 0f, 0f, 0.8f);

	/// <summary>
	/// 0 keeps the default red laser, 1 runs RainbowUpdate, 2 runs VitalSignsUpdate and 3 sets a
	/// fixed yellow. Any other stored value behaves like 0.
	/// </summary>
	private int laserEffect = 0;
	private OutbreakInventoryManager inventoryManager;

    private Renderer laserDotColorRenderer;
    /// <summary>
    /// Index of the current rainbow segment, 0 to 6. Because it is a field, it survives the
    /// coroutine being stopped, so a restarted RainbowUpdate resumes at the interrupted segment.
    /// </summary>
    private int colorId = 0;

    private const uint laserSkinDlcAppId = 0u; // placeholder for the laser skin DLC app id



    /// <summary>
    /// Requires gun to be assigned with a ShootableWeapon and a LineRenderer on this object. The
    /// dot is built in code as a 0.03-scale sphere with no shadows and a trigger collider, and it
    /// starts hidden.
    /// </summary>
    public void Awake()
    {
        localPos = transform.localPosition;

        lineR = GetComponent<LineRenderer>();
        inventoryManager = FindObjectOfType<OutbreakInventoryManager>();
        gunComponent = gun.GetComponent<Opsive.UltimateCharacterController.Items.Actions.ShootableWeapon>();

        //Laser Dot Renderer
        laserDot = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        laserDotColorRenderer = laserDot.GetComponent<Renderer>();

        laserDotColorRenderer.material.color = new Color(1f, 0f, 0f, 0.4f);
        laserDotColorRenderer.material.SetFloat("_Glossiness", 1f);
        laserDot.layer = LayerMask.NameToLayer("Ignore Raycast");
        laserDot.GetComponent<Collider>().isTrigger = true;
        laserDot.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
        laserDotColorRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        laserDot.SetActive(false);
    }

    private void Start()
    {
        bool dlc = false;
        // Any exception from the Steam check is swallowed, leaving dlc false so the default laser
        // is used.
        try
        {
            if (SteamManager.Initialized && Steamworks.SteamApps.BIsDlcInstalled(new Steamworks.AppId_t(laserSkinDlcAppId)))
            {
                dlc = true;
            }
        }
        catch { }

        if (dlc && PlayerPrefs.GetInt("LaserSkin", 0) != 0)
        {
            laserEffect = PlayerPrefs.GetInt("LaserSkin", 0);
        }

        // Unity calls OnEnable before Start. On the first enable, OnEnable still sees laserEffect
        // as 0, so this block starts the skin; on later re-enables, OnEnable does it.
        if(laserEffect == 1)
        {
            StartCoroutine(RainbowUpdate());
        }
        else if (laserEffect == 2)
        {
            StartCoroutine(VitalSignsUpdate());
        }
        else if (laserEffect == 3)
        {
            startColor = Color.yellow;
            startColor = new Color(startColor.r, startColor.g, startColor.b, 0.8f);
            endColor = Color.yellow;
            endColor = new Color(endColor.r, endColor.g, endColor.b, 0.8f);
            laserDotColorRenderer.material.color = new Color(endColor.r, endColor.g, endColor.b, 0.4f);
        }
    }

    private void Update()
    {
        bool prevAiming = isAiming;

        lineR.startColor = startColor;
        lineR.endColor = endColor;


        if (gunComponent.m_Aiming == false)
        {
            lineR.SetPosition(0, Vector3.zero);
            lineR.SetPosition(1, Vector3.zero);
            isAiming = false;
        }

        // Only the frame where aiming switches on starts the check. The laser therefore appears
        // 0.3 seconds after aiming begins, and only if the weapon is still aiming at that moment.
        if(prevAiming == false && gunComponent.m_Aiming == true && isCoroutineRunning == false)
        {
            StartCoroutine(LaserCheck());
        }



        if (isAiming == false)
        {
            laserDot.SetActive(false);
            return;
        }

        lineR.SetPosition(0, transform.position);
        lineR.SetPosition(1, transform.position + transform.forward * 200f);


        int layerMask = 1 << LayerMask.NameToLayer("Character");
        int layerMaskTwo = 1 << LayerMask.NameToLayer("SubCharacter");
        int layerMaskThree = 1 << LayerMask.NameToLayer("Enemy");
        int finalMask = layerMask | layerMaskTwo | layerMaskThree;

        // Only the Character, SubCharacter and Enemy layers are tested, so scenery never stops the
        // beam. On a hit 12 units ahead, the line ends 12 units out and the dot sits there,
        // instead of the 200-unit default.
        if (Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity, finalMask))
        {
            lineR.SetPosition(1, hit.point);
            laserDot.transform.position = hit.point;
            laserDot.SetActive(true);

            laserDotColorRenderer.material.color = new Color(endColor.r, endColor.g, endColor.b, 0.4f);
        }
        else
        {
            laserDot.SetActive(false);
        }
    }

    /// <summary>
    /// Samples m_Aiming once after the delay. If aiming was released within 0.3 seconds, isAiming
    /// stays false and the laser never shows for that press.
    /// </summary>
    IEnumerator LaserCheck()
    {
        isCoroutineRunning = true;
        yield return new WaitForSeconds(0.3f);
        isAiming = gunComponent.m_Aiming;
        isCoroutineRunning = false;
    }

    /// <summary>
    /// Stopping coroutines also kills a pending LaserCheck. isCoroutineRunning is reset by hand
    /// here, or Update would never start a new check.
    /// </summary>
    private void OnDisable()
    {
        StopAllCoroutines();
        isAiming = false;
        isCoroutineRunning = false;

        if (Debug.isDebugBuild)
        {
            Debug.Log("OnDisable in Laser sight script");
        }
    }

    private void OnEnable()
    {
        StopAllCoroutines();

        if (laserEffect == 1)
        {
            StartCoroutine(RainbowUpdate());
        }
        else if (laserEffect == 2)
        {
            StartCoroutine(VitalSignsUpdate());
        }
        else if (laserEffect == 3)
        {
            startColor = Color.yellow;
            startColor = new Color(startColor.r, startColor.g, startColor.b, 0.8f);
            endColor = Color.yellow;
            endColor = new Color(endColor.r, endColor.g, endColor.b, 0.8f);
            laserDotColorRenderer.material.color = new Color(endColor.r, endColor.g, endColor.b, 0.4f);
        }
    }

    /// <summary>
    /// Picks a target colour from the player's state. Poison takes priority over health; then
    /// health at or below 30 gives red, at or below 60 orange, at or below 80 yellow, and above 80
    /// green. The chosen alpha is ignored, since each step forces alpha to 0.8.
    /// </summary>
    IEnumerator VitalSignsUpdate()
    {
        Color toColor = Color.green;

        while (true)
        {
            if(inventoryManager.outbreakPlayer.isPoisoned == true)
            {
                toColor = new Color(0.5f, 0f, 0.5f, 0.1f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 0f)
            {
                toColor = new Color(1f, 0f, 0f, 0.1f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 30f)
            {
                toColor = new Color(1f, 0f, 0f, 0.1f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 60f)
            {
                toColor = new Color(1f, 0.6f, 0f, 0.1f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 80f)
            {
                toColor = Color.yellow;
                toColor = new Color(toColor.r, toColor.g, toColor.b, 0.8f);
            }
            else
            {
                toColor = Color.green;
                toColor = new Color(toColor.r, toColor.g, toColor.b, 0.8f);
            }

            // t grows by 0.1 × deltaTime, so each fade lasts about 10 seconds (around 600 frames
            // at 60 fps), and the player's state is only read again after it ends. Each step lerps
            // from the already moved colour, so the colour nears the target well before t reaches
            // 1.
            float timeIncrement = 0.0f;
            while (timeIncrement < 1f)
            {
                startColor = Color.Lerp(startColor, toColor, timeIncrement);
                startColor = new Color(startColor.r, startColor.g, startColor.b, 0.8f);
                endColor = Color.Lerp(endColor, toColor, timeIncrement);
                endColor = new Color(endColor.r, endColor.g, endColor.b, 0.8f);
                timeIncrement += (0.1f) * Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Loops through red, orange, yellow, green, blue and two purple shades back to red. Each
    /// segment is a linear fade of about 10 seconds, so a full cycle takes around 70.
    /// </summary>
    IEnumerator RainbowUpdate()
    {
        Color fromColor = Color.red;
        Color toColor = Color.red;

        if (colorId > 6)
        {
            colorId = 0;
        }

        while (true)
        {

            switch (colorId)
            {
                case 0:
                    fromColor = Color.red;
                    toColor = new Color(1f, 0.6f, 0f);
                    break;

                case 1:
                    fromColor = new Color(1f, 0.6f, 0f);
                    toColor = Color.yellow;
                    break;

                case 2:
                    fromColor = Color.yellow;
                    toColor = Color.green;
                    break;

                case 3:
                    fromColor = Color.green;
                    toColor = Color.blue;
                    break;

                case 4:
                    fromColor = Color.blue;
                    toColor = new Color(0.29f, 0f, 0.5f);
                    break;

                case 5:
                    fromColor = new Color(0.29f, 0f, 0.5f);
                    toColor = new Color(0.93f, 0.51f, 0.93f);
                    break;

                case 6:
                    fromColor = new Color(0.93f, 0.51f, 0.93f);
                    toColor = Color.red;
                    break;

                default:
                    break;
            }

            float timeIncrement = 0.0f;
            while (timeIncrement < 1f)
            {
                startColor = Color.Lerp(fromColor, toColor, timeIncrement);
                startColor = new Color(startColor.r, startColor.g, startColor.b, 0.8f);
                endColor = Color.Lerp(fromColor, toColor, timeIncrement);
                endColor = new Color(endColor.r, endColor.g, endColor.b, 0.8f);
                timeIncrement += (0.1f) * Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            colorId = colorId + 1;

            if (colorId > 6)
            {
                colorId = 0;
            }
        }
    }
}
