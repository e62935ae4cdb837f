/*
 * Clears the storage item name label both when this non-slot UI element gains selection and when
 * it loses it, so no item name stays on screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OutbreakInventoryNonSlot : MonoBehaviour, ISelectHandler, IDeselectHandler
{

    public OutbreakUIManager uiManager;

    public void OnSelect(BaseEventData eventData)
    {
        uiManager.inventoryManager.storageItemNameText.text = "";
    }

    public void OnDeselect(BaseEventData eventData)
    {
        uiManager.inventoryManager.storageItemNameText.text = "";
    }

}
