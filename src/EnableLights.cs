using UnityEngine;

/// <summary>
/// Debug toggle: releasing P switches this object's Light on or off.
/// </summary>
public class EnableLights : MonoBehaviour {
    private Light myLight = null;
	// Use this for initialization
	void Start () {
        myLight = gameObject.GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyUp(KeyCode.P))
        {
            myLight.enabled = !myLight.enabled;
        }
	}
}
