/*
 * Data component that stores only the number of the music track it asks for.
 */
using UnityEngine;

public class OutbreakMusicChange : MonoBehaviour
{

    // 0 = explore, 1 = action
    public int trackId;

}
