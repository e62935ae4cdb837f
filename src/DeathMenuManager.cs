/*
 * Shows the death screen after shutting the other UI panels, freezing the player's gameplay input
 * and all behavior-tree agents, and choosing which button gets focus. OpenMenu starts one
 * coroutine at a time, guarded by a flag, which closes the panels first and freezes everything
 * several frames later. CloseMenu hides the panel immediately, and the quit and retry buttons pass
 * through to OutbreakUIManager.
 */
using System.Collections;
using BehaviorDesigner.Runtime;
using Opsive.UltimateCharacterController.Events;
using Opsive.UltimateCharacterController.Integrations.Rewired;
using Rewired;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class DeathMenuManager : MonoBehaviour {
    public OutbreakUIManager outbreakUIManager;
    public AudioSource audioSource;
    public GameObject visibilityObj;
    public GameObject buttonSelectedOnOpen;
    public GameObject retryButtonObj;
    public bool isOpen;
    RewiredInput rewiredInput;

    GameObject playerObj;

    bool openMenuCoroutineIsRunning;

    private void Awake() {
        rewiredInput = FindObjectOfType<RewiredInput>();
        playerObj = GameObject.Find("Gwen");
    }

    public void OpenMenu() {
        if (!openMenuCoroutineIsRunning)
            StartCoroutine(OpenMenuCoroutine());
    }

    private IEnumerator OpenMenuCoroutine() {
        openMenuCoroutineIsRunning = true;
        outbreakUIManager.ingameMenuManager.CloseMenu();
        outbreakUIManager.noteSelectorManager.CloseMenu();
        outbreakUIManager.noteManager.CloseMenu();
        outbreakUIManager.inventoryManager.CloseMenu();
        outbreakUIManager.pickupManager.CloseMenu();
        outbreakUIManager.comboManager.CloseMenu();
        outbreakUIManager.isPhotoModeEnabled = false;
        outbreakUIManager.inspectManager.HideText();
        // Eight end-of-frame waits outlast the combo panel's two-frame deferred close, so any
        // UnPauseGame it calls runs before isPaused is set below.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        BehaviorTree[] behaviorTrees = FindObjectsOfType<BehaviorTree>();
        if (behaviorTrees == null) {
            yield break;
        }

        outbreakUIManager.isPaused = true;
        if (playerObj != null) {
            EventHandler.ExecuteEvent(playerObj, "OnEnableGameplayInput", false);
        }
        // Each behavior tree is disabled, and its NavMeshAgent is stopped only if one exists and
        // is enabled.
        for (int i = 0; i < behaviorTrees.Length; i++) {
            behaviorTrees[i].DisableBehavior(true);
            NavMeshAgent a = behaviorTrees[i].GetComponent<NavMeshAgent>();
            if (a != null && a.enabled) {
                a.isStopped = true;
            }
        }
        isOpen = true;
        visibilityObj.SetActive(true);
        rewiredInput.DisableCursor = false;
        audioSource.Play();
        retryButtonObj.GetComponent<OutbreakCanRetry>().CheckAndSetState();
        //check if save exists
        OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();
        // By operator precedence this reads (gsm present and retry allowed and a save exists) or
        // Onslaught mode, so Onslaught mode focuses Retry even without a game state manager.
        if (gsm != null && (gsm.gsm.safeToRetryOnDeath && gsm.DoesSaveGameExist()) || PlayerPrefs.GetInt("OnslaughtMode", 0) == 1) {
            EventSystem.current.SetSelectedGameObject(retryButtonObj);
        }
        else {
            EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);
        }
        openMenuCoroutineIsRunning = false;
    }

    public void CloseMenu() {
        bool silentClose = false;
        // Closing when not open still hides the panel and resets focus and cursor, but plays no
        // sound.
        if (!isOpen) {
            silentClose = true;
        }
        visibilityObj.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        isOpen = false;
        rewiredInput.DisableCursor = true;
        if (!silentClose) {
            audioSource.Play();
        }
    }

    public void QuitGame() {
        // Re-enables the cursor before handing quitting to the UI manager.
        rewiredInput.DisableCursor = false;
        outbreakUIManager.QuitGame();
    }

    public void Retry() {
        outbreakUIManager.Retry();
    }
}
