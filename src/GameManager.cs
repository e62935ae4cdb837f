/*
 * At Start, caches Rewired player zero and the OutbreakUIFader on the scene object named Fader.
 */
using Rewired;
using UnityEngine;

public class GameManager : MonoBehaviour {
    Player player;
    public OutbreakUIFader uiFader;
    // Use this for initialization
    void Start() {
        player = ReInput.players.GetPlayer(0);
        uiFader = GameObject.Find("Fader").GetComponent<OutbreakUIFader>();
    }
}
