// Stand-in for the engine's static services (UnityEngine): Time driven by the frame loop, Input
// set by the host, Application, PlayerPrefs kept in a file in the persistent data folder,
// Resources read from the Resources folder beside the game, Debug logging, Screen and the small
// attributes the scripts use. Written from the game's calls. Not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Time
    {
        /// <summary>
        /// Inside FixedUpdate this still gives the frame's time. Unity returns Time.fixedTime
        /// there.
        /// </summary>
        public static float time => (float)Runtime.TimeNow;
        public static float deltaTime => Runtime.InFixedStep ? fixedDeltaTime : Host.FrameTime * timeScale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<string> KeysDown = new HashSet<string>();
        private static readonly HashSet<string> ButtonsDown = new HashSet<string>();
        private static readonly HashSet<string> ButtonsUp = new HashSet<string>();
        private static readonly HashSet<string> ButtonsHeld = new HashSet<string>();
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        private static bool _mouseHeld;

        public static string inputString { get; private set; } = string.Empty;
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }

        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key.ToString().ToLowerInvariant());
        /// <summary>
        /// A key name that is not known gives false here. Unity throws an ArgumentException for an
        /// unknown key name.
        /// </summary>
        public static bool GetKeyDown(string name) => KeysDown.Contains(name.ToLowerInvariant());
        /// <summary>
        /// A button the host never set gives false. Unity throws for a button that is not set up in
        /// the input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => ButtonsDown.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => ButtonsUp.Contains(buttonName);
        /// <summary>
        /// An axis the host never set reads as 0. Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out var value) ? value : 0f;
        /// <summary>
        /// Only button 0 is tracked, so any other button reads as not held.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _mouseHeld;

        internal static void PressKey(string name)
        {
            KeysDown.Add(name.ToLowerInvariant());
        }

        internal static void Type(string text)
        {
            inputString += text;
        }

        internal static void SetButton(string name, bool held)
        {
            if (held && ButtonsHeld.Add(name))
            {
                ButtonsDown.Add(name);
            }
            else if (!held && ButtonsHeld.Remove(name))
            {
                ButtonsUp.Add(name);
            }
        }

        internal static void SetAxis(string name, float value) => Axes[name] = value;

        internal static void SetMouse(bool held, Vector3 position)
        {
            _mouseHeld = held;
            mousePosition = position;
        }

        internal static void SetAcceleration(Vector3 value) => acceleration = value;

        /// <summary>Presses last for the frame that follows them.</summary>
        internal static void NextFrame()
        {
            KeysDown.Clear();
            ButtonsDown.Clear();
            ButtonsUp.Clear();
            inputString = string.Empty;
        }

        internal static void Clear()
        {
            KeysDown.Clear();
            ButtonsDown.Clear();
            ButtonsUp.Clear();
            ButtonsHeld.Clear();
            Axes.Clear();
            inputString = string.Empty;
            _mouseHeld = false;
            acceleration = Vector3.zero;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Environment variable naming the folder that stands for the device's persistent storage.</summary>
        public const string PersistentDataPathVariable = "GAME_DATA_PATH";

        private static LogCallback _logCallback;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
                }
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }

        public static string LastOpenedUrl { get; private set; }
        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// Records and logs the URL instead of opening it, as Unity would.
        /// </summary>
        public static void OpenURL(string url)
        {
            LastOpenedUrl = url;
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Only records the request. Unlike Unity, the player keeps running.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        public static void RegisterLogCallback(LogCallback handler) => _logCallback = handler;

        internal static void Log(string message, string stackTrace, LogType type) => _logCallback?.Invoke(message, stackTrace, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        private static void Write(object message, LogType type)
        {
            var text = message?.ToString() ?? "Null";
            if (Host.EchoLog)
            {
                (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type + ": " + text);
            }
            Application.Log(text, type == LogType.Log ? string.Empty : Environment.StackTrace, type);
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class GUI
    {
        /// <summary>
        /// Returns the text unchanged and draws nothing. Unity shows an editable field and returns
        /// what the user typed.
        /// </summary>
        public static string TextArea(Rect position, string text) => text;
    }

    public static class Handheld
    {
        public static int Vibrations { get; private set; }

        /// <summary>
        /// Counts calls instead of vibrating the device.
        /// </summary>
        public static void Vibrate() => Vibrations++;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            BitConverter.ToString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", string.Empty).ToLowerInvariant();
    }

    public static class LayerMask
    {
        private static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", string.Empty, "Water", "UI", string.Empty, string.Empty, "Enemies" };

        public static int NameToLayer(string layerName) => Array.IndexOf(Layers, layerName);
    }

    public static class Screen
    {
        /// <summary>
        /// Gives a fixed size. Unity reports the current display or window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* beside the game as a text asset; null when there is none.</summary>
        public static Object Load(string path)
        {
            // Every resource loads as a TextAsset read from disk. Unity returns the asset in its
            // own type from the built project.
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            var file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";
        private static Dictionary<string, JsonElement> _values;
        private static string _loadedFrom;

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, FileName);
                if (_values == null || _loadedFrom != file)
                {
                    _loadedFrom = file;
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;

        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);

        /// <summary>Floats are kept with a decimal point, so they never read back as ints.</summary>
        public static void SetFloat(string key, float value) =>
            Values[key] = JsonDocument.Parse(((double)value).ToString("0.0#########", System.Globalization.CultureInfo.InvariantCulture)).RootElement.Clone();

        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save() => File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonSerializer.Serialize(Values));

        /// <summary>Forgets what is in memory, as a restarted player would.</summary>
        internal static void Forget() => _values = null;
    }
}
