/*
 * Runs on start outside the Onslaught scene and looks up the saved game state by this object's
 * name. A name listed for forced destruction removes the object. A name found in the capacity key
 * list takes its capacity from the value at the same index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OutbreakItem : MonoBehaviour
{

    public int type;

    // only used by storage cabinets
    public int capacity;

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "Onslaught")
        {
            return;
        }

        OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();

        if (gsm == null)
        {
            return;
        }

        if (gsm.gsm.forceObjDestroy.Contains(this.gameObject.name))
        {
            Destroy(gameObject);
        }

        // itemCapacityKey and itemCapacityValue are read as parallel lists, so a name found at
        // index 2 takes itemCapacityValue[2].
        if (gsm.gsm.itemCapacityKey.Contains(this.gameObject.name))
        {
            int id = gsm.gsm.itemCapacityKey.IndexOf(this.gameObject.name);
            capacity = gsm.gsm.itemCapacityValue[id];
        }
    }

}
