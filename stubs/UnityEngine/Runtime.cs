// Stand-in for Unity's runtime services: Time, Debug, Input, Application, Screen, PlayerPrefs,
// JsonUtility, Resources, GUI, the yield instructions, AsyncOperation and the attributes the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // This is always false in this stub; Unity returns true in the Editor and in
            // development builds.
            get { return false; }
        }

        // The player log is not shown; errors are (LogError).
        public static void Log(object message)
        {
        }

        public static void LogError(object message)
        {
            Host.Errors.Add(message.ToString());
            Console.Error.WriteLine("[error] " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception.ToString());
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members are numbered from 0 here, so their integer values differ from Unity's
        /// KeyCode, where Space is 32.
        /// </summary>
        Space, Escape, P, UpArrow, DownArrow,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    /// <summary>The keyboard the host presses and releases (Host.PressKey, Host.ReleaseKey).</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Host.keysHeld.Contains(key);
        }

        // True in the frame after the key was released.
        public static bool GetKeyUp(KeyCode key)
        {
            return Host.keysReleased.TryGetValue(key, out int frame) && frame == Time.frameCount - 1;
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Host.DataPath; }
        }

        public static void Quit()
        {
            // This stub only sets a flag on the host instead of closing the player as Unity does.
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // The URL is recorded and printed instead of being opened in a browser as Unity does.
            Host.OpenedUrls.Add(url);
            Console.WriteLine("[host] open URL: " + url);
        }
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    /// <summary>The display; the host sets its size and the list of modes.</summary>
    public static class Screen
    {
        public static int width;
        public static int height;
        public static FullScreenMode fullScreenMode;
        public static Resolution currentResolution;
        public static Resolution[] resolutions;

        static Screen()
        {
            Reset();
        }

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            fullScreenMode = FullScreenMode.FullScreenWindow;
            currentResolution = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
            resolutions = new[]
            {
                new Resolution { width = 1280, height = 720, refreshRate = 60 },
                new Resolution { width = 1600, height = 900, refreshRate = 60 },
                new Resolution { width = 1920, height = 1080, refreshRate = 60 },
                new Resolution { width = 1920, height = 1080, refreshRate = 144 },
            };
        }

        public static void SetResolution(int width, int height, FullScreenMode mode)
        {
            // The new size applies at once and currentResolution is left unchanged; in Unity a
            // resolution switch only takes effect after the current frame.
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = mode;
        }
    }

    /// <summary>Kept in playerprefs.json under persistentDataPath; every change is written at once.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> ints;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, int> Data
        {
            get
            {
                if (ints == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    ints = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, int>();
                }
                return ints;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    /// <summary>Writes and reads public and [SerializeField] fields (values, strings, Lists and serializable
    /// classes and structs), skipping [NonSerialized] ones.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj, obj.GetType());
            return sb.ToString();
        }

        public static T FromJson<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        private static IEnumerable<FieldInfo> Fields(Type t)
        {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Supported(f.FieldType));
        }

        private static bool Supported(Type t)
        {
            return t.IsPrimitive || t == typeof(string) || t.IsEnum || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                || (t.IsSerializable && t.Namespace != "System");
        }

        private static void Write(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) sb.Append(JsonSerializer.Serialize((string)v ?? ""));
            else if (t == typeof(bool)) sb.Append((bool)v ? "true" : "false");
            else if (t == typeof(float)) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (t.IsEnum) sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (t.IsGenericType)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)v ?? new object[0])
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, item, t.GetGenericArguments()[0]);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (FieldInfo f in Fields(t))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(f.Name).Append("\":");
                    Write(sb, v == null ? null : f.GetValue(v), f.FieldType);
                }
                sb.Append('}');
            }
        }

        private static object Read(JsonElement e, Type t)
        {
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t == typeof(float)) return e.GetSingle();
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, t.GetGenericArguments()[0]));
                return list;
            }
            object obj = Activator.CreateInstance(t);
            foreach (FieldInfo f in Fields(t))
                if (e.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(obj, Read(value, f.FieldType));
            return obj;
        }
    }

    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Host.LoadResource(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Includes objects on inactive GameObjects.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Host.TypedArray(type, Host.FindAll(type, true));
        }
    }

    /// <summary>Boxes drawn this frame are kept in Host.GuiBoxes.</summary>
    public static class GUI
    {
        public static Color color = Color.white;

        public static void Box(Rect position, string text)
        {
            // Boxes are recorded even outside OnGUI, whereas Unity throws when a GUI function is
            // called anywhere else.
            Host.GuiBoxes.Add(new KeyValuePair<Rect, string>(position, text));
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public enum PrimitiveType
    {
        Sphere
    }

    public enum ForceMode
    {
        Force, Acceleration, Impulse, VelocityChange
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        /// <summary>
        /// The tooltip text is dropped in this stub; Unity keeps it in the attribute's tooltip
        /// field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
