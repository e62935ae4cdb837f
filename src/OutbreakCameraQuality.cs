/*
 * Declares a private Camera field and performs no work in Awake.
 */
using UnityEngine;

public class OutbreakCameraQuality : MonoBehaviour
{
	private void Awake()
	{
	}

	private Camera cam;
}
