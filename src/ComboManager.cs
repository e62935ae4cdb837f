/*
 * Runs a keypad panel for combination locks. OpenMenu binds an OutbreakComboLock and pauses the
 * game, and ComboButton appends each pressed digit and compares the growing string against the
 * lock's code. A match calls Unlock, which records the solve, activates and destroys the lock's
 * linked objects, and removes the lock. Closing is deferred through a coroutine guarded by a flag.
 * UnlockSpecific applies the same scene changes to a given lock without touching the panel,
 * counters or stats.
 */
using System.Collections;
using Opsive.UltimateCharacterController.Integrations.Rewired;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour {
    public OutbreakUIManager outbreakUIManager;
    OutbreakGameStateManager gsm;
    public AudioSource audioSource;
    public GameObject visibilityObj;
    public GameObject buttonSelectedOnOpen;
    public bool isOpen;
    RewiredInput rewiredInput;

    GameObject playerObj;

    bool closeMenuCoroutineIsRunning;

    private void Awake() {
        rewiredInput = FindObjectOfType<RewiredInput>();
        playerObj = GameObject.Find("Gwen");
        gsm = FindObjectOfType<OutbreakGameStateManager>();
        steamStats = FindObjectOfType<SteamStatsAndAchievements>();
    }

    OutbreakComboLock comboRef;
    public Text comboText;

    public void OpenMenu(OutbreakComboLock combo) {
        // Refuses to open while another UI menu is open, leaving comboRef and the entered code
        // unchanged.
        if (outbreakUIManager.AreAnyUIMenusOpen(false)) {
            return;
        }
        outbreakUIManager.inspectManager.HideText();
        comboText.text = "<color=yellow>" + combo.interactText + "</color>\n\nEnter Code: ";
        comboRef = combo;
        // Clearing the entry here makes each opening start from an empty code, since ComboButton
        // only appends.
        code = "";
        isOpen = true;
        visibilityObj.SetActive(true);
        EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);
        rewiredInput.DisableCursor = false;
        outbreakUIManager.PauseGame();
        audioSource.Play();
    }

    public void CloseMenu() {
        if (!closeMenuCoroutineIsRunning)
            StartCoroutine(CloseMenuCoroutine());
    }

    private IEnumerator CloseMenuCoroutine() {
        closeMenuCoroutineIsRunning = true;
        // Two end-of-frame waits defer the close; the flag set above makes any CloseMenu calls
        // during this wait do nothing.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        bool silentClose = false;
        // Checked after the wait: if the panel was not open, it is hidden without the sound or
        // unpausing.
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
        if (!silentClose) {
            outbreakUIManager.UnPauseGame();
        }
        closeMenuCoroutineIsRunning = false;
    }
    string code = "";
    public void ComboButton(int id) {
        comboText.text += id;
        code += id;
        // Exact string match, so for a code of 1234 the presses 1, 2, 3, 4 unlock on the fourth
        // press.
        if (code == comboRef.ComboCode) {
            Unlock();
        }
        else {
            // A wrong entry is rejected only after a fourth character: for 1234, entering 1, 2, 5
            // plays a click, and 1, 2, 5, 9 closes the panel with a message.
            if (code.Length > 3) {
                CloseMenu();
                outbreakUIManager.inspectManager.DisplayTextDirect(4.0f, "Incorrect code entered.");
            }
            else {
                audioSource.Play();
            }
        }
    }

    SteamStatsAndAchievements steamStats;

    public void Unlock() {
        // The lock's object name is added to the force-solve list only once, but puzzlesSolved
        // increments on every call.
        if (!gsm.gsm.forceComboLockSolve.Contains(comboRef.gameObject.name)) {
            Debug.Log(gameObject.name + " has been added to GSM lock list");
            gsm.gsm.forceComboLockSolve.Add(comboRef.gameObject.name);

        }
        gsm.gsm.puzzlesSolved++;
        for (int i = 0; i < comboRef.objectsToActivate.Length; i++) {
            if (comboRef.objectsToActivate[i] != null) {
                comboRef.objectsToActivate[i].SetActive(true);
            }
        }
        outbreakUIManager.inspectManager.DisplayTextDirect(4.0f, comboRef.unlockText);
        for (int i = 0; i < comboRef.objectsToDestroy.Length; i++) {
            if (comboRef.objectsToDestroy[i] != null) {
                Destroy(comboRef.objectsToDestroy[i].gameObject);
            }
        }
        if (SteamManager.Initialized) {
            if (steamStats != null) {
                steamStats.IncrementStat(SteamStatsAndAchievements.Stat.PUZZLES_SOLVED, 1, true);
            }
        }
        // The panel closes before the lock object is destroyed; the deferred close does not read
        // comboRef.
        CloseMenu();
        Destroy(comboRef.gameObject);
    }

    public void UnlockSpecific(OutbreakComboLock combo) {
        for (int i = 0; i < combo.objectsToActivate.Length; i++) {
            if (combo.objectsToActivate[i] != null) {
                combo.objectsToActivate[i].SetActive(true);
            }
        }

        for (int i = 0; i < combo.objectsToDestroy.Length; i++) {
            if (combo.objectsToDestroy[i] != null) {
                Destroy(combo.objectsToDestroy[i].gameObject);
            }
        }
        Destroy(combo.gameObject);
    }
}
