// Stand-in for Unity's engine: Time, Screen, Application, QualitySettings, SystemInfo, Debug, Input.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>The frame clock, advanced by EngineHost's frame loop.</summary>
    public static class Time
    {
        internal static double GameTime;
        internal static double RealTime;
        internal static float Delta;
        internal static float UnscaledDelta;
        internal static int Frame;
        private static float _timeScale = 1f;

        public static float time => (float)GameTime;
        public static float deltaTime => Delta;
        public static float unscaledDeltaTime => UnscaledDelta;

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = Math.Max(0f, value); }
        }

        internal static void Reset()
        {
            GameTime = RealTime = 0;
            Delta = UnscaledDelta = 0f;
            Frame = 0;
            _timeScale = 1f;
        }
    }

    /// <summary>The screen; its size is set by the host (EngineHost.ScreenWidth/ScreenHeight).</summary>
    public static class Screen
    {
        /// <summary>
        /// These are the host's figures, 1080 by 1920 until it sets others, not the size of a real
        /// display as Unity reports.
        /// </summary>
        internal static int Width = 1080;
        internal static int Height = 1920;

        public static int width => Width;
        public static int height => Height;
        public static int sleepTimeout { get; set; }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork,
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Raised for every Debug message (tests listen here).</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// This is always "1.0" here, whereas Unity returns the version set in the project's Player
        /// Settings.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability => Reachability;

        /// <summary>Folder "StreamingAssets" beside the program.</summary>
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>Folder "PersistentData" beside the program (created when asked for).</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Sends OnApplicationQuit once and sets EngineHost.QuitRequested.</summary>
        public static void Quit()
        {
            if (EngineHost.QuitRequested)
            {
                return;
            }
            EngineHost.QuitRequested = true;
            Engine.Broadcast("OnApplicationQuit");
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
    }

    /// <summary>Writes to the console and raises Application.logMessageReceived.</summary>
    public static class Debug
    {
        private static readonly object _lock = new object();

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        /// <summary>
        /// Only LogException passes a stack trace here, and every other message gets an empty one,
        /// whereas Unity by default also attaches the script call stack to Log, LogWarning and
        /// LogError.
        /// </summary>
        private static void Write(LogType type, object message, string stackTrace = "")
        {
            string text = message == null ? "Null" : message.ToString();
            lock (_lock)
            {
                string prefix = type == LogType.Log ? string.Empty : "[" + type + "] ";
                Console.WriteLine(prefix + text);
                if (stackTrace.Length > 0)
                {
                    Console.WriteLine(stackTrace);
                }
            }
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>Input state set by the host; "Down"/"Up" hold only in the frame after the change.</summary>
    public static class Input
    {
        private static readonly bool[] _mouseHeld = new bool[3];
        private static readonly int[] _mouseDownFrame = new int[3];
        private static readonly int[] _mouseUpFrame = new int[3];
        private static readonly System.Collections.Generic.Dictionary<KeyCode, int> _keyDownFrame =
            new System.Collections.Generic.Dictionary<KeyCode, int>();
        private static readonly System.Collections.Generic.HashSet<KeyCode> _keysHeld =
            new System.Collections.Generic.HashSet<KeyCode>();

        static Input()
        {
            Reset();
        }

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return _mouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return _mouseDownFrame[button] == Time.Frame;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return _mouseUpFrame[button] == Time.Frame;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keyDownFrame.TryGetValue(key, out int frame) && frame == Time.Frame;
        }

        internal static void SetMouseButton(int button, bool down)
        {
            if (_mouseHeld[button] == down)
            {
                return;
            }
            _mouseHeld[button] = down;
            if (down)
            {
                _mouseDownFrame[button] = Time.Frame + 1;
            }
            else
            {
                _mouseUpFrame[button] = Time.Frame + 1;
            }
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && _keysHeld.Add(key))
            {
                _keyDownFrame[key] = Time.Frame + 1;
            }
            else if (!down)
            {
                _keysHeld.Remove(key);
            }
        }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                _mouseHeld[i] = false;
                _mouseDownFrame[i] = _mouseUpFrame[i] = -1;
            }
            _keyDownFrame.Clear();
            _keysHeld.Clear();
        }
    }
}
