/*
 * Shows this image and its child text only while player 0 has a joystick, and updates them on
 * Rewired's connect and disconnect events.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class OutbreakControllerConnectedUI : MonoBehaviour
{
    Image img;
    Text text;
    Rewired.Player player;

    void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        img = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
        // Hidden at start when no joystick is assigned; otherwise the components keep their scene
        // state.
        if(player.controllers.joystickCount <= 0)
        {
            img.enabled = false;
            text.enabled = false;
        }

        ReInput.ControllerConnectedEvent += OnControllerConnected;
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
    }


    void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        if(player.controllers.joystickCount > 0)
        {
            img.enabled = true;
            text.enabled = true;
            Debug.Log("<color=red>GAMEPAD CONNECTED</color>");
        }
    }

    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        // This checks the player's joystick count rather than the event's controller, so with two
        // pads, unplugging one leaves the indicator shown.
        if(player.controllers.joystickCount <= 0)
        {
            img.enabled = false;
            text.enabled = false;
            Debug.Log("<color=red>GAMEPAD DISCONNECTED</color>");
        }
    }
    
    /// <summary>
    /// The events are static, so the handlers must be removed here; otherwise they would still run
    /// against this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }
}
