/*
 * Shows a pause-time list of found notes and hands the chosen note to the note manager. Update
 * opens it on the OpenNotebook button only when no other menu is open and the player isn't knocked
 * down. OpenMenu pauses the game, fills the buttons from the found-note flags and takes gameplay
 * input away from the player object. Closing and opening a note both run through coroutines that
 * wait whole frames, and closeMenuCoroutineIsRunning keeps a second close, or a note pick, from
 * starting while a close is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Opsive.UltimateCharacterController.Events;
using Opsive.UltimateCharacterController.Integrations.Rewired;
using System.Collections;

public class NoteSelectorManager : MonoBehaviour
{
    public OutbreakUIManager outbreakUIManager;
    Rewired.Player player;

    public AudioSource audioSource;
    public GameObject visibilityObj;
    public GameObject buttonSelectedOnOpen;

    public bool isOpen = false;

    public OutbreakNoteManager noteManager;
    OutbreakGameStateManager gsm;

    RewiredInput rewiredInput;
    GameObject playerObj;


    /// <summary>
    /// Stays set for the whole of CloseMenuCoroutine, including its two frame waits; CloseMenu and
    /// OpenNote both check it.
    /// </summary>
    bool closeMenuCoroutineIsRunning = false;
    void Awake()
    {
        player = Rewired.ReInput.players.GetPlayer(0);

        rewiredInput = FindObjectOfType<RewiredInput>();
        playerObj = GameObject.Find("Gwen");

        gsm = FindObjectOfType<OutbreakGameStateManager>();

        noteButtonButtons = new Button[27];

        for (int i = 0; i < noteButtonTexts.Length; i++)
        {
            // Buttons pair with noteButtonTexts by index: each text's parent object carries the
            // Button for that slot.
            noteButtonButtons[i] = noteButtonTexts[i].transform.parent.GetComponent<Button>();
        }

    }

    void Update()
    {
        if (!isOpen)
        {
            if (player.GetButtonDown("OpenNotebook") && !outbreakUIManager.inventoryManager.knockedDown)
            {
                if (!isOpen && !outbreakUIManager.noteManager.isOpen && !outbreakUIManager.ingameMenuManager.isOpen && !outbreakUIManager.controlsManager.isOpen && !outbreakUIManager.inventoryManager.isOpen)
                {
                    OpenMenu();
                }
            }
        }
    }


    public void OpenMenu()
    {
        if (outbreakUIManager.AreAnyUIMenusOpen(false))
        {
            return;
        }
        outbreakUIManager.inspectManager.HideText();
        outbreakUIManager.PauseGame();
        isOpen = true;

        // Slot i shows note i: a found note gets the first string of its entry and becomes
        // clickable, while an unfound one is blanked and disabled.
        for (int i = 0; i < 26; i++)
        {
            if (gsm.gsm.notesFound[i] == true)
            {
                noteButtonTexts[i].text = noteManager.notes.items[i][0];
                noteButtonButtons[i].interactable = true;
            }
            else
            {
                noteButtonTexts[i].text = "";
                noteButtonButtons[i].interactable = false;
            }

        }


        visibilityObj.SetActive(true);
        // Gives controller navigation a starting button; CloseMenuCoroutine clears the selection
        // again.
        EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);

        rewiredInput.DisableCursor = false;
        if (playerObj != null)
        {
            // Sends false to the player object's OnEnableGameplayInput event so the character
            // stops taking input while the list is open; skipped if the object wasn't found in
            // Awake.
            EventHandler.ExecuteEvent<bool>(playerObj, "OnEnableGameplayInput", false);
        }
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
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // If isOpen is already false when the waits end, the close still hides the panel and
        // cursor but plays no sound and doesn't unpause.
        bool skipPause = false;
        if (isOpen == false)
        {
            skipPause = true;
        }
        visibilityObj.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        isOpen = false;
        rewiredInput.DisableCursor = true;

        if (!skipPause)
        {
            audioSource.Play();
        }

        if (!skipPause)
        {


            outbreakUIManager.UnPauseGame();
        }

        closeMenuCoroutineIsRunning = false;
    }

    public void OpenNote(int id)
    {
        // Unfound notes are ignored, and so is any pick made while a close is pending.
        if(gsm.gsm.notesFound[id] == false)
        {
            return;
        }
        if(closeMenuCoroutineIsRunning)
        {
            return;
        }
        StartCoroutine(OpenNoteProcess(id));
    }

    IEnumerator OpenNoteProcess(int id)
    {
        CloseMenu();

       

        // Four end-of-frame waits outlast the two inside the CloseMenuCoroutine started just
        // above, so the list is hidden before the note manager opens its view.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        outbreakUIManager.noteManager.OpenMenu(id);
    }

    public Text[] noteButtonTexts;
    private Button[] noteButtonButtons;
}
