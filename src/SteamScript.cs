/*
 * Defines a component whose Awake and DeleteSteamAppID methods have empty bodies.
 */
using UnityEngine;

public class SteamScript : MonoBehaviour
{
	void Awake()
	{
	}

	// -------------------------------------------------------------------
	private void DeleteSteamAppID()
	{
	}
}
