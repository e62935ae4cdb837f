/*
 * Plays a sequence of text pages picked by storyId, fading between them, then loads sceneOnEnd.
 * Awake grabs the input player and fader and blanks the text, Start launches the ProcessStory
 * coroutine, and Update lets Cancel or Quit skip straight to the end scene. Ids 0 to 3 use fixed
 * page arrays. Id 4 builds one results page from the game state manager's timing and counters and
 * records a reward unlock. Any other id loads sceneOnEnd at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Rewired;
using Opsive.UltimateCharacterController.Events;
using UnityEngine.SceneManagement;
using System;

public class OutbreakUIStoryManager : MonoBehaviour
{
	private OutbreakUIFader uiFader;
	private Player player;

	public Text storyUIText;

	/// <summary>
	/// The default -1 matches no case, so the end scene loads without showing text.
	/// </summary>
	public int storyId = -1;
	public string sceneOnEnd = "";

	/// <summary>
	/// Each element is one page shown on its own, and \n breaks lines within a page.
	/// </summary>
	private string[] story0 = 
	{
		"The wind blew with a chilly breeze...\nIt was September 2016... a truly unremarkable year...",
		"Then the reports began...\nA series of murders...\nThe local news became obsessed...",
		"Fear gripped the residents of a small midwestern town.\nEveryone was afraid the 'mad cannibals' were coming for them.",
		"And then that night... It was the 26th... It all broke loose. The city burned and everyone who could, fled.",
		"Gwen and her daughter Hope did the same. The moans of the dead echoing as they ran from their suburban paradise towards their car.",
		"They saw the grotesque remains of their neighbors as they drove. Buildings burned. The screams were everywhere.",
		"And as they followed a convoy of traffic north, they thought they were safe... But it wasn't meant to be.",
		"Gwen felt only a sudden impact... then darkness.\n\nWhen she awoke, she was in a different vehicle and Hope was missing...",
		"She had to find Hope. Nothing else mattered..."
	};

	private string[] story1 = {

		"Gwen finally remembered the truth of what happened. Trapped in her mind... unconscious... still searching...",
		"She couldn't change the past. There was no way to save Hope. She just found herself stuck in a loop.",
		"If she could just do it all again, she knew she'd be able to save her. She just needed to try harder.",
		"The visions of the grotesque creatures filled her mind, created this delusional 'fantasy' where she had a chance.",
		"Her eyes opened. She awoke in her car. The hood was on fire. She heard the moans of the dead again outside her window.",
		"People were running down the side of the road screaming. The monsters cutting them down like they were nothing.",
		"Then she saw flashlights and heard gunshots. The nearby undead quickly fell. A group of three people ran by her car.",
		"She stepped out. Pulled out her self defense pistol and ran after them. She realized her quest for revenge was pointless.",
		"She had to survive. She couldn't bring Hope back, but she could still make a life for herself, and maybe save others.",
		"The group was surveying a group of survivors who were injured. They had bites. There was no happy ending here.",
		"One of the women in the group turned to her and said 'Are you coming with us?'. She nodded.",
		"She found the hope to survive."
	};

	/// <summary>
	/// Pages may carry rich-text color tags, which the Text component renders.
	/// </summary>
	private string[] story2 = 
	{
		"Outbreak: Lost Hope",
		"Presented by Sample Games LLC",
		"<color=orange>Creator, Designer, and Programmer</color>\n\nAlex Example",
		"<color=orange>Special Thanks</color>\n\nTesterOne\nTesterTwo",
		"All events, people, organizations and references in this title are fictious. They are not intended to reference anyone living or dead.",
		"Thank you for playing.\n\nOutbreak is created by a single, indie developer. Your support means the world.",
		"<color=orange>Keep in touch:</color>\n\nhttp://www.game.example\nhttp://www.studio.example\n@ExampleGame"
	};

    private string[] story3 =
    {
        "<color=red>Nightmare Difficulty</color> and <color=orange>Arrange Mode</color> Unlocked!\n\nChange your difficulty in the Options Menu."
    };

	/// <summary>
	/// Set by Update on skip. The page loop checks it to drop the long hold and end at the next
	/// step.
	/// </summary>
	private bool endOnNextFadeOut = false;

	void Awake()
	{
		player = ReInput.players.GetPlayer(0);
		uiFader = FindObjectOfType<OutbreakUIFader> ();
		// Cleared so no placeholder text shows before the coroutine sets the first page.
		storyUIText.text = "";
	}

	// Use this for initialization
	void Start () 
	{
		// Started by name, and StopAllCoroutines in Update ends it.
		StartCoroutine("ProcessStory");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(player.GetButtonDown("Cancel") || player.GetButtonDown("Quit"))
		{
			// Stops the page loop first so it cannot change the text or call LoadLevel again after
			// the skip.
			StopAllCoroutines();
			uiFader.LoadLevel(sceneOnEnd, true);
			endOnNextFadeOut = true;
		}
	}

	IEnumerator ProcessStory()
	{
		int curId = 0;
		string[] story = null;

		//process story
		if(storyId == 0)
		{
			story = story0;
		}
		else if(storyId == 1)
		{
			story = story1;
		}
		else if(storyId == 2)
		{
			story = story2;
		}
        else if (storyId == 3)
        {
            story = story3;
        }
    else if(storyId == 4)
        {
            //End of Onslaught Mode, calculate rank

            OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();

            // Elapsed wall-clock time since the run began, not scaled game time.
            TimeSpan gameTime = DateTime.Now - gsm.gsm.timeAtStart;

            // Custom TimeSpan format. For example, 1 hour 5 minutes 3 seconds gives "1h 5m 3s".
            string displayTime = gameTime.ToString("h'h 'm'm 's's'");

            string rank = "F";

            // Thresholds are checked in ascending order, so the first match wins. 25 minutes fails
            // <23, passes <26 and ranks S+. 37 minutes ranks C, and 38 or more ranks F. The three
            // S ranks also store KnifeUnlocked = 1 in PlayerPrefs.
            if (gameTime.TotalMinutes < 23.0f)
            {
                rank = "S++";
                PlayerPrefs.SetInt("KnifeUnlocked", 1);
            }
            else if (gameTime.TotalMinutes < 26.0f)
            {
                rank = "S+";
                PlayerPrefs.SetInt("KnifeUnlocked", 1);
            }
            else if (gameTime.TotalMinutes < 30.0f)
            {
                rank = "S";
                PlayerPrefs.SetInt("KnifeUnlocked", 1);
            }
            else if (gameTime.TotalMinutes < 33.0f)
            {
                rank = "A";
            }
            else if (gameTime.TotalMinutes < 36.0f)
            {
                rank = "B";
            }
            else if (gameTime.TotalMinutes < 38.0f)
            {
                rank = "C";
            }
            else
                rank = "F";


            // A single-page story. The reward line below is chosen from the same rank.
            story = new string[] { "<color=yellow>Onslaught Mode Cleared!</color>\n\nRanking: " + rank + "\n\nGame Time: " + displayTime + "\nKills: " + gsm.gsm.enemiesKilled + "\nShots Fired: " + gsm.gsm.shotsFired + "\nTimes Healed: " + gsm.gsm.timesHealed };

            if (rank == "S++" || rank == "S+" || rank == "S")
            {
                story[0] += "\n\n<color=yellow>Reward Unlocked:</color> Super Knife";
            }
            else
            {
                story[0] += "\n\n<color=yellow>Reward Unlocked:</color> None";
            }
        }
		else
		{
			// Unknown id: load the end scene at once without showing anything.
			uiFader.LoadLevel(sceneOnEnd, false);
			yield break;
		}

		//set initial story part
		storyUIText.text = story [curId];

		//cycle through story parts
		for (int i = 0; i < story.Length; i++) 
		{
			// For each page: about 1.2 s plus two frames, then a 6 s hold (12 s in the
			// OnslaughtEnd scene) while the page is visible.
			yield return new WaitForSeconds (1.2f);
			yield return new WaitForEndOfFrame ();
			yield return new WaitForEndOfFrame ();

			if (!endOnNextFadeOut) {
				if (SceneManager.GetActiveScene ().name == "OnslaughtEnd")
					yield return new WaitForSeconds (12.0f);
				else
					yield return new WaitForSeconds (6.0f);
			}

			curId++;

			// The end check comes before the fade, so the last page goes straight to loading. A
			// one-page story such as story3 loads after its first hold, with no fade.
			if (curId >= story.Length || endOnNextFadeOut == true) {
				uiFader.LoadLevel (sceneOnEnd, false);
				yield break;
			}

			// Fade out, wait as long as the fade, swap the text while it is hidden, then fade in
			// so the change is not seen.
			uiFader.FadeOut ();
			yield return new WaitForSeconds (1.2f);
			yield return new WaitForEndOfFrame ();
			yield return new WaitForEndOfFrame ();
			storyUIText.text = story [curId];
			uiFader.FadeIn ();

		}
	}



}
