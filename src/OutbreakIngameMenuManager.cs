/*
 * Opens and closes the in-game pause menu and, in Onslaught mode, shows a game info panel.
 * OpenMenu refuses while another UI menu is open; otherwise it pauses through OutbreakUIManager,
 * shows the panel, selects a starting button and frees the cursor. CloseMenu runs a coroutine that
 * waits two frames, then hides the panel, locks the cursor and unpauses. isOpen is set on open and
 * cleared on close, and closing reads it to decide whether to unpause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Character.Abilities.Items;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Camera;
using Opsive.UltimateCharacterController.Demo.Traits;
using Opsive.UltimateCharacterController.Demo.UI;
using Opsive.UltimateCharacterController.Effects;
using Opsive.UltimateCharacterController.Events;
using Opsive.UltimateCharacterController.Game;
using Opsive.UltimateCharacterController.Input;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Items;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.Items.Actions.Impact;
using Opsive.UltimateCharacterController.Networking;
using Opsive.UltimateCharacterController.Networking.Character;
using Opsive.UltimateCharacterController.Networking.Objects;
using Opsive.UltimateCharacterController.Networking.Traits;
using Opsive.UltimateCharacterController.Objects;
using Opsive.UltimateCharacterController.Objects.CharacterAssist;
using Opsive.UltimateCharacterController.Objects.ItemAssist;
using Opsive.UltimateCharacterController.Platforms.Mobile;
using Opsive.UltimateCharacterController.Random;
using Opsive.UltimateCharacterController.SceneManagement;
using Opsive.UltimateCharacterController.Traits;
using Opsive.UltimateCharacterController.Traits.Damage;
using Opsive.UltimateCharacterController.Traits.Damage.Shields;
using Opsive.UltimateCharacterController.Traits.Events;
using Opsive.UltimateCharacterController.Traits.Senses;
using Opsive.UltimateCharacterController.Traits.Shooter;
using Opsive.UltimateCharacterController.UI;
using Opsive.UltimateCharacterController.Utility;
using Opsive.UltimateCharacterController.Networking.Game;
using Opsive.UltimateCharacterController.Networking.Utility;

public class OutbreakIngameMenuManager : MonoBehaviour
{
    public OutbreakUIManager outbreakUIManager;

    public AudioSource audioSource;

    public GameObject visibilityObj;    //Menu panel GameObject
    public GameObject buttonSelectedOnOpen;
    public bool isOpen;

    public GameObject gameInfoVisible;
    public Text gameInfoText;
    /// <summary>
    /// Must exist in the scene, since both opening and closing the menu set its DisableCursor.
    /// </summary>
    Opsive.UltimateCharacterController.Integrations.Rewired.RewiredInput rewiredInput;

    private GameObject playerObj;
    private bool closeMenuCoroutineIsRunning = false;


    private void Awake()
    {

        rewiredInput = FindObjectOfType<Opsive.UltimateCharacterController.Integrations.Rewired.RewiredInput>();
        playerObj = GameObject.Find("Gwen");

        //Set display on or off
        if (PlayerPrefs.GetInt("OnslaughtMode", 0) == 1)
        {
            //Turn on
            gameInfoVisible.SetActive(true);
            gameInfoText.text = "<color=orange>Onslaught Mode</color>\n" + "Enemies Killed: " + "0" + "/" + "75";
        }
        else
        {
            //Turn off
            gameInfoVisible.SetActive(false);
        }
    }

    public void OpenMenu()
    {
        // Returning early keeps this menu from opening over another menu and pausing a second
        // time.
        if(outbreakUIManager.AreAnyUIMenusOpen( false ) )
        {
            return;
        }


        outbreakUIManager.inspectManager.HideText();
        outbreakUIManager.PauseGame();

        isOpen = true;
        visibilityObj.SetActive(true);
        // Selecting a button gives keyboard and gamepad navigation a starting point.
        EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);

        rewiredInput.DisableCursor = false;

        audioSource.Play();
    }

    public void CloseMenu()
    {
        // Repeated close requests while the coroutine waits are ignored, so sound and unpause
        // happen only once.
        if(closeMenuCoroutineIsRunning == false)
        {
            StartCoroutine(CloseMenuCoroutine());
        }
    }

    IEnumerator CloseMenuCoroutine()
    {
        closeMenuCoroutineIsRunning = true;
        // The wait counts frame ends, not scaled time.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // When the menu wasn't open, the panel, selection and cursor are still reset, but sound
        // and unpause are skipped. A stray close therefore never unpauses the game.
        bool dontPlaySound = false;

        if(isOpen == false)
        {
            dontPlaySound = true;
        }

        //Unpause
        visibilityObj.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        isOpen = false;

        rewiredInput.DisableCursor = true;

        if(dontPlaySound == false)
        {
            audioSource.Play();
        }

        if ( dontPlaySound == false )
        {
            outbreakUIManager.UnPauseGame();
        }

        closeMenuCoroutineIsRunning = false;
    }

}
