// The host side of the engine stand-in: what Unity's player loop does. It keeps the live objects,
// loads scenes from builders that the host registers by name, sends the script messages (Awake,
// OnEnable, Start, Update, OnDisable, OnDestroy, OnGUI, OnTriggerEnter), runs coroutines and frames,
// and takes the host's keys. The start (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal const string KeptScene = "DontDestroyOnLoad";

        /// <summary>Seconds of game time one frame lasts at timeScale 1.</summary>
        private const float FrameTime = 0.05f;

        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<KeyValuePair<Rect, string>> GuiBoxes = new List<KeyValuePair<Rect, string>>();
        public static bool QuitRequested;

        /// <summary>Application.persistentDataPath; the setting OUTBREAK_DATA_PATH points it elsewhere.</summary>
        public static string DataPath = Environment.GetEnvironmentVariable("OUTBREAK_DATA_PATH")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Outbreak");

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        internal static readonly Dictionary<KeyCode, int> keysReleased = new Dictionary<KeyCode, int>();
        internal static string activeScene = "";
        private static bool building;
        private static bool makingAsset;
        private static bool endOfFrame;

        // ---------------------------------------------------------------- scenes and assets

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>Builds an asset (a prefab) that Resources.Load finds by name; it is in no scene.</summary>
        public static GameObject AddPrefab(string name, Action<GameObject> build)
        {
            makingAsset = true;
            try
            {
                GameObject go = new GameObject(name, false);
                build(go);
                resources[name] = go;
                return go;
            }
            finally
            {
                makingAsset = false;
            }
        }

        internal static Object LoadResource(string name)
        {
            return resources.TryGetValue(name, out Object o) ? o : null;
        }

        internal static void QueueLoad(string name, AsyncOperation op)
        {
            pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
        }

        private static void LoadNow(string name, AsyncOperation op)
        {
            if (!builders.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.scene != KeptScene && o.transform.parent == null).ToList())
                DestroyNow(go);
            activeScene = name;
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Where(o => o.scene == name).ToList())
                if (!go.isDestroyed && go.activeInHierarchy)
                    WakeOwn(go);
            SceneManager.RaiseSceneLoaded(new Scene(name));
            if (op != null) op.isDone = true;
        }

        // ---------------------------------------------------------------- registry

        internal static void Register(GameObject go)
        {
            if (makingAsset) return;
            go.scene = activeScene;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return objects.Where(o => !o.isDestroyed).ToList();
        }

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (GameObject go in Objects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        internal static Object[] TypedArray(Type type, List<Object> items)
        {
            Array array = Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
            return (Object[])array;
        }

        private static IEnumerable<MonoBehaviour> Scripts()
        {
            return Objects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject))
                    yield return g;
        }

        // ---------------------------------------------------------------- messages

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = new KeyValuePair<Type, string>(mb.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = mb.GetType(); method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static bool Running(MonoBehaviour mb)
        {
            return !mb.isDestroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.onEnableSent && Running(mb))
            {
                mb.onEnableSent = true;
                Send(mb, "OnEnable");
            }
        }

        private static void WakeOwn(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.isDestroyed && go.activeInHierarchy) Wake(mb);
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnableSent) return;
            mb.onEnableSent = false;
            Send(mb, "OnDisable");
        }

        internal static void Added(Component c)
        {
            if (building || makingAsset || c.gameObject.isDestroyed || !objects.Contains(c.gameObject)) return;
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void Activated(GameObject go)
        {
            if (building || makingAsset || !objects.Contains(go)) return;
            foreach (GameObject g in Tree(go))
                if (g.activeInHierarchy) WakeOwn(g);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(mb);
                    Sleep(mb);
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building || makingAsset || !mb.gameObject.activeInHierarchy || !objects.Contains(mb.gameObject)) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        // ---------------------------------------------------------------- destroy and instantiate

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go).ToList();
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        Sleep(mb);
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        StopCoroutines(mb);
                        if (mb.awoken) Send(mb, "OnDestroy");
                    }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) c.isDestroyed = true;
                    g.isDestroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.isDestroyed = true;
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            foreach (GameObject g in Tree(copy)) Register(g);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) Activated(copy);
            return copy;
        }

        private static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false);
            g.tag = src.tag;
            g.layer = src.layer;
            g.activeSelfValue = src.activeSelfValue;
            g.transform.SetParent(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.rotation = src.transform.rotation;
            g.transform.localScale = src.transform.localScale;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components.Skip(1))
            {
                Component clone = (Component)c.ShallowCopy();
                clone.gameObject = g;
                if (clone is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                    mb.onEnableSent = false;
                }
                g.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in src.transform.children)
                Copy(child.gameObject, g.transform, map);
            return g;
        }

        // References inside the copied tree point at the copies; serializable values are copied, as
        // Unity's serialized copy does.
        private static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(target);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(target, mapped);
                    }
                    else if (v is Object[] arr)
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < arr.Length; i++)
                            if (arr[i] != null && map.TryGetValue(arr[i], out Object m)) copy.SetValue(m, i);
                        f.SetValue(target, copy);
                    }
                    else if (v != null && !(v is Object) && !(v is string) && !f.FieldType.IsValueType && f.FieldType.IsSerializable && !(v is Delegate))
                    {
                        object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                        f.SetValue(target, clone);
                    }
                }
            }
        }

        // ---------------------------------------------------------------- coroutines

        private sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int readyFrame;
            public float readyTime;
            public bool waitsForEnd;
            public bool stopped;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines)
                if (ReferenceEquals(r.owner, owner)) r.stopped = true;
            routines.RemoveAll(r => r.stopped);
        }

        private static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || r.stopped)
            {
                r.stopped = true;
                routines.Remove(r);
                return;
            }
            // Only WaitForEndOfFrame and WaitForSeconds are honoured here. Any other yielded
            // value, including a Coroutine or an AsyncOperation, resumes the routine on the next
            // frame, whereas Unity waits until that coroutine or operation has finished.
            object wait = r.body.Current;
            r.waitsForEnd = wait is WaitForEndOfFrame;
            r.readyFrame = r.waitsForEnd && !endOfFrame ? Time.frameCount : Time.frameCount + 1;
            r.readyTime = wait is WaitForSeconds s ? Time.time + s.seconds : 0f;
        }

        private static void Resume(bool atEnd)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.stopped || r.waitsForEnd != atEnd || r.readyFrame > Time.frameCount || r.readyTime > Time.time) continue;
                Advance(r);
            }
        }

        // ---------------------------------------------------------------- frames

        public static void Step()
        {
            Time.frameCount++;
            // Each Step lasts a fixed 0.05 seconds times timeScale, whereas Unity measures how
            // long the frame really took. realtimeSinceStartup also grows by a fixed 0.05 per Step
            // instead of following the wall clock, so Run and RunUntil count frames (20 per
            // unscaled second) rather than real elapsed time.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;

            var loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach (var load in loads) LoadNow(load.Key, load.Value);

            foreach (MonoBehaviour mb in Scripts())
            {
                if (mb.started || !mb.awoken || !Running(mb)) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Running(mb)) Send(mb, "Update");

            Resume(false);
            // Trigger messages are sent here, after Update and the coroutines, whereas Unity sends
            // them from its physics step, which runs before Update.
            Triggers();

            GuiBoxes.Clear();
            foreach (MonoBehaviour mb in Scripts())
                if (mb.started && Running(mb)) Send(mb, "OnGUI");

            endOfFrame = true;
            Resume(true);
            endOfFrame = false;

            foreach (var d in pendingDestroys.Where(d => d.Value <= Time.time).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>Runs frames for the given seconds of unscaled time, or until the application quits.</summary>
        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end - 1e-4f && !QuitRequested) Step();
        }

        /// <summary>Runs frames until the condition holds; false if it didn't within the given seconds.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (!condition())
            {
                if (Time.realtimeSinceStartup >= end || QuitRequested) return false;
                Step();
            }
            return true;
        }

        private static void Triggers()
        {
            // Only enabled SphereColliders take part here, and no Rigidbody is needed, whereas
            // Unity reports trigger contacts only when one of the two objects has a Rigidbody.
            // Only OnTriggerEnter is sent, not OnTriggerStay or OnTriggerExit.
            List<SphereCollider> colliders = Objects().Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<SphereCollider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (SphereCollider trigger in colliders.Where(c => c.isTrigger))
                foreach (SphereCollider other in colliders)
                    if (other.gameObject != trigger.gameObject && Physics.Overlaps(trigger, other))
                        now.Add(new KeyValuePair<Collider, Collider>(trigger, other));
            foreach (var pair in now)
            {
                if (touching.Contains(pair)) continue;
                foreach (MonoBehaviour mb in pair.Value.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (Running(mb)) Send(mb, "OnTriggerEnter", pair.Key);
                foreach (MonoBehaviour mb in pair.Key.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (Running(mb)) Send(mb, "OnTriggerEnter", pair.Value);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        // ---------------------------------------------------------------- keyboard

        public static void PressKey(KeyCode key)
        {
            keysHeld.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (keysHeld.Remove(key)) keysReleased[key] = Time.frameCount;
        }

        // ---------------------------------------------------------------- reset (tests)

        /// <summary>Destroys every object, as quitting does, and clears what the host recorded.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            routines.Clear();
            pendingLoads.Clear();
            pendingDestroys.Clear();
            touching.Clear();
            keysHeld.Clear();
            keysReleased.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            GuiBoxes.Clear();
            QuitRequested = false;
            activeScene = "";
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Screen.Reset();
        }
    }
}
