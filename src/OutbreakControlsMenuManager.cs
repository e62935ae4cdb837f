/*
 * Opens and closes the controls menu through coroutines that spread their steps over several
 * frames, with flags so a repeated call does not start a second run of the same coroutine. Opening
 * closes the in-game menu, pauses the game, frees the cursor and opens the control mapper. Closing
 * hides it and locks the cursor. Only if the menu was open does closing also play a sound, start
 * the save indicator fade and unpause.
 */
using Rewired.UI.ControlMapper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OutbreakControlsMenuManager : MonoBehaviour
{
    public OutbreakUIManager outbreakUIManager;
    public AudioSource audioSource;
    public bool isOpen = false;
    private Opsive.UltimateCharacterController.Integrations.Rewired.RewiredInput rewiredInput;
    public ControlMapper controlMapper;
    public GameObject controlMapperDoneButton;

    public GameObject visibilityObj;
    private GameObject playerObj;

    private void Awake()
    {
        rewiredInput = FindObjectOfType<Opsive.UltimateCharacterController.Integrations.Rewired.RewiredInput>();
        playerObj = GameObject.Find("Gwen");
        saveIndicatorFader = FindObjectOfType<OutbreakUIFadeInAndOut>();
    }

    public void OpenMenu()
    {
        if (!openMenuCoroutineIsRunning)
        {
            StartCoroutine(OpenMenuCoroutine());
        }
    }

    IEnumerator OpenMenuCoroutine()
    {
        openMenuCoroutineIsRunning = true;
        if (outbreakUIManager.ingameMenuManager.isOpen)
        {
            outbreakUIManager.ingameMenuManager.CloseMenu();
        }

        // Six frame ends pass between closing the in-game menu and pausing and showing the control
        // mapper.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        isOpen = true;
        rewiredInput.DisableCursor = false;
        outbreakUIManager.PauseGame();

        visibilityObj.SetActive(true);
        controlMapper.Open();
        openMenuCoroutineIsRunning = false;
        // Selects the mapper's done button so keyboard or gamepad navigation starts there.
        EventSystem.current.SetSelectedGameObject(controlMapperDoneButton);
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

        bool ignoreFX = false;
        // A close when the menu is not open still hides it and locks the cursor, but skips the
        // sound, the fade and the unpause.
        if (!this.isOpen)
        {
            ignoreFX = true;
        }
        if (!ignoreFX)
        {
            audioSource.Play();
        }
        if (!ignoreFX)
        {
            saveIndicatorFader.StartAnimation();
        }
        visibilityObj.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);

        if (controlMapper.isOpen)
        {
            controlMapper.Close(true);
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        rewiredInput.DisableCursor = true;

        if (!ignoreFX)
        {
            outbreakUIManager.UnPauseGame();
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // isOpen stays true until the very end, so code that reads it during the close still sees
        // an open menu.
        isOpen = false;
        closeMenuCoroutineIsRunning = false;
    }

    bool openMenuCoroutineIsRunning = false;
    bool closeMenuCoroutineIsRunning = false;
    OutbreakUIFadeInAndOut saveIndicatorFader;
}
