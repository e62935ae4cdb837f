using UnityEngine;

/// <summary>
/// Destroys this object two seconds after it starts.
/// </summary>
public class OutbreakDestroyInTime : MonoBehaviour
{
    private void Start()
    {
        // The delay counts from Start, so an object enabled later lives two seconds from then.
        Destroy(gameObject, 2f);
    }
}
