/*
 * Keeps a sprite facing the main camera and, through a coroutine polling every 0.3 seconds, shows
 * it only within range of the object named Gwen.
 */
using System.Collections;
using UnityEngine;

public class OutbreakBillboardSprite : MonoBehaviour
{
	private void Awake()
	{
		this.cam = GameObject.Find("Main Camera").transform;
		gwen = GameObject.Find ("Gwen").transform;
		bool flag = false;
		try
		{
			if (SteamManager.Initialized && Steamworks.SteamApps.BIsDlcInstalled(new Steamworks.AppId_t(1067230U)))
			{
				flag = true;
			}
		}
		catch
		{
		}
		// Range widens from 3 to 5 only when the Steamworks DLC check passes and either skin
		// preference equals 3; any exception leaves flag false.
		if (flag && (PlayerPrefs.GetInt("LaserSkin", 0) == 3 || PlayerPrefs.GetInt("FlashlightSkin", 0) == 3))
		{
			this.range = 5f;
		}
		StartCoroutine (CheckVisibility ());
	}

	private void Update()
	{
		this.transform.forward = -this.cam.forward;
	}

	IEnumerator CheckVisibility(){
		while (true) {
			if (Vector3.Distance (transform.position, gwen.position) < this.range) {
				this.spriteRenderer.enabled = true;
			} else {
				this.spriteRenderer.enabled = false;
			}
			yield return new WaitForSeconds (0.3f);
		}
	}

	private Transform cam;

	private Transform gwen;

	public SpriteRenderer spriteRenderer;

	private bool isTreasureHunterOn;

	private float range = 3f;
}
