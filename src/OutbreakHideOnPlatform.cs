/*
 * Deactivates its GameObject during Awake whenever hideOnSteam is set in the Inspector.
 */
using UnityEngine;

public class OutbreakHideOnPlatform : MonoBehaviour
{
    public bool hideOnSteam;
    public bool hideOnXbox;

    private void Awake()
    {
        if(hideOnSteam == true)
        {
            gameObject.SetActive(false);
        }
    }
}
