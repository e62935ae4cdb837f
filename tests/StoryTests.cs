/*
 * Checks the text-page scenes. Credits and Unlocked turn their pages with fades and end on the
 * title screen, StoryStart can be skipped into gameplay with Cancel or Quit, and OnslaughtEnd
 * ranks a run by the minutes since State.timeAtStart. Page reads the Story Text label on every
 * access, so it follows whichever scene is loaded.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Story, credits and Onslaught results pages, and Onslaught mode.</summary>
public class StoryTests : GameTest
{
    static string Page
    {
        get { return Obj("Story Text").GetComponent<Text>().text; }
    }

    [Fact]
    public void J05_PagesTurnWithFadesAndTheLastLoadsTheNextScene()
    {
        Play.Boot();
        SceneManager.LoadScene("Credits");
        Host.Run(1f);
        Assert.Equal("Outbreak: Lost Hope", Page);
        Host.Run(8f);
        Assert.True(Obj("Fader").GetComponent<Image>().color.a > 0.5f);
        Host.Run(2f);
        Assert.Equal("Presented by Sample Games LLC", Page);

        SceneManager.LoadScene("Unlocked");
        Host.Run(1f);
        Assert.StartsWith("<color=red>Nightmare Difficulty</color>", Page);
        Assert.True(Host.RunUntil(() => Play.Scene == "TitleScreen", 12f));
    }

    [Theory]
    [InlineData("Cancel")]
    [InlineData("Quit")]
    public void J05_CancelOrQuitSkipsToTheEnd(string button)
    {
        Play.Boot();
        SceneManager.LoadScene("StoryStart");
        Host.Run(2f);
        Play.Press(button);
        Assert.True(Host.RunUntil(() => Play.Scene == Scenes.Gameplay, 5f));
    }

    /// <summary>
    /// In these rows the knife is unlocked for the S ranks only, which here means runs of 29.5
    /// minutes or less.
    /// </summary>
    [Theory]
    [InlineData(22.5, "S++", 1)]
    [InlineData(23.5, "S+", 1)]
    [InlineData(29.5, "S", 1)]
    [InlineData(30.5, "A", 0)]
    [InlineData(33.5, "B", 0)]
    [InlineData(37.5, "C", 0)]
    [InlineData(38.5, "F", 0)]
    public void J06_TheResultsRankTheRunByItsMinutes(double minutes, string rank, int knife)
    {
        Play.Boot();
        // timeAtStart is moved into the past by the row's minutes, and kills and heals are fixed,
        // so only the rank and the knife vary between rows.
        State.timeAtStart = DateTime.Now.AddMinutes(-minutes);
        State.enemiesKilled = 40;
        State.timesHealed = 2;
        SceneManager.LoadScene("OnslaughtEnd");
        Host.Run(1f);
        Assert.Contains("Ranking: " + rank + "\n", Page);
        Assert.Contains("Kills: 40\nShots Fired: 0\nTimes Healed: 2", Page);
        Assert.Equal(knife, PlayerPrefs.GetInt("KnifeUnlocked"));
        Assert.EndsWith(knife == 1 ? "Super Knife" : "None", Page);
    }
}
