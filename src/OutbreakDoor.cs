/*
 * A door that, once unlocked with a matching key, activates and destroys linked objects, records
 * its name in the saved state's forced-door list and removes itself.
 */
using UnityEngine;

public class OutbreakDoor : MonoBehaviour
{
    /// <summary>
    /// -1 lets any key open the door; otherwise the key type must match exactly, so a requirement
    /// of 2 rejects key 3.
    /// </summary>
    public int unlockRequirementType = -1;
    public string interactText = "";
    public GameObject[] objectsToActivate;
    public GameObject[] objectsToDestroy;
    OutbreakUIManager uiManager;
    OutbreakGameStateManager gsm;

    public void Awake()
    {
        uiManager = FindObjectOfType<OutbreakUIManager>();
        gsm = FindObjectOfType<OutbreakGameStateManager>();
    }

    /// <summary>
    /// Tries to unlock this door with a certain type of key.
    /// </summary>
    /// <param name="keyType">Type of the key used.</param>
    /// <returns>Access Granted</returns>
    public bool TryUnlock(int keyType)
    {
        if (unlockRequirementType == -1)
        {
            Unlock();
            return true;
        }
        else if (unlockRequirementType == keyType)
        {
            Unlock();
            
            return true;
        }

        return false;
    }

    /// <summary>
    /// Unlock does no key check and always returns true; null array entries are skipped.
    /// </summary>
    public bool Unlock()
    {
        for(int i = 0; i < objectsToActivate.Length; i++)
        {
            if(objectsToActivate[i] != null)
            {
                objectsToActivate[i].SetActive(true);
            }
        }

        for(int a = 0; a < objectsToDestroy.Length; a++)
        {
            if (objectsToDestroy[a] != null)
            {
                Destroy(objectsToDestroy[a].gameObject);
            }
        }

        // Each name is stored only once, so doors that share a name share one entry.
        if (!gsm.gsm.forceDoorSolve.Contains(gameObject.name))
        {
            Debug.Log(gameObject.name + " has been added to GSM Door list");
            gsm.gsm.forceDoorSolve.Add(gameObject.name);
        }

        Destroy(gameObject);
        return true;
    }
}
