/*
 * Holds a combination lock's interaction text, unlock text, code, and objects to activate or
 * destroy; Start looks up the state and combo managers.
 */
using UnityEngine;

public class OutbreakComboLock : MonoBehaviour
{
    public string interactText = "";
    public string unlockText = "";
    public string ComboCode = "";
    public GameObject[] objectsToActivate;
    public GameObject[] objectsToDestroy;

    public void Start()
    {
        FindObjectOfType<OutbreakGameStateManager>();
        FindObjectOfType<ComboManager>();
    }
}
