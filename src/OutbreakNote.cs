/*
 * Data component that stores only an integer note number for its object.
 */
using UnityEngine;

public class OutbreakNote : MonoBehaviour
{

    public int noteId;

}
