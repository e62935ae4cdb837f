using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine afresh with its own data folder (PlayerPrefs and save.dat).</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Host.DataPath = Path.Combine(Path.GetTempPath(), "outbreak-tests", Guid.NewGuid().ToString("N"));
        Scenes.Register();
    }

    public void Dispose()
    {
        string[] errors = Host.Errors.ToArray();
        Host.Reset();
        if (Directory.Exists(Host.DataPath)) Directory.Delete(Host.DataPath, true);
        Assert.Empty(errors);
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameObject Obj(string name)
    {
        return GameObject.Find(name);
    }

    protected static OutbreakGameStateManager.GameStateManager State
    {
        get { return Find<OutbreakGameStateManager>().gsm; }
    }

    /// <summary>Boots, starts story mode from the title and skips the story into the gameplay scene.</summary>
    protected static void StartStory()
    {
        Play.Boot();
        Play.Click("Press Start Button", 3f);
        Play.Click("Story Button");
        Host.RunUntil(() => Play.Scene == "StoryStart", 10f);
        Play.Press("Cancel");
        Play.WaitForScene(Scenes.Gameplay);
    }
}
