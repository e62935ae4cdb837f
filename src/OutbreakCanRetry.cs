/*
 * Enables the retry button when the saved state allows retrying on death and a save exists, or
 * when the OnslaughtMode preference is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutbreakCanRetry : MonoBehaviour
{
    public OutbreakGameStateManager gsm;
    public Button button;

    private void Awake()
    {
        gsm = FindObjectOfType<OutbreakGameStateManager>();
        CheckAndSetState();
    }

    public void CheckAndSetState()
    {
        // If no state manager was found, the button keeps its current state.
        if (gsm != null)
            button.interactable = (gsm.gsm.safeToRetryOnDeath && gsm.DoesSaveGameExist()) || PlayerPrefs.GetInt("OnslaughtMode") == 1;
    }
}
