/*
 * Activates its game object only when ChangeMode receives a mode equal to its own.
 */
using UnityEngine;

public class CameraMode : MonoBehaviour {
    public Mode mode;

    public void ChangeMode(CameraMode.Mode mode)
    {
        this.gameObject.SetActive(this.mode == mode);
    }

    public enum Mode
    {
        orbit = -1,
        main = 0,
        /// <summary>
        /// cam1 to cam9 follow main, taking values 1 to 9.
        /// </summary>
        cam1,
        cam2,
        cam3,
        cam4,
        cam5,
        cam6,
        cam7,
        cam8,
        cam9
    }
}
