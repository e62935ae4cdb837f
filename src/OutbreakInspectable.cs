using UnityEngine;

/// <summary>
/// Marks an object the player can inspect. inspectableId is the key into Inspectables.items.
/// </summary>
public class OutbreakInspectable : MonoBehaviour
{
    public int inspectableId = 0;
    public bool onEntry;
    public bool onlyDisplayOnce;
    public string loadLevel = ""; //Enter the scene name to load when the user opens inspectable

    private void Awake()
    {
        if (onEntry == true)
        {
            // Hides the first SpriteRenderer in this object or its active children. This throws if
            // there is none.
            GetComponentInChildren<SpriteRenderer>().gameObject.SetActive(false);
        }
    }
}
