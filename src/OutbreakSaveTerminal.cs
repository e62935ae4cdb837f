/*
 * Holds the spawn and facing marker objects for a save point.
 */
using UnityEngine;

public class OutbreakSaveTerminal : MonoBehaviour
{
    public GameObject spawnPoint;
    public GameObject faceDir;
}
