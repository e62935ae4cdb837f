/*
 * Shows a yes/no prompt for picking up a world item and, on accept, either moves its amount into
 * the inventory or grows the inventory size. OpenMenu checks for room, stores the pending type,
 * capacity and item, then pauses the game and focuses the default button. Accept uses that pending
 * state and then calls CloseMenu, which clears it after a two-frame delay. Items taken in full,
 * and expansion items, are recorded by object name in the game state's destroy list. Partly taken
 * items have their remaining capacity saved by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Opsive.UltimateCharacterController.Items;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Integrations.Rewired;

public class OutbreakPickupManager : MonoBehaviour
{
    /// <summary>
    /// -1 means no pickup is pending; the close coroutine resets it to -1.
    /// </summary>
    private int type = -1;
    public OutbreakUIManager outbreakUIManager;
    public AudioSource audioSource;
    public GameObject visibilityObj;
    public GameObject buttonSelectedOnOpen;
    /// <summary>
    /// Its DisableCursor flag is turned off while the prompt is open and back on when it closes.
    /// </summary>
    private RewiredInput rewiredInput;
    /// <summary>
    /// Set by OpenMenu; if it is already false when the close coroutine runs, the close counts as
    /// forced, so no sound plays and the game is not unpaused.
    /// </summary>
    public bool isOpen;

    private GameObject playerObj;

    private int capacity;

    private OutbreakItem item;

    /// <summary>
    /// Stops a second close coroutine from starting and makes Accept return early until the current
    /// close finishes.
    /// </summary>
    private bool closeMenuCoroutineIsRunning;

    public Text pickupText;

    void Awake()
    {
        rewiredInput = FindObjectOfType<RewiredInput>();
        playerObj = GameObject.Find("Gwen");
    }

    public void OpenMenu(int newType, int newCapacity, OutbreakItem newItem)
    {
        // If another menu is open the request does nothing, and any pending state is left
        // untouched.
        if (outbreakUIManager.AreAnyUIMenusOpen(false))
        {
            return;
        }

        outbreakUIManager.inspectManager.HideText();

        // The room check runs before any state is stored, so on failure the prompt never opens and
        // only a message appears; type 15 gets its own message because it expands the inventory
        // rather than filling a slot.
        if (!outbreakUIManager.inventoryManager.IsRoomForItemInInventory(newType, newCapacity))
        {
            if (newType == 15)
            {
                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You can't expand your inventory size any further.");
                return;
            }
            outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Not enough room to pick up the " + outbreakUIManager.inventoryManager.ii.IdToName(newType) + ".");
            return;
        }

        // Accept reads these pending values later; capacity is the amount still held by the world
        // item.
        type = newType;
        capacity = newCapacity;
        item = newItem;

        pickupText.text = "Will you pick up the <color=orange>" + outbreakUIManager.inventoryManager.ii.IdToName(newType) + "</color>?";

        isOpen = true;
        visibilityObj.SetActive(true);
        // Focusing the default button lets a controller answer the prompt straight away.
        EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);
        rewiredInput.DisableCursor = false;
        outbreakUIManager.PauseGame();
        audioSource.Play();
    }

    public void CloseMenu()
    {
        if (!closeMenuCoroutineIsRunning)
        {
            StartCoroutine(CloseMenuCoroutine());
        }
    }

    IEnumerator CloseMenuCoroutine()
    {
        closeMenuCoroutineIsRunning = true;
        // Waiting two end-of-frames keeps the pending type, capacity and item set for the rest of
        // the current frame and the next before they are cleared.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        bool isForceClose = false;

        if (!isOpen)
        {
            //Closing isn't done via the Interface
            isForceClose = true;
        }

        type = -1;
        capacity = 0;
        item = null;
        visibilityObj.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        isOpen = false;
        rewiredInput.DisableCursor = true;
        if (!isForceClose)
        {
            audioSource.Play();
        }
        if (!isForceClose)
        {
            outbreakUIManager.UnPauseGame();
        }
        closeMenuCoroutineIsRunning = false;
    }

    public void Accept()
    {
        // A second press while the close is pending would take the same item again.
        if (closeMenuCoroutineIsRunning)
        {
            return;
        }
        // Type 15 raises the inventory size instead of adding an item.
        if (type == 15)
        {
            // Size grows in steps of 2 up to 16: at 14 it becomes 16, and at 16 the expansion is
            // refused.
            if (outbreakUIManager.inventoryManager.inventorySize <= 14)
            {
                outbreakUIManager.inventoryManager.inventorySize += 2;
                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You've expanded the size of your inventory.");
            }
            else
            {
                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You can't increase the size of your inventory any further.");
            }

            //Add to destroylist even if inventory stopped us
            OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();
            // Checking the name first means each name is stored in the destroy list only once.
            if (!gsm.gsm.forceObjDestroy.Contains(item.gameObject.name))
            {
                gsm.gsm.forceObjDestroy.Add(item.gameObject.name);
                if(Debug.isDebugBuild)
                    Debug.Log("Added " + item.gameObject.name + " to the destroy list");
            }
            // The item is hidden in both branches, so an expansion pickup is used up even when the
            // size could not grow.
            item.gameObject.SetActive(false);

            CloseMenu();
            return;
        }
        // The message uses the pending type and is shown before the add runs.
        outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Picked up the " + outbreakUIManager.inventoryManager.ii.IdToName(type) + ".");

        int capLeftover;
        // capLeftover is the part that did not fit; for example, capacity 30 with 12 left over
        // adds 18 and leaves 12 on the world item.
        outbreakUIManager.inventoryManager.AddItemToInventory(type, capacity, out capLeftover);

        int amountAddedToInventory = capacity - capLeftover;

        item.capacity -= amountAddedToInventory;

        // Fully taken items are hidden and listed by name for destruction, so they stay gone.
        if (item.capacity <= 0)
        {
            item.gameObject.SetActive(false);
            OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();

            if (!gsm.gsm.forceObjDestroy.Contains(item.gameObject.name))
            {
                gsm.gsm.forceObjDestroy.Add(item.gameObject.name);
                if (Debug.isDebugBuild)
                    Debug.Log("Added " + item.gameObject.name + " to the destroy list");
            }
        }
        else{
            // In this branch a missing game state manager is tolerated, and the remaining capacity
            // is simply not recorded.
            OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();
            if(gsm != null)
            {
                // A name not yet listed is added with its capacity; itemCapacityValue is matched to
                // itemCapacityKey by index.
                if(!gsm.gsm.itemCapacityKey.Contains(item.gameObject.name))
                {
                    gsm.gsm.itemCapacityKey.Add(item.gameObject.name);
                    gsm.gsm.itemCapacityValue.Add(item.capacity);
                }
                else
                {
                    // The value at the key's index is overwritten, so repeated partial pickups
                    // keep only the latest remainder.
                    int ind = gsm.gsm.itemCapacityKey.IndexOf(item.gameObject.name);
                    gsm.gsm.itemCapacityValue[ind] = item.capacity;
                    if (Debug.isDebugBuild)
                        Debug.Log("Set: "+item.gameObject.name + " capacity to: "+item.capacity);
                }
            }
        }

        // Closing is also what clears the pending state, and closeMenuCoroutineIsRunning blocks
        // another Accept until that is done.
        CloseMenu();
    }
}
