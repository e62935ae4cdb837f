/*
 * Holds the game's readable notes as arrays of pages and runs the paused reading panel that shows
 * them one page at a time. Notes builds a table from note number to pages in its constructor, and
 * OutbreakNoteManager owns one instance of it. OpenMenu refuses to open over another menu;
 * otherwise it pauses the game, shows the panel, turns the cursor on, disables player gameplay
 * input, marks the note as found in the game state and shows page 0. NextPage walks forward and
 * calls CloseMenu after the last page. CloseMenu defers the teardown to a coroutine that waits two
 * frame-ends, hides the panel, resets the cursor and indices, and unpauses only if the menu was
 * open.
 */
using Opsive.UltimateCharacterController.Events;
using Opsive.UltimateCharacterController.Integrations.Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Lookup table of readable documents: each key is a note number and each value is that note's
/// pages in reading order, with index 0 holding the title line that a freshly opened note shows
/// first.
/// </summary>
public class Notes
{

    /// <summary>
    /// Filled by the constructor with keys 0 through 21. A lookup with any other key throws
    /// KeyNotFoundException, so OpenMenu and NextPage must be given one of these numbers.
    /// </summary>
    public Dictionary<int, string[]> items;

    /// <summary>
    /// Builds every note up front, so constructing Notes, as OutbreakNoteManager's field
    /// initializer does, gives the full table without a loading step. Dictionary.Add throws on a
    /// repeated key, so each note number may appear only once here.
    /// </summary>
    public Notes()
    {
        // Built in a local variable and stored into items only after every Add has succeeded, so
        // items never refers to a half-filled table.
        var notes = new Dictionary<int, string[]>();

        // How to Play
        notes.Add(0, new string[] {
            "How to Play", // page 1
            "Story Mode\n\nYou are Gwen, a survivor of a nationwide viral epidemic that is transforming people into flesh hungry monsters. You escaped your suburban home with your daughter, Hope.\n\nWhen you awoke from a car crash, Hope was missing. You must find her.", // page 2
            "Game Tips\n\nExplore the environment and press the Interact button to inspect areas, pick up items or interact with puzzles.\n\nPress the Inventory button to check your equipment. You can use and equip items from this menu, as well as view your health status. You must equip a weapon to use it.", // page 3
            "Game Tips Continued\n\nEquipment, including ammunition, is extremely limited and scarce. You will need to decide for yourself when it's worth engaging an enemy, or fleeing from them, based on the situation.\n\nWhen you attack an enemy, they have a chance of being knocked down and incapacitated for a period of time. Use that window to escape!", // page 4
            "Game Tips Continued\n\nSearch for storage caches to stow items away for future use. Your inventory is extremely limited, so using the stroage caches is your key to managing your inventory.\n\nYou can also find side packs to expand your inventory if you search well enough.", // page 5
            "Onslaught Mode\n\nOnslaught Mode is a bonus game mode where your objective is to fight off huge waves of the undead.\n\nSearch the environment for supplies and survive at all costs." // page 6
        });

        // 1 - Startup Note
        notes.Add(1, new string[] {
            "Police Note", // page 1
            "We've had several instances of people stealing firearms and taking their own lives within the medical camp in the last twelve hours.\n\nIt seems to have been spurred by the infected reaching the treeline around the camp...", // page 2
            "It's not much, but I've locked away the remaining weapons in the trunk of my cruiser.\n\nI've set the code to 34...(the paper is torn past this point...)", // page 3
            "(I should look for this medical camp. I'm going to need the weapon in this cruiser to survive... Until I get this thing unlocked, I'm going to just need to dodge anything out here.)", // page 4
            "(When Hope and I were fleeing, we saw a lot of our neighbors turned into these... things. They were slow. I'm confident I can outrun them... Just gotta stay focused on finding the other half of this note... it must be in the medical camp...)" // page 5
        });

        // 2 - Medical Camp Note
        notes.Add(2, new string[] {
            "Bloodied Paper", // page 1
            "ATTENTION MEDICAL PERSONNEL\n\nWe have chosen to set up a FRMA camp in the large park next to the historical bell tower. We're dealing with a lot of refugees from neighboring suburban areas and we need the room.", // page 2
            "That being said, we do not have a tremendous amount of resources on-hand and we're quickly getting outpaced.\n\nWe've also had numerous instances of infected reaching the camp borderline, so we're enacting additional security.", // page 3
            "We're working with park authorities to help chain off some routes. This should reduce the amount of infected we're seeing around the camp. Be advised the chains are electrified. Burning seems to be very effective on the undead so this should prevent their entry.\n\nThe main entrance from the road is locked with a sturdy padlock.", // page 4
            "We've received this key and it's now in a lockbox near the historical site.\n\nDue to security, we've set the code to IDs of personnel working that clean-up area.", // page 5
            "The code is 4... (blood blocks most of the remaining code except for) ...1. The 4-digit code is comprised of the ID-tags of personnel working this area. It follows our protocol of having the first two digits rising, and the latter two digits falling.", // page 6
            "Reach out to security or medical heads if you need any additional support. Thank you." // page 7
        });

        // 3 - Infected Info
        notes.Add(3, new string[] {
            "Infected Report", // page 1
            "The infected are extremely resilient. We've been trying to keep the edges of the camp clear of them and it has taken a significant amount of firepower to even put a single one down.\n\nSmall caliber rounds have little effect except knocking them down.", // page 2
            "If you really need to put one out of commission for good, you need to use something bigger. We had a few high caliber handguns, shotguns and even a grenade launcher that worked wonders.\n\nHandguns though? You can knock 'em down, and then your best bet is to run for your life.", // page 3
            "We've tried to organize most of the better equipment remaining within the camp. The security team has locked them into cases when they're not in use. The cases are extremely secure - they will only open with an appropriate key.", // page 4
            "To further improve security, we've given these keys to chief personnel. We're actively making sure none of the keys are stored close together. If there is an uprising in the camp, or even worse it's overwhelmed, we want to ensure we don't lose everything at once.", // page 5
            "We've just got to hang in there. Just remember - if you see one of those things, either put it down for good, or knock it over and run for your life. That's your only chance to survive." // page 6
        });

        // 4 - Police Note 2
        notes.Add(4, new string[] {
            "Police Note 2", // page 1
            "(the note continues here)...21. It's not much security, but it'll keep any casual searchers away.", // page 2
            "I just wish we had more weapons and ammo, we're running very short across all of the remaining officers and these infected keep coming from every direction. I'm not sure how much longer we can last here...", // page 3
            "(I better head back to that cruiser and get the weapon in the trunk...)" // page 4
        });

        // 5 - C4 Note
        notes.Add(5, new string[] {
            "C4 Note", // page 1
            "This situation is getting out of control. When the military set up a camp out here, we thought it would help stabilize the area. They picked a deserted location so we'd have room to treat a larger population, but this went to hell extremely fast.", // page 2
            "After the infected broke through the camp perimeter yesterday, we had two soldiers raid the explosives and wire up several cars. When the next group of infected rushed, they kept detonating them.", // page 3
            "Maybe they thought the noise or fire would draw them off, but all it did was make them more focused and deadly. They tore right through the camp afterwards. I managed to escape with a few other cops, and we're trying to distribute the remainder of the supplies into caches.", // page 4
            "The APC up on the hill by the church building has the remaining explosives in it. I locked the side door key in a box by the camp here.", // page 5
            "I couldn't think of a good code, so I just used the numbers on the angel statues in the courtyard here. It's just the numbers in an DECREASING order. Easy to remember, but still will take some footwork for someone to figure it out.", // page 6
            "I don't think we're going to survive this without reinforcements. We're about to take another pass on the camp. If we can clear out the infected, we can continue our mission... but I just don't know anymore." // page 7
        });

        // 6 - Detonator Note
        notes.Add(6, new string[] {
            "Detonator Note", // page 1
            "We also just realized after fleeing the camp that we left the detonators for the explosives back in one of the fire safes...", // page 2
            "It's really not going to do us any good if we actually need these things, so Frank is going to try to get back into the camp and retrieve the detonators. In case any other officers read this, the safe combination is still 5551.", // page 3
            "Thankfully we got the explosives out when we did though..." // page 4
        });

        // 7 - Prize Flyer 1
        notes.Add(7, new string[] {
            "Prize Flyer", // page 1
            "Hey kids! Welcome to the annual Mountain Vale Community Carnival! We're going to have a great time with tons of games, the horsey ride, great snacks and more!", // page 2
            "But, it's not all fun and games at this carnival. You'll need to do some hard thinking about all the numbers you're learning in school! To claim your prize, you'll need to crack our super fun puzzle!", // page 3
            "Here's what you need to do! Check out the horsey ride. Each horse has a special two digit number labeled on it. Your mission is to figure out the 4-digit code to the prize box! The code is comprised of the SECOND DIGIT from each horse. Order them in ASCENDING ORDER based on their first digit!", // page 4
            "So for example, if you had the numbers 49 and 17, the order would be 79 because 1 comes before 4! But obviously these are fake numbers, you'll need to check out the horses to find the real ones!", // page 5
            "(There's a second note appended on the page that seems to continue it...)", // page 6
            "And if you don't figure out the code... you're going to die in this carnival of hell." // page 7
        });

        // 8 - Carnival Ad
        notes.Add(8, new string[] {
            "Carnival Ad", // page 1
            "Hey there kiddos! The Mountain Vale Community Carnival is here! All along the carnival walk, we'll have special fun booths set up that are dispensing tickets!", // page 2
            "Those tickets are YOUR KEY to AWESOME PRIZES! But even more important than that, they open your route to the SUPER CAMP where we'll all be meeting to sing songs and cheer our heritage.", // page 3
            "Make sure you take your parents with you. These tickets are NOT EASY to get. You'll see real spooks, super scares and even more as you try to collect all the tickets.", // page 4
            "It's the best fun! Get ready for a great time with your friends and family.", // page 5
            "(Another note is appended at the end...)", // page 6
            "Those idiots. They blocked themselves in and the horde tore through them. It was... perfection." // page 7
        });

        // 9 - Hope's Diary
        notes.Add(9, new string[] {
            "Hope's Diary", // page 1
            "Mom says we're going to be going up to a carnival next week! I'm so excited! There's going to be games, food and a ton of activities. It's going to be the best!!!", // page 2
            "It's where Mom used to live with Daddy before he had to go. Up in the woods where there are lots of animals and even birds.", // page 3
            "Mom says the carnival is all about earning tickets to get fabulous prizes, and if you get enough tickets, you get to visit a super special camp site! Mom said her and Dad would always get enough tickets to go. I know I can do the same too! I'm ready!", // page 4
            "(The pages are torn after this point.)", // page 5
            "(This doesn't make any sense. I've never been up here before... Why would Hope write this? She never even kept a diary... What the hell is going on here..." // page 6
        });

        // 10 - Memo 1
        notes.Add(10, new string[] {
            "Housing Memo", // page 1
            "We've been primarily using the medical camp we established for housing the infected personnel. We have most of the medical equipment there, so it's just been more convenient for treating.", // page 2
            "But we've been dealing with a tremendous amount of refugees coming in from the surrounding areas. We found some old camp cabins over there and we're sending people in that direction. They're in really bad shape, but it's going to have to do for now.", // page 3
            "We need to get the supplies from this road over there, but we've had a lot of blockages on the main road, so you need to take a somewhat convoluted route. Go back to where that idiotic carnival was set up, through the graveyard, past the medical camp and you'll see the entrance to the housing area.", // page 4
            "We keep the key locked up in this case here, so make sure to take it with you. The storage case lock is hard to get open though. Just force the lock with a screwdriver or something if necessary.", // page 5
            "Remember, all these supplies are perishable. You need to get them over there immediately or they'll go to waste. A lot of the senior guys are setting up shop in the housing area as well, so make sure to check in with them.", // page 6
            "Reach out to me or another supervisor if you have any issues. Good luck and keep an eye out for the infected... just take them out and don't think. They'll tear you apart otherwise..." // page 7
        });

        // 11 - Torn Letter
        notes.Add(11, new string[] {
            "Torn Letter", // page 1
            "Hey Kids! Are you ready to have some REAL fun!? Of course you are... I've taken some of your FAVORITE people and gotten them all to hang out with me here by these old cabins. If you want your ticket, you'll need to solve my WONDERFUL riddle! Here it is!", // page 2
            "From the old to the young, they came from all over, the only ones missing, WERE THOSE I MURDERED!", // page 3
            "Good luck kiddos! I'm sure you'll be able to figure that one out in NO TIME and get your shiny ticket. Then you can come join me at the camp-site. We'll have the best time..." // page 4
        });

        // 12 - Officer's Note
        notes.Add(12, new string[] {
            "Officer's Report", // page 1
            "I'm currently the 2nd Medical Officer of the camp, after Captain Davidson took his life a few hours ago. We haven't seen Mark Donnaly in over a day, so the chain of command is pretty much myself at this point. We're running low on supplies, ammunition and medical equipment.", // page 2
            "We took the remaining survivors and put them into the tents and barricaded as best we could. The humanoid ones can't really get through a thick mesh like a tent, and barricades screw them up pretty good. But it was pointless. Those damn reptile-like things showed up in the middle of the night and all hell broke loose.:", // page 3
            "People ran in all directions, but we were surrounded. A few of us go through the cabin's south of the camp. Donnaly had this area blocked off, as he said the worst of the infected patients were being put there.", // page 4
            "I had my orders to maintain the camp, so I never really had a chance to look what was happening on that side. But, when I ran away from those things, I saw it first hand.", // page 5
            "Donnaly found cages from one of the historical sites... they were from an exhibit going on covering ancient incarceration techniques. He brought them out of the museum and I guess set them up.", // page 6
            "His 'treatment' was putting people in these cages to let them rot away. They'd then burn the cages after reanimation to kill the infected, but the cages wouldn't melt or degrade from the fire. He must have done this with dozens of people.", // page 7
            "The quarantine made sense... we didn't have a way to treat this, and we couldn't let them back into the camp. So obviously no one second guessed when people never came back...", // page 8
            "We're finished. It's down to me and Rickedson. I'm going to make a break for the treeline and just try to get out of here. I doubt I'll make it." // page 9
        });

        // 13 - Graveyard Note
        notes.Add(13, new string[] {
            "Graveyard Note", // page 1
            "Did you ever hear the story of that strain of serial murders from the last few decades? It was always out in the open, always unassuming people. But one after another... they would go missing.", // page 2
            "A few had their bodies found. They were moved, always in a different place than the actual murder, and they were always intended to be found. They were placed with notes, each with a symbol. But, serial murders have happened before. Why is this special?", // page 3
            "Well, by 'coincidence', we are joined by all of these victims today. They were all placed in the same cemetery. Although they came from different places in life... they all ended the same. Killed by the same killer. Laid to rest together.", // page 4
            "And the worst part? They were sealed together with their killer... who was found with another note of his own.", // page 5
            "They only discovered he was the killer through DNA testing. His DNA was found on each of the victims... it was the common strain... but they could never identify it.", // page 6
            "Life is funny like that. You just never know where you'll end up.", // page 7
            "There's something special waiting for you. The killer is the key. Well, his emergence is anyway. Figure it out." // page 8
        });

        // 14 - Hope Letter 2
        notes.Add(14, new string[] {
            "Hope's Message", // page 1
            "I can't find Mommy... Looked everywhere... No one is here...", // page 2
            "I saw some police cars but there's nobody around. I was hoping to find a grown up. There's no food here either.", // page 3
            "I'm going to try to find the camp site Mom was always talking about... maybe she went there...", // page 4
            "Every since Daddy was gone, she talked about it non-stop. It must be great...", // page 5
            "(It just trails off after this point...)", // page 6
            "(She's just wandering around out here? She didn't even mention these monsters... What in the world is going on!? I've got to find this camp site. I just have no idea what she's talking about. I never visited a camp site out here...)" // page 7
        });

        // 15 - Electrical Note
        notes.Add(15, new string[] {
            "Electrical Memo", // page 1
            "With the rapid expansion of the FRMA camp to handle the infected, we've been trying to reinforce the road system to ensure the infected stay clear of the area. Unfortunately, once the infected broke through a lot of the equipment was damaged.", // page 2
            "They're sending a group of electricians up the main road, past the graveyard and church carnival area to try to repair one of the automated gates.", // page 3
            "The issue is that the road connects into a major highway, which has been a direct route for the infected to find us. It doesn't help that a lot of people got trapped on that road, which naturally multiplied the amount of infected we're dealing with.", // page 4
            "We'll need to repair the mechanism up there. I managed to find a bit more of the EL-52 coil in storage, and we're loading up one of the ambulances now to travel out there.", // page 5
            "The roads are getting fairly blocked though. We had someone steal an ambulance and try to drive it out of here... all they managed to really do is ram a dumpster and the engine block caught on fire.", // page 6
            "We need to be careful. There's so many infected out there, and all of our communication is gone now. I'm not sure what's happening outside of this area, but I think it's fair to say the entire state is dealing with this situation now.", // page 7
            "We're alone, and trapped. Our best bet is to get these roads reinforced and try to muster the remaining survivors to work together and defend the camp... The whole chain of command is going to hell...", // page 8
            "We're going to die out here... Might as well die doing our jobs.", // page 9
            "(It's completely torn after this point.)", // page 10
            "(What happened here. They set up a camp to help survivors, but they seemed to know about the infection beforehand. They must have had this all planned. But why? Why are there bodies hanging everywhere?)", // page 11
            "(None of this fits together at all... It's like a disconnected nightmare where nothing makes sense and everything is trying to kill me!)", // page 12
            "I better find that coil and get back past the graveyard and carnival. Maybe I can repair that gate to the main road and find a way out of here... I also need to find Hope... Where the hell is she!?)" // page 13
        });

        // 16 - Execution Note
        notes.Add(16, new string[] {
            "Shipping Manifest", // page 1
            "ATTN: FRMA SUPERVISORS\n\nThe following is the most recent shipping manifest requested by you for the Mountain Vale area. As noted in prior documents, these materials are highly confidential and cannot be shared under any circumstances with people outside of the leadership team. It's essential these rules are followed.", // page 2
            "x50 USB High Capacity Thumb Drives\nx50 High Definition Computer Monitor\nx50 High Speed Desktop Machines (with servers embedded)\nx50 Mice\nx50 Keyboards\nx30 500 Sheet Ream Printing Paper\nx20 Standard Issue Sidearm (9mm)\nx50 High Capacity 9mm Magazines.", // page 3
            "(It just continues like this for several more pages. It looks like a mix of office supplies, medical equipment, electronics, weapons... And it's all dated within the last week.)", // page 4
            "(This was all clearly planned. This isn't a camp set to aid survivors, this was all staged. But why? The whole area seems to be infected, so what makes this place so special?!)", // page 5
            "(There's also no survivors anywhere. I'm completely alone out here except for these... monstrosities. How has no one managed to survive. It's like I'm in purgatory or hell...)", // page 6
            "I need to get the hell out of here and find Hope. She has to be here somewhere!!)" // page 7
        });

        // 17 - Hope's Diary 2
        notes.Add(17, new string[] {
            "Hope's Diary 2", // page 1
            "(It looks like this is a continuation of Hope's journal. There's a few torn pages but I can make out some of it...)", // page 2
            "The big day is finally here! Mom says we're leaving in an hour and I'm beyond excited! I called Mam Mam and Pop Pop and must have woke them up just to say how excited I am!", // page 3
            "We're going to go out for breakfast on the way! I'm going to get pancakes! With pineapple! I'm so excited. This is going to be the best trip ever!", // page 4
            "My Mommy really is the best. I've had the best life. I don't blame her for a single thing that's happened. All of it...", // page 5
            "(What the hell... It just devolves into pages and pages of saying she doesn't blame me. Blame me for what!? What the hell is going on here. This place seems like it's not real. There's... real things here. But none of it is connected... Hope couldn't have written this...)", // page 6
            "(A carnival... a graveyard... a gas station without a road for cars to use it... it's just like a series of random things... and these monsters...)", // page 7
            "(There's no damn thing as monsters. And as much as I get hurt... I just keep going... I've never even fired a gun before any of this...)", // page 8
            "(I feel like I'm losing my mind... I need to find answers... I need to keep going... I need to keep killing everything in my path!)" // page 9
        });

        // 18 - Newspaper Clipping 1
        notes.Add(18, new string[] {
            "Newspaper Clipping", // page 1
            "New Rapids Daily Report\nAugust 22nd, 2012\n\nSad news emerging from a local family as their daughter went missing this past weekend while she was at summer camp. Reports say that there was local wildlife, potentially a bear, went into the camp and began destroying property.", // page 2
            "The animal reportedly broke through the door to one of the housing sections and woke the campers in the middle of the night. The children were able to escape by going through one of the windows while the bear was focused on some food the campers had out on a table.", // page 3
            "It was pitch black out and the students unfortunately ran into the woods. Camp counselers went out to search for them, but only a few have been located.", // page 4
            "There are active helicopter search parties out in the woods looking for the remaining children, and the authorities are confident they will find them quickly. Our prayers are with all of the families, especially our local family suffering this morning." // page 5
        });

        // 19 - Gwen's Diary 1
        notes.Add(19, new string[] {
            "Gwen's Diary", // page 1
            "They called us at 9AM on Tuesday. There still wasn't any sign of her. They have crews out sweeping the woods, but they still haven't found the rest of the children, except for the few that found their way back to camp a few hours after the bear attacked.", // page 2
            "Those woods are deep with a lot of off roads and camp sites, they're fairly confident the kids will stumble onto one of them. There were tracks heading into the woods from the camp, but the rain has washed most of it away.", // page 3
            "We just have to hope and wait now... but we're getting ready to head back up there to keep searching ourselves. The damn cell phone service up there is absolute shit though. So while we're up there, we're out of communication with the other search teams.", // page 4
            "I'm going to sue that camp into oblivion as soon as I get her back. Or I'll burn it to the ground." // page 5
        });

        // 20 - Newspaper Clipping 2
        notes.Add(20, new string[] {
            "Broadcast Transcript", // page 1
            "Thank you for joining us for the nightly news. It's August 26th and we're closing out one of the wettest summers in recent years. Tonight we bring sad news from one of the state's largest national parks.", // page 2
            "After an animal attack that exposed serious concerns about security at these summer camps, there were numerous children missing as they fled a large black bear. Search crews have been out all week frantically searching for the children.", // page 3
            "We're sad to report that remains have been recovered about three miles north of the camp. It appears the children got lost after fleeing the camp and stumbled into a deserted area of the woods where a once popular church carnival used to be held.", // page 4
            "The whole area was lost in a very bad fire over 40 years ago that took a lot of the forest with it, but it has since regrown and now is incredibly dense.", // page 5
            "Helicopters were unable to see through the thick foliage and they couldn't navigate a lot of the sheer cliffs out there. The terrible rain all week also caused search efforts to slow which contributed to the delay in finding the children.", // page 6
            "The remains are being recovered and we're expecting to have updates on how many children were found. Authorities said they would notify the families prior to a press conference where details would be held.", // page 7
            "Our thoughts are with the families tonight of these children. A truly heartbreaking story." // page 8
        });

        // 21 - Gwen's Diary 2
        notes.Add(21, new string[] {
            "Gwen's Diary 2", // page 1
            "We were out in the woods searching when they found the children. We didn't hear any of the messages until we got back, really late on Thursday. We found out in the worst way possible - the news had gotten the scoop and it was all over the TV.", // page 2
            "After calling the Captain in charge of the investigation, they asked us to come down to the city's municipal bulding first thing in the morning. They had an old morgue in the basement that wasn't used often, but they decided to use it to keep the press and onlookers away.", // page 3
            "As they led us into the building, we already knew the truth. She was gone. They had us identify her. There was a short ceremony a few days later. And she was gone.", // page 4
            "I still have the dreams where I think I'll be able to do something different and find her... that if I searched harder or did something different, it would have all been fine in the end.", // page 5
            "When I heard the reports of the cannibals, it all came back to me. As I got into the SUV and attempted to flee with everyone else, I wasn't concerned about what they were saying on the news, my thoughts were firmly stuck in the past... four years ago...", // page 6
            "I wasn't leaving to survive... All I wanted to do was go back to that camp site and burn it down. I figured there would be enough cover with the epidemic raging that it would give me my chance.", // page 7
            "And then as I was driving down one of the roads with traffic, just blackness. Then this nightmare.", // page 8
            "I need to wake up..." // page 9
        });

        // From here on, a note's page count is its array's Length, which NextPage uses to decide
        // when the note ends; for example, note 4 has four pages, at indices 0 to 3.
        items = notes;
    }

}

/// <summary>
/// MonoBehaviour that drives the note-reading panel. It tracks which note and page are on screen,
/// pauses the game through OutbreakUIManager while the panel is open, and marks every opened note
/// as found in the game state.
/// </summary>
public class OutbreakNoteManager : MonoBehaviour
{

    // List of all notes
    public Notes notes = new Notes();

    // Object to enable when the menu is open
    public GameObject visibilityObj;

    // The first button to be selected when the menu is opened
    public GameObject buttonSelectedOnOpen;

    // Text field that shows the current page of the note
    public Text text;

    // Are we currently in the menu?
    public bool isOpen;

    // Audiosource so we can process a sound for opening the menu
    public AudioSource audioSource;

    // Rewired input - used to enable the mouse while the menu is open
    private RewiredInput rewiredInput;

    // Current note being read
    private int currentNote = 0;

    // Current page of the note being read (usually 0)
    private int currentPage = 0;

    // Player local object
    private GameObject playerObj;

    /// <summary>
    /// Stays true for the whole run of CloseMenuCoroutine, including its two frame-end waits, so
    /// repeated CloseMenu calls during that time start no second coroutine.
    /// </summary>
    private bool closeMenuCoroutineIsRunning;

    /// <summary>
    /// Game-state holder found once in Awake. OpenMenu writes into its inner gsm object without a
    /// null check, so in a scene without an OutbreakGameStateManager, OpenMenu throws.
    /// </summary>
    private OutbreakGameStateManager gsm;

    /// <summary>
    /// Set in the Inspector. OpenMenu uses it to check for other open menus, hide the inspect text
    /// and pause the game; the close coroutine uses it to unpause.
    /// </summary>
    public OutbreakUIManager outbreakUIManager;

    /// <summary>
    /// Caches the scene lookups once, so the menu methods do not search the scene on every call.
    /// Anything missing at this point stays null for the life of the component.
    /// </summary>
    void Awake()
    {
        // Needed to turn the cursor on while reading and off again after closing. If no
        // RewiredInput exists, the cursor lines in OpenMenu and the close coroutine throw on the
        // null reference.
        rewiredInput = FindObjectOfType<RewiredInput>();
        // Found by object name. If no object with that name exists when this Awake runs, playerObj
        // stays null and OpenMenu skips disabling gameplay input.
        playerObj = GameObject.Find("Gwen");
        gsm = FindObjectOfType<OutbreakGameStateManager>();
    }

    /// <summary>
    /// Opens the panel on the given note. The guard runs before anything changes, so a refused open
    /// leaves all state untouched. The found flag is set before the first page is read. For
    /// example, OpenMenu(4) marks note 4 as found, shows its title string and plays the sound.
    /// </summary>
    public void OpenMenu(int note)
    {
        // Returns early while AreAnyUIMenusOpen reports a menu, leaving pause, selection, cursor
        // and reading position as they were; the argument passed is false.
        if (outbreakUIManager.AreAnyUIMenusOpen(false))
        {
            return;
        }

        outbreakUIManager.inspectManager.HideText();

        // The pause is requested before isOpen is set. CloseMenuCoroutine unpauses only when
        // isOpen is still true, which keeps each pause from here matched with one unpause.
        outbreakUIManager.PauseGame();

        // The close coroutine reads this flag to choose between a normal close and a silent one.
        isOpen = true;
        visibilityObj.SetActive(true);
        // Gives keyboard and gamepad navigation a starting button; with nothing selected, the
        // EventSystem has no button to send navigation and submit input to.
        EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);

        // Turns the mouse cursor on for the menu; the close coroutine sets DisableCursor back to
        // true.
        rewiredInput.DisableCursor = false;

        // Guarded because playerObj comes from a name lookup in Awake that can fail.
        if (playerObj != null)
        {
            // Sends the character controller's OnEnableGameplayInput event with false, so the
            // player character stops taking gameplay input while the note is open.
            EventHandler.ExecuteEvent(playerObj, "OnEnableGameplayInput", false);
        }

        // render the current note
        currentNote = note;
        // Every open starts on the title page, whatever page the note was left on when it was last
        // read.
        currentPage = 0;

        // The same note number indexes both notesFound in the game state and the Notes table, so
        // the two must use the same numbering.
        gsm.gsm.notesFound[note] = true;

        // Shows page 0. A note number missing from the Notes table throws here, after the found
        // flag has already been set.
        text.text = notes.items[currentNote][currentPage];

        // The same AudioSource plays on open, on each page turn and on a normal close; this class
        // never changes its clip.
        audioSource.Play();
    }

    /// <summary>
    /// Public entry for closing, also reached from NextPage after the last page. It only schedules
    /// the close: the panel stays visible and isOpen stays true until the coroutine finishes.
    /// </summary>
    public void CloseMenu()
    {
        // Ignores calls while a close is already pending, so the sound and the unpause run at most
        // once per close.
        if (!closeMenuCoroutineIsRunning)
        {
            StartCoroutine(CloseMenuCoroutine());
        }
    }

    /// <summary>
    /// Does the actual close after a short delay, then resets the panel, selection, cursor and
    /// reading position.
    /// </summary>
    IEnumerator CloseMenuCoroutine()
    {
        // Raised before the first yield, so any CloseMenu call during the waits sees it and starts
        // nothing.
        closeMenuCoroutineIsRunning = true;
        // The two frame-end waits push the teardown past the end of the current frame and the next
        // one, so input handled in those frames still finds the menu open and the game paused.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // A close of a menu that is not open is silent: it still hides the panel and resets the
        // cursor and indices, but it plays no sound and skips UnPauseGame, so it never lifts a
        // pause that OpenMenu did not make.
        bool silentClose = false;

        if (!isOpen)
        {
            silentClose = true;
        }

        // The panel is hidden and deselected whether or not the close is silent, so it always ends
        // hidden with no button keeping focus.
        visibilityObj.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);

        // Cleared here, at the end of the delay, rather than in CloseMenu, which is why isOpen
        // still reads true for the two frames after a close request.
        isOpen = false;
        // The cursor goes back to disabled even on a silent close.
        rewiredInput.DisableCursor = true;

        // Resets the reading position, so a NextPage call without a fresh OpenMenu works on note 0
        // rather than on the last note read.
        currentNote = 0;
        currentPage = 0;

        // Only a close of an open menu plays the sound, and it plays before the unpause below.
        if (!silentClose)
        {
            audioSource.Play();
        }

        // Pairs with the PauseGame call in OpenMenu, which is the only place in this class that
        // sets isOpen to true.
        if (!silentClose)
        {
            outbreakUIManager.UnPauseGame();
        }

        // Cleared last, so a new CloseMenu call is accepted only after this close has fully
        // finished.
        closeMenuCoroutineIsRunning = false;
    }

    /// <summary>
    /// Moves forward one page, or closes the menu when the current page is the last one. For
    /// example, note 6 has four pages: from page 2 it shows page 3, and from page 3 it calls
    /// CloseMenu instead.
    /// </summary>
    public void NextPage()
    {
        // currentPage + 1 is the index that would be shown next. Once that reaches Length there is
        // no page left, so the menu closes instead of indexing past the end of the array.
        if (currentPage + 1 >= notes.items[currentNote].Length)
        {
            // No page sound here; the close coroutine plays the sound itself when the menu was
            // open.
            CloseMenu();
            return;
        }

        // Reached only when the next index is in range, so currentPage stays between 0 and Length
        // - 1.
        currentPage++;

        // The text is read from the table on every turn rather than kept, so it always matches
        // currentNote and currentPage.
        text.text = notes.items[currentNote][currentPage];

        audioSource.Play();
    }

    public void PrevPage()
    {
        audioSource.Play();
    }

}
