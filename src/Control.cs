/*
 * Turns key presses into a camera mode and announces each change through a serialized UnityEvent
 * whose listeners receive the new mode. Keyboard input in Update and inspector edits in OnValidate
 * both go through the mode setter.
 */
using UnityEngine;
using UnityEngine.Events;

public class Control : MonoBehaviour
{

    [System.Serializable]
    public class IntUnityEvent : UnityEvent<CameraMode.Mode> { }
    public IntUnityEvent onModeChangeEvent;

    [SerializeField]
    private CameraMode.Mode m_mode;
    private CameraMode.Mode m_currentMode;

    public CameraMode.Mode mode
    {
        get { return m_currentMode; }
        set
        {
            // Equal values return early, so holding a key, which GetKey reports every frame, fires
            // the event only once.
            if (m_currentMode == value) return;
            m_currentMode = value;

            this.onModeChangeEvent.Invoke(m_currentMode);
        }
    }

    private void Update()
    {
        // Checks run in order and later ones overwrite earlier ones: holding Escape and 2 while in
        // cam2 sets main then cam2, firing the event twice each frame.
        if (Input.GetKey(KeyCode.Escape))
        {
            mode = CameraMode.Mode.main;
        }
        if (Input.GetKey(KeyCode.Space))
        {
            mode = CameraMode.Mode.orbit;
        }
        if (Input.GetKey(KeyCode.Alpha1))
        {
            mode = CameraMode.Mode.cam1;
        }
        if (Input.GetKey(KeyCode.Alpha2))
        {
            mode = CameraMode.Mode.cam2;
        }
        if (Input.GetKey(KeyCode.Alpha3))
        {
            mode = CameraMode.Mode.cam3;
        }
        if (Input.GetKey(KeyCode.Alpha4))
        {
            mode = CameraMode.Mode.cam4;
        }
        if (Input.GetKey(KeyCode.Alpha5))
        {
            mode = CameraMode.Mode.cam5;
        }
        if (Input.GetKey(KeyCode.Alpha6))
        {
            mode = CameraMode.Mode.cam6;
        }
        if (Input.GetKey(KeyCode.Alpha7))
        {
            mode = CameraMode.Mode.cam7;
        }
        if (Input.GetKey(KeyCode.Alpha8))
        {
            mode = CameraMode.Mode.cam8;
        }
        if (Input.GetKey(KeyCode.Alpha9))
        {
            mode = CameraMode.Mode.cam9;
        }
    }

    void OnValidate()
    {
        // Pushes the inspector value through the setter so listeners react to edits.
        mode = m_mode;
    }

}
