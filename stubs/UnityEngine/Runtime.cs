/*
 * Stand-in for the Unity engine: the static services and assets. Time is game time in fixed frames;
 * Application paths sit beside the program (persistentDataPath is GAME_DATA_DIR, else persistent/
 * in the working directory); PlayerPrefs live in a file there; an AssetBundle loaded from a folder
 * serves its files as TextAssets by name; Resources gives blank placeholder art and audio named
 * after their path, and prefabs made on first use, built from a view file where one ships.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return Engine.FrameTime; }
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>
        /// Reads GAME_DATA_DIR, else the folder persistent under the current working directory,
        /// made absolute, unlike Unity, which gives a per-user folder chosen by the platform.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "persistent" : dir);
            }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        /// <summary>
        /// Always LinuxPlayer whatever the host, so Android-only branches never run, unlike Unity,
        /// which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, whereas Unity reports the current screen or window size.
        /// </summary>
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable for this machine and user.</summary>
        public static string deviceUniqueIdentifier
        {
            // A lowercase hex SHA-1 of machine name and user name, so it differs per user and
            // changes on a rename, unlike Unity, which takes an id from the device.
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.Out.WriteLine(message);
            }
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.Error.WriteLine(message);
            }
        }
    }

    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
            {
                return new Dictionary<string, string>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
        }

        private static void Write(Dictionary<string, string> prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static bool HasKey(string key)
        {
            return Read().ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return Read().TryGetValue(key, out string value) ? value : "";
        }

        /// <summary>
        /// Each call reads and rewrites the whole JSON file at once, whereas Unity holds prefs in
        /// memory and writes them on Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteAll()
        {
            Write(new Dictionary<string, string>());
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            properties[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            properties[name] = value;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true at once, so a coroutine yielding on it goes on without waiting, unlike
        /// Unity, where the operation completes over later frames.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }
    }

    public sealed class AssetBundle : Object
    {
        private readonly string folder;

        private AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder);
        }

        /// <summary>A folder stands for the bundle: each file is an asset named without its extension.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("AssetBundle.LoadFromFile: no bundle folder at " + path);
                return null;
            }
            return new AssetBundle(path);
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            Debug.LogError("AssetBundle.LoadFromMemory: only folders stand for bundles here");
            return null;
        }

        public static AssetBundle LoadFromStream(Stream stream)
        {
            Debug.LogError("AssetBundle.LoadFromStream: only folders stand for bundles here");
            return null;
        }

        /// <summary>
        /// Only text assets: any other type asked for, or a name no file matches, gives null, and
        /// each call reads the file into a new TextAsset, unlike Unity, which loads any asset type.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Path.GetFileNameWithoutExtension(file) == name && typeof(T).IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = name } as T;
                }
            }
            return null;
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>A nested canvas that overrides sorting draws, and is hit, by its sortingOrder.</summary>
        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }
    }

    public class Camera : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1;
        [SerializeField]
        private bool m_Interactable = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class AudioSource : Behaviour
    {
        private int playFrame = -1;

        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        /// <summary>A blank clip plays for the frame it starts in.</summary>
        public bool isPlaying
        {
            // True only in the frame Play was called and while a clip is set, unlike Unity, where
            // it stays true until the clip has played out.
            get { return playFrame == Engine.frameCount && clip != null; }
        }

        public void Play()
        {
            playFrame = Engine.frameCount;
        }
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            Color32 c = color;
            return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Only subtracts the rect's world position and always returns true, ignoring camera,
            // rotation, scale and pivot, unlike Unity, which projects through the camera and can
            // return false.
            Vector3 p = rect.position;
            localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order)
        {
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// Never gives null for a missing file: a new path and type gets a blank placeholder or a
        /// built prefab, cached by both, whereas Unity returns null when no such resource exists.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path + ":" + typeof(T).Name, out Object asset))
            {
                asset = typeof(T) == typeof(GameObject) ? ViewFile.LoadPrefab(path) : Placeholder(typeof(T), path);
                loaded[path + ":" + typeof(T).Name] = asset;
            }
            return asset as T;
        }

        /// <summary>Missing art and audio: a blank asset named after its path.</summary>
        internal static Object Placeholder(Type type, string path)
        {
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path;
            return asset;
        }

        internal static void Clear()
        {
            loaded.Clear();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    /// <summary>
    /// A prefab made on first use. Its view file, Resources/PATH.view where one ships, lists what use
    /// can't reveal: one object a line, indented two spaces a level, "Name" or "Name : Comp Comp"
    /// (a listed object holds just those components), either ending in "[inactive]" for an object
    /// saved inactive, and "Type.field = value" lines that set a field of the enclosing object's
    /// component: "[n]" for n blank assets, a member's name for an enum field, else a path from it.
    /// </summary>
    internal static class ViewFile
    {
        internal static GameObject LoadPrefab(string path)
        {
            string file = Path.Combine(Resources.Folder, path + ".view");
            GameObject root = new GameObject(Path.GetFileName(path), true);
            root.m_Auto = true;
            root.m_AutoComponents = true;
            if (File.Exists(file))
            {
                Build(root, File.ReadAllLines(file, Encoding.UTF8));
            }
            return root;
        }

        private static void Build(GameObject root, string[] lines)
        {
            List<GameObject> stack = new List<GameObject>();
            List<(GameObject, string, string)> fields = new List<(GameObject, string, string)>();
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                int depth = (line.Length - line.TrimStart().Length) / 2;
                line = line.Trim();
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    fields.Add((stack[depth - 1], line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()));
                    continue;
                }
                bool inactive = line.EndsWith("[inactive]");
                string[] parts = line.Substring(0, line.Length - (inactive ? "[inactive]".Length : 0)).Split(':');
                GameObject go;
                if (depth == 0)
                {
                    go = root;
                }
                else
                {
                    go = Engine.CreateChild(stack[depth - 1].m_Transform, parts[0].Trim()).gameObject;
                }
                go.m_ActiveSelf = !inactive;
                if (parts.Length > 1)
                {
                    go.m_AutoComponents = false;
                    foreach (string type in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        go.AddComponent(FindType(type));
                    }
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
            }
            foreach ((GameObject owner, string target, string value) in fields)
            {
                int dot = target.LastIndexOf('.');
                Type type = FindType(target.Substring(0, dot));
                Component c = owner.GetComponent(type) ?? owner.AddComponent(type);
                FieldInfo f = type.GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                f.SetValue(c, Value(owner, f.FieldType, value));
            }
        }

        private static object Value(GameObject owner, Type type, string value)
        {
            if (value.StartsWith("["))
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, int.Parse(value.Trim('[', ']')));
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Resources.Placeholder(element, owner.name + "/" + i), i);
                }
                return array;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            GameObject target = value == "." ? owner : owner.m_Transform.Find(value).gameObject;
            return type == typeof(GameObject) ? target : (object)target.GetComponent(type);
        }

        private static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    if (t.Name == name || t.FullName == name)
                    {
                        return t;
                    }
                }
            }
            throw new UnityException("View file names an unknown type: " + name);
        }
    }
}
