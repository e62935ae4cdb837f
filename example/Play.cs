// What the player does, done by the host: press Rewired actions, click buttons (which selects
// them first, as a pointer does), move Gwen in front of things, and read what the screen shows.
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    public static Player Pad
    {
        get { return ReInput.players.GetPlayer(0); }
    }

    public static string Scene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    /// <summary>Registers the scenes and loads "Initial" as Unity does at launch, then waits for the title.</summary>
    public static void Boot()
    {
        Scenes.Register();
        SceneManager.LoadScene("Initial");
        WaitForScene("TitleScreen");
    }

    /// <summary>Runs until the scene is loaded, then lets its fade-in finish.</summary>
    public static bool WaitForScene(string name, float seconds = 30f)
    {
        bool loaded = Host.RunUntil(() => Scene == name, seconds);
        Host.Run(2.5f);
        return loaded;
    }

    public static void Press(string action, float seconds = 1f)
    {
        Pad.Press(action);
        Host.Run(seconds);
    }

    public static bool Click(string buttonName, float seconds = 1f)
    {
        return Click(GameObject.Find(buttonName), seconds);
    }

    public static bool Click(GameObject target, float seconds = 1f)
    {
        Button button = target == null ? null : target.GetComponent<Button>();
        if (button == null || !button.interactable || !button.isActiveAndEnabled) return false;
        EventSystem.current.SetSelectedGameObject(target);
        button.onClick.Invoke();
        Host.Run(seconds);
        return true;
    }

    public static GameObject Gwen
    {
        get { return GameObject.Find("Gwen"); }
    }

    /// <summary>Puts Gwen just in front of the object, facing it (along +z).</summary>
    public static void Face(string objectName)
    {
        Vector3 p = GameObject.Find(objectName).transform.position;
        Gwen.transform.position = new Vector3(p.x, 0f, p.z - 0.6f);
        Gwen.transform.rotation = Quaternion.identity;
    }

    public static OutbreakInventoryManager Inventory
    {
        get { return Object.FindObjectOfType<OutbreakInventoryManager>(); }
    }

    /// <summary>The texts on screen: shown, not blank and not faded out.</summary>
    public static List<string> ScreenTexts()
    {
        return Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.color.a > 0.1f && t.text.Trim() != "")
            .Select(t => t.text.Replace("\n", " / ")).ToList();
    }
}
