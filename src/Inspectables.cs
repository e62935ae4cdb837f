/*
 * Holds the fixed text for each inspectable id as a dictionary from an integer key to the message
 * shown for it. Keys run without gaps from 0 to 50, and most values hold two lines split by a
 * newline escape, so a caller gets both lines in one string. Nothing in this class reads the
 * table; lookups happen in whatever code holds an instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A plain class rather than a MonoBehaviour, so it is created with new instead of being attached
/// to a GameObject, and each instance builds its own copy of the dictionary.
/// </summary>
public class Inspectables
{
    /// <summary>
    /// The collection initializer calls Add for each pair, so a repeated key would throw
    /// ArgumentException when the class is constructed. Reading a key outside 0 to 50 through the
    /// indexer throws KeyNotFoundException, while TryGetValue returns false. Related entries sit
    /// together: 7 to 10 form a set of four, 16 to 19 each end with a labelled number, 22 to 31
    /// pair a name and year with IDs #0 to #9, and 34 to 41 are name and year-range records. The
    /// field is public and mutable, so other code can add or replace texts at run time.
    /// </summary>
    public Dictionary<int, string> items = new Dictionary<int, string>()
        {
            //Document Number, Document Elements
            { 0, "The entire engine block is in flames...\nI'm not driving this out of here..." },
            { 1, "Hope's not here... I need to find her...\nI better find a weapon or I'm not going to make it..."},

            { 2, "The bag has an ID card pinned to the side.\nIt says 'ID #8'." },
            { 3, "The bag has an ID card pinned to the top.\nIt says 'ID #2'." },
            { 4, "I better be careful with no weapon...\nGonna need to dodge if I run into any of those things."},
            { 5, "It looks like a triage camp is ahead...\nI wonder if Hope went there looking for help." },

            { 6, "Looks like there's a lot of room to store my extra inventory in here.\nI can also leave a note for Hope on the computer..." },

            { 7, "The seventh angel...\nDivinity." },
            { 8, "The fourth angel...\nForgiveness." },
            { 9, "The first angel...\nTruth." },
            { 10, "The ninth angel...\nWrath." },

            { 11, "A terminal used to remote trigger explosives.\nI need to plant C4 on the barricade..." },
            { 12, "I've set the C4 on the barricade.\nI need to trigger it from the station on those tables now..." },

            { 13, "I need to find some clues...\nWhat's that on top of the dumpster up ahead? I should investigate it." },
            { 14, "Still no sign of her, but she's got to be out here.\nI've gotta keep moving forward..." },

            { 15, "A church carnival... She loved these things...\nShe must be here somewhere..." },

            { 16, "The horse is covered in blood and grime...\nIt's labeled with 47." },
            { 17, "The horse is absolutely disgusting...\nIt's labeled with 23." },
            { 18, "The horse smells horrible...\nIt's labeled with 89." },
            { 19, "The horse is rusted...\nIt's labeled with 61." },

            { 20, "Still no sign of Hope... Where the hell is she?\nI'm running out of time..." },
            { 21, "I need to find a weapon with a flashlight...\nI better check these first few tents and find that cruiser code!" },
            { 22, "R. Moss\n1952 ID #0" },
            { 23, "A. Nater\n1983 ID #1" },
            { 24, "B. Killerman\n1976 ID #2" },
            { 25, "Q. Ning\n1948 ID #3" },
            { 26, "P. Alderman\n1990 ID #4" },
            { 27, "O. Ryger\n1990 ID #5" },
            { 28, "C. Planter\n1933 ID #6" },
            { 29, "V. Miller\n1977 ID #7" },
            { 30, "X. Ingleman\n1959 ID #8" },
            { 31, "Z. Zimmerman\n1985 ID #9" },
            { 32, "Burned bodies... hanging in cages...\nWhat the hell..." },
            { 33, "No sign of her...\nOnly clues that make absolutely no sense..."},
            { 34, "Q. Einson 1926-1999\nExecuted for high crimes." },
            { 35, "R. Ande 1955-1985\nBeloved by her family, taken before her time." },
            { 36, "W. Williad 1933-1959\nMurdered. Will be remembered." },
            { 37, "X. Chadson 1966-1992\nNever found... A true friend to all." },
            { 38, "V. Redand 1911-1973\nHeroically fell attempting to stop a mugger." },
            { 39, "N. Jobson 1941-1969\nLoved father. Saved his family during a shooting." },
            { 40, "M. Lake 1966-1995\nBeloved daughter. Drowned out with her boyfriend." },
            { 41, "G. Arnoldson 1901-1961\nPoisoned. Mercy with you." },
            { 42, "Another dead end... I need to search this area\nand get back to the road past the carnival..." },

            { 43, "A gigantic diesel generator... What the hell...\nIt looks ancient. I wonder if it works..." },
            { 44, "This is a key for the back of the medical camp where I woke...\nThere should be a passageway in the back I can open now." },
            { 45, "A gas station... but there's no room for cars.\nNone of this makes any sense!" },

            { 46, "This should be near that camp site Hope wrote about...\nShe must be near!" },
            { 47, "I'm so damn close... this nightmare has to end.\nJust keep going!" },

            { 48, "Almost... there..." },
            { 49, "What the hell..." },
            { 50, "This is Hope's room...\nI must be losing my mind..." },
        };
}
