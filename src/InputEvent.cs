/*
 * On start, sends the inspector-set flag through the character's gameplay-input event to turn its
 * input on or off.
 */
using UnityEngine;
using Opsive.UltimateCharacterController.Events;

public class InputEvent : MonoBehaviour
{
    [Tooltip("A reference to the Ultimate Character Controller character.")]
    [SerializeField] private GameObject m_Character;
    [Tooltip("Should the input be enabled?.")]
    [SerializeField] private bool inputEnabled;

    private void Start()
    {
        // Sent once only, so later changes to inputEnabled are not applied.
        EventHandler.ExecuteEvent(m_Character, "OnEnableGameplayInput", inputEnabled);
    }



}
