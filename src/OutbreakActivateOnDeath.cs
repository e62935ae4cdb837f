/*
 * Switches on every non-null object in activateList when Activate is called; a null list does
 * nothing.
 */
using UnityEngine;

public class OutbreakActivateOnDeath : MonoBehaviour
{
    public GameObject[] activateList;

    public void Activate()
    {
        if (activateList == null) return;
        for (int i = 0; i < activateList.Length; i++)
        {
            if(activateList[i] != null)
            {
                activateList[i].SetActive(true);
            }
        }
    }
}
