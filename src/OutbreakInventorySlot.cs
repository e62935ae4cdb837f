/*
 * Inventory slot cell that puts its item's name in the storage name label on select and clears the
 * label on deselect. An empty slot, with type -1, clears the label on select too.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OutbreakInventorySlot : MonoBehaviour, ISelectHandler, IDeselectHandler
{

    public OutbreakUIManager uiManager;

    public OutbreakInventoryManager inventoryManager;

    public Image backgroundImage;

    public Image itemImage;

    public Button inventoryButton;

    public Image crosshairsImage;

    public Text capacityText;

    public int capacity;

    // if type is -1, it is empty
    public int type = -1;

    private int slotId = -1;

    private void Awake()
    {
        // The GameObject's name must be an integer string or int.Parse throws; for example, a slot
        // object named "3" gets slotId 3.
        slotId = int.Parse(this.gameObject.name);
        // Overrides whatever the Inspector set, so every slot starts empty with zero capacity
        // until something fills it.
        type = -1;
        capacity = 0;
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (type == -1)
        {
            uiManager.inventoryManager.storageItemNameText.text = "";
        }
        else
        {
            uiManager.inventoryManager.storageItemNameText.text = uiManager.inventoryManager.ii.IdToName(type);
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        uiManager.inventoryManager.storageItemNameText.text = "";
    }

}
