using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OutbreakDoesSaveGameExist : MonoBehaviour
{
    public Button button;
    OutbreakGameStateManager gsm;


    private void Awake()
    {
        gsm = FindObjectOfType<OutbreakGameStateManager>();
        // Checked at Awake, then polled while enabled; a state manager must exist in the scene.
        button.interactable = gsm.DoesSaveGameExist();
    }


    private void OnEnable()
    {
        StartCoroutine(SaveGamePoll());
    }


    private void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator SaveGamePoll()
    {
        while (true)
        {
            button.interactable = gsm.DoesSaveGameExist();
            // Re-checks once a second while running; stopped whenever the object is disabled.
            yield return new WaitForSeconds(1f);
        }
    }
}
