// Unity stand-in: Application. The paths are settable so that a run points them at its data folder
// (defaults: ./Data, ./Data/StreamingAssets and a folder under the user's local data).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_DataPath = Path.Combine(Environment.CurrentDirectory, "Data");
        static string s_StreamingAssetsPath;
        static string s_PersistentDataPath;

        public static string streamingAssetsPath
        {
            get => s_StreamingAssetsPath ?? Path.Combine(s_DataPath, "StreamingAssets");
            set => s_StreamingAssetsPath = value;
        }

        public static string persistentDataPath
        {
            get => s_PersistentDataPath ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
            set => s_PersistentDataPath = value;
        }

        /// <summary>
        /// In this stub the platform defaults to LinuxPlayer whatever the host is, and it can be
        /// set. Unity's platform is read-only and reports the platform actually running; isEditor
        /// here simply follows this value.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        /// <summary>
        /// This can be set here and is true by default, whereas Unity's isPlaying is read-only.
        /// </summary>
        public static bool isPlaying { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        // no browser here: the address is written to the log
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit() => PlayerLoopStandIn.Quit();
    }
}
