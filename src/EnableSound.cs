using UnityEngine;

/// <summary>
/// Debug toggle: releasing P enables or disables this object's AudioSource.
/// </summary>
public class EnableSound : MonoBehaviour {
	public AudioSource pSound;
	// Use this for initialization
	void Start () {
		pSound = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.P))
		{
			pSound.enabled = !pSound.enabled;
		}
	}
}
