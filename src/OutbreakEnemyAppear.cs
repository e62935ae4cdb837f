/*
 * Activates hidden enemies once the player is near, checking once per second after an initial
 * one-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OutbreakEnemyAppear : MonoBehaviour
{
    public Transform gwen;
    public GameObject[] enemies;

    private void Start()
    {
        StartCoroutine(EnemyAppearCheck());
    }

    IEnumerator EnemyAppearCheck()
    {
        //if game is loaded, wait a bit for everything to settle
        yield return new WaitForSeconds(1f);
        while (true)
        {
            for(int i = 0; i < enemies.Length; i++)
            {
                if(enemies[i] != null)
                {
                    // An inactive enemy within 25 units is activated; nothing here deactivates it
                    // again, and null entries are skipped.
                    if (Vector3.Distance(enemies[i].transform.position, gwen.position) < 25f && !enemies[i].activeSelf)
                    {
                        enemies[i].SetActive(true);
                    }
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
}
