/*
 * Deactivates its own game object when Start runs.
 */
using UnityEngine;

public class Disabler : MonoBehaviour
{
	void Start()
	{
		this.gameObject.SetActive(false);
	}

	void Update()
	{
	}
}
