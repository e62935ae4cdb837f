/*
 * Forwards the given URL string to Unity's Application.OpenURL.
 */
using UnityEngine;

public class Misc : MonoBehaviour
{
	public void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
}
