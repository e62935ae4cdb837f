/*
 * Destroys its GameObject in Awake when the saved difficulty matches a checked hide flag, so on
 * that difficulty the object is gone before play starts.
 */
using UnityEngine;

public class OutbreakHideOnDifficulty : MonoBehaviour
{
    public bool hideOnEasy;
    public bool hideOnNormal;
    public bool hideOnBiohazard;
    public bool hideOnNightmare;
    public bool hideOnArrange; 

    private void Awake()
    {
        // A missing key reads as 1, the normal level. Levels 0 to 4 map to the five flags in
        // declaration order; any other value keeps the object.
        int difficultyInt = PlayerPrefs.GetInt("DifficultyLevel", 1);

        if (difficultyInt == 0)
        {
            if (hideOnEasy == true && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
        if (difficultyInt == 1)
        {
            if (hideOnNormal == true && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
        if (difficultyInt == 2)
        {
            if (hideOnBiohazard == true && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
        if (difficultyInt == 3)
        {
            if (hideOnNightmare == true && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
        if (difficultyInt == 4)
        {
            if (hideOnArrange == true && gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
