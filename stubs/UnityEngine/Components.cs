// Stand-in for Unity's built-in components and physics: Camera, Light, audio, renderers, materials,
// Rigidbody, sphere colliders with raycasts, overlaps and layers, and Animator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed at 60 degrees in this stub, unlike Unity, where Camera.fieldOfView can be set and
        /// only defaults to 60.
        /// </summary>
        private const float fieldOfView = 60f;

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        // Perspective projection with the camera's pose: x and y in 0..1 on screen, z the depth.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * local.z;
            return new Vector3(0.5f + local.x / (2f * halfHeight * aspect), 0.5f + local.y / (2f * halfHeight), local.z);
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float range = 10f;
        public float intensity = 1f;
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>Records every clip it was asked to play in played.</summary>
    public class AudioSource : Behaviour
    {
        private float volumeValue = 1f;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            played.Add(clip);
        }

        // Nothing keeps sounding here, so there is nothing to cut off.
        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            played.Add(oneShot);
        }
    }

    public class Sprite : Object
    {
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public float GetFloat(int nameID)
        {
            return floats.TryGetValue(nameID, out float v) ? v : 0f;
        }
    }

    public class Renderer : Component
    {
        private Material materialValue;
        public bool enabled = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        public Material material
        {
            // On first read a blank Material is made and kept, whereas Unity makes a copy of the
            // renderer's shared material.
            get { return materialValue ?? (materialValue = new Material()); }
        }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        /// <summary>
        /// Always two points in this stub, so an index other than 0 or 1 throws, unlike Unity,
        /// where positionCount sets how many there are.
        /// </summary>
        private readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity = Vector3.zero;
        public float maxAngularVelocity = 7f;

        // Torque in local axes, applied over this frame and capped at maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            Vector3 change = transform.rotation * torque;
            // Mass and inertia are ignored here: Force acts like Acceleration and Impulse like
            // VelocityChange, whereas Unity divides Force and Impulse torque by the body's
            // inertia.
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) change = change * Time.deltaTime;
            angularVelocity = angularVelocity + change;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal Vector3 center
        {
            // This is the transform's world position, unlike Unity, where center is a local offset
            // from the transform; radius is likewise not scaled by the transform here.
            get { return transform.position; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        internal float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        private static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Character";
            names[9] = "SubCharacter";
            names[10] = "Enemy";
            names[11] = "Outbreak";
            names[12] = "Outbreak2";
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        }
    }

    public static class Physics
    {
        private static IEnumerable<SphereCollider> Colliders(int layerMask)
        {
            return Host.Objects().Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<SphereCollider>()).Where(c => c.enabled);
        }

        internal static bool Overlaps(SphereCollider a, SphereCollider b)
        {
            return Vector3.Distance(a.center, b.center) < a.radius + b.radius;
        }

        // The nearest sphere the ray enters; spheres the ray starts inside are not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (SphereCollider c in Colliders(layerMask))
            {
                Vector3 oc = origin - c.center;
                float b = Vector3.Dot(oc, d);
                float q = Vector3.Dot(oc, oc) - c.radius * c.radius;
                if (q <= 0f) continue;
                float disc = b * b - q;
                if (disc < 0f) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c => Vector3.Distance(position, c.center) < radius + c.radius).ToArray<Collider>();
        }
    }
}
