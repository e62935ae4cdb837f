/*
 * Routes the in-game menus. It takes each menu manager from its source object, closes them all at
 * start, and each frame handles Quit/Back presses and the photo mode toggle. Other code can ask
 * AreAnyUIMenusOpen before acting, and can call QuitGame, Retry, PauseGame or UnPauseGame. Pausing
 * freezes every behavior tree's AI, nav agent and animator, plus global time, and unpausing
 * reverses those steps. isPaused stops either call from running twice in a row.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.SceneManagement;
using BehaviorDesigner.Runtime;
using Opsive.UltimateCharacterController.Events;
using Opsive.UltimateCharacterController.Integrations.Rewired;

public class OutbreakUIManager : MonoBehaviour
{
 
	/// <summary>
	/// Rewired player 0, polled for named actions each frame.
	/// </summary>
	private Player player;

	public GameObject persistentSourceObj;
	public OutbreakIngameMenuManager ingameMenuManager;
	public GameObject ingameMenuSourceObj;
	public OutbreakInspectManager inspectManager;
	public GameObject inspectSourceObj;
	public OutbreakNoteManager noteManager;
	public GameObject noteSourceObj;
	public OutbreakControlsMenuManager controlsManager;
	public GameObject controlsSourceObj;
	public OutbreakInventoryManager inventoryManager;
	public GameObject inventorySourceObj;
	public OutbreakPickupManager pickupManager;
	public GameObject pickupSourceObj;
	public ComboManager comboManager;
	public GameObject comboSourceObj;
	public DeathMenuManager deathManager;
	public GameObject deathSourceObj;
	public NoteSelectorManager noteSelectorManager;
	public GameObject noteSelectorSourceObj;

	private RewiredInput rewiredInput;
	public OutbreakUIFader uiFader;

	private GameObject playerObj;

	/// <summary>
	/// isPaused guards PauseGame and UnPauseGame. AreAnyUIMenusOpen counts isPhotoModeEnabled as an
	/// open menu unless it is told to ignore it.
	/// </summary>
	public bool isPaused = false;
	public bool isPhotoModeEnabled = false;

	void Start()
	{
		// Looked up by name. If it is absent, pausing still runs but skips the gameplay-input
		// event.
		playerObj = GameObject.Find("Gwen");

		this.player = ReInput.players.GetPlayer(0);
		rewiredInput = FindObjectOfType<RewiredInput>();
		// The public manager fields are overwritten from the source objects, so each source object
		// must carry the matching component.
		inspectManager = inspectSourceObj.GetComponent<OutbreakInspectManager>();
		ingameMenuManager = ingameMenuSourceObj.GetComponent<OutbreakIngameMenuManager>();
		noteManager = noteSourceObj.GetComponent<OutbreakNoteManager>();
		controlsManager = controlsSourceObj.GetComponent<OutbreakControlsMenuManager>();
		inventoryManager = inventorySourceObj.GetComponent<OutbreakInventoryManager>();
		pickupManager = pickupSourceObj.GetComponent<OutbreakPickupManager>();
		comboManager = comboSourceObj.GetComponent<ComboManager>();
		deathManager = deathSourceObj.GetComponent<DeathMenuManager>();
		noteSelectorManager = noteSelectorSourceObj.GetComponent<NoteSelectorManager>();


		//force close all menus
		ingameMenuManager.CloseMenu();
		noteSelectorManager.CloseMenu();
		noteManager.CloseMenu();
		controlsManager.CloseMenu();
		inventoryManager.CloseMenu();
		pickupManager.CloseMenu();
		comboManager.CloseMenu();
		deathManager.CloseMenu();

		persistentSourceObj.SetActive(false);
	}

	void Update()
	{
		// Quit and Back share this path, but only Quit opens the in-game menu. Back does nothing
		// here when no menu is open.
		if(player.GetButtonDown("Quit") || player.GetButtonDown("Back"))
		{
			// An open death menu swallows the press and also skips the photo mode check below.
			if(deathManager.isOpen)
			{
				return;
			}
			else
			{
				// While the controls menu is open, the press is ignored here.
				if(!controlsManager.isOpen)
				{
					if(ingameMenuManager.isOpen || noteManager.isOpen || inventoryManager.isOpen || pickupManager.isOpen || comboManager.isOpen || noteSelectorManager.isOpen)
					{
						// Closes six menus at once rather than only the top one, and leaves the
						// controls and death menus alone. Returning skips the photo mode check for
						// this frame.
						ingameMenuManager.CloseMenu ();
						noteSelectorManager.CloseMenu();
						noteManager.CloseMenu ();
						inventoryManager.CloseMenu ();
						pickupManager.CloseMenu();
						comboManager.CloseMenu();

						return;
					}
					else
					{
						if(player.GetButtonDown("Quit"))
						{
							ingameMenuManager.OpenMenu ();
						}
					}
				}

			}

		}

		if(player.GetButtonDown("Photo Mode"))
		{
			// The photo mode flag is ignored here so the same button can turn photo mode back off.
			// Any real menu still blocks the toggle.
			if(!AreAnyUIMenusOpen(true))
			{

				// Toggles on isPaused rather than isPhotoModeEnabled, so a press while paused by
				// other code unpauses the game.
				if(!isPaused)
				{
					PauseGame ();

					isPhotoModeEnabled = true;

					inspectManager.DisplayTextDirect (0.01f, "Photo Mode On");
				}
				else
				{
					UnPauseGame ();

					isPhotoModeEnabled = false;

					inspectManager.DisplayTextDirect (0.01f, "Photo Mode Off");
				}
			}
		}
	}

	/// <summary>
	/// True if any of the eight menu managers reports isOpen, or, unless ignorePhotoMode is set, if
	/// photo mode is on.
	/// </summary>
	public bool AreAnyUIMenusOpen(bool ignorePhotoMode = false)
	{
		if (!ignorePhotoMode) {
			if (!ingameMenuManager.isOpen && !noteManager.isOpen && !noteSelectorManager.isOpen && !inventoryManager.isOpen && !pickupManager.isOpen && !comboManager.isOpen && !controlsManager.isOpen && !deathManager.isOpen && !isPhotoModeEnabled) {
				return false;
			}
		} else {
			if (!ingameMenuManager.isOpen && !noteManager.isOpen && !noteSelectorManager.isOpen && !inventoryManager.isOpen && !pickupManager.isOpen && !comboManager.isOpen && !controlsManager.isOpen && !deathManager.isOpen) {
				return false;
			}
		}

		return true;
	}


	public void QuitGame()
	{
		uiFader.LoadLevel("TitleScreen", false);
	}

	public void Retry()
	{
        // Onslaught runs restart from their own scene. Otherwise the last save is reloaded and its
        // spawn scene opened. With no game state manager, no save, or a failed load, nothing
        // happens.
        if(PlayerPrefs.GetInt("OnslaughtMode") == 1)
        {
            uiFader.LoadLevel("Onslaught", false);
        }
        else
        {
            OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();

            if(gsm != null)
            {
                if (!gsm.DoesSaveGameExist())
                    return;

                if (!gsm.LoadGamePermenant())
                    return; //something went wrong

                uiFader.LoadLevel(gsm.gsm.spawnScene, false);
            }
        }
	}

	public void PauseGame()
	{
		// The flag is set before any work, so a second call returns at once.
		if (isPaused) {
			return;
		} else {
			isPaused = true;

			BehaviorTree[] myBehaviorTrees = FindObjectsOfType<BehaviorTree>();

			if (myBehaviorTrees == null) {
				return;
			}

			if (playerObj != null) {
				// Player input is switched off through an event sent to the player object.
				EventHandler.ExecuteEvent (playerObj, "OnEnableGameplayInput", false);
			}

			for (int i = 0; i < myBehaviorTrees.Length; i++) {

				// Each AI is halted on three fronts: the tree is disabled, an enabled nav agent is
				// stopped, and the animator speed is zeroed.
				myBehaviorTrees [i].DisableBehavior (true);

				UnityEngine.AI.NavMeshAgent n = myBehaviorTrees [i].GetComponent<UnityEngine.AI.NavMeshAgent> ();
				if (n != null) {
					if (n.enabled == true) {
						n.isStopped = true;
					}
				}

				Animator a = myBehaviorTrees [i].GetComponent<Animator> ();
				if (a != null) {
					a.speed = 0.0f;
				}
			}

			// A zero time scale freezes physics and scaled-time updates for everything else.
			Time.timeScale = 0.0f;
		}
	}

	public void UnPauseGame()
	{
		if (!isPaused) {
			return;
		} else {
			BehaviorTree[] myBehaviorTrees = FindObjectsOfType<BehaviorTree>();

			if (myBehaviorTrees == null) {
				return;
			}

			if (playerObj != null) {
				EventHandler.ExecuteEvent (playerObj, "OnEnableGameplayInput", true);
			}

			for (int i = 0; i < myBehaviorTrees.Length; i++) {

				myBehaviorTrees [i].EnableBehavior ();

				UnityEngine.AI.NavMeshAgent n = myBehaviorTrees [i].GetComponent<UnityEngine.AI.NavMeshAgent> ();
				if (n != null) {
					if (n.enabled == true) {
						// Any exception is swallowed so the remaining trees still resume.
						try {
							n.isStopped = false;
						} catch {
						}
					}
				}

				Animator a = myBehaviorTrees [i].GetComponent<Animator> ();
				if (a != null) {
					// Speed is reset to 1, not to its value before the pause.
					a.speed = 1.0f;
				}		
			}

			Time.timeScale = 1.0f;

			// Cleared only after all steps, so isPaused stays true while resuming.
			isPaused = false;
		}
	}
}
