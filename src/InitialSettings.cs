/*
 * On start, clears the title-skip preference and loads the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitialSettings: MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.SetInt("SkipTitleScreen", 0);
        SceneManager.LoadScene("TitleScreen");
    }


}
