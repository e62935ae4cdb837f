/*
 * Each frame moves this object to the Player's position shifted by cameraDistance along x, with y
 * fixed at cameraHeight, and logs the player's x.
 */
using UnityEngine;
using Rewired;

public class zombie_mocap_01_follow_player : MonoBehaviour
{
	public GameObject Player ;

    public float cameraHeight = 10.0f;
    public float cameraDistance = 5.0f;
    // Update is called once per frame
    void Update()
    {
        Vector3 position = Player.transform.position;

        Debug.Log( position.x );
        
        position.y = cameraHeight;
        position.x = cameraDistance + position.x;
        transform.position = position;

    }
}
