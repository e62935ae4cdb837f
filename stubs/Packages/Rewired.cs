// Stand-in for the Rewired input package: player 0's buttons, its joystick count and the controller
// connect/disconnect events, and the ControlMapper screen. The host presses buttons and plugs
// joysticks in through Press, ConnectJoystick and DisconnectJoystick.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static void ConnectJoystick(int playerId)
        {
            players.GetPlayer(playerId).controllers.joystickCount++;
            ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs());
        }

        public static void DisconnectJoystick(int playerId)
        {
            players.GetPlayer(playerId).controllers.joystickCount--;
            ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs());
        }

        public class PlayerHelper
        {
            private readonly Dictionary<int, Player> all = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!all.TryGetValue(playerId, out Player p)) all[playerId] = p = new Player();
                return p;
            }
        }
    }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
    }

    public class Player
    {
        public readonly ControllerHelper controllers = new ControllerHelper();
        private readonly Dictionary<string, int> pressedAt = new Dictionary<string, int>();

        /// <summary>The host presses an action; it reads as down during the next frame.</summary>
        public void Press(string actionName)
        {
            pressedAt[actionName] = Time.frameCount;
        }

        public bool GetButtonDown(string actionName)
        {
            return pressedAt.TryGetValue(actionName, out int frame) && frame == Time.frameCount - 1;
        }

        public class ControllerHelper
        {
            public int joystickCount;
        }
    }
}

namespace Rewired.UI.ControlMapper
{
    /// <summary>The controls remapping screen; closing with save writes the preferences.</summary>
    public class ControlMapper : MonoBehaviour
    {
        public bool isOpen { get; private set; }

        public void Open()
        {
            isOpen = true;
        }

        public void Close(bool save)
        {
            if (save) PlayerPrefs.Save();
            isOpen = false;
        }
    }
}
