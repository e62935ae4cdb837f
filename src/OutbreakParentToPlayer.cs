using Opsive.UltimateCharacterController.Events;
using UnityEngine;

/// <summary>
/// Attaches this object to the player at zero local offset once the player exists.
/// </summary>
public class OutbreakParentToPlayer : MonoBehaviour
{

    private bool parented;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Searches for "Gwen" every frame until it is found, which covers a player spawned after
        // this object. After that the search stops.
        if (!parented)
        {
            GameObject playerObj = GameObject.Find("Gwen");

            if (playerObj != null)
            {
                parented = true;
                this.transform.SetParent(playerObj.transform);
                this.transform.localPosition = new Vector3(0, 0, 0);
            }
        }
    }

}
