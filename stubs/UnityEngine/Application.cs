// Stand-in for the Unity engine (UnityEngine.dll): Application (level loading through the host's scene builder,
// the folders under the host's run folder, the device facts of an Android phone) and its enums. Not the engine;
// only what the game's scripts call.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Korean = 23,
        Thai = 36,
        ChineseSimplified = 40,
        ChineseTraditional = 41
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_LoadedLevelName = "";
        static int s_LoadedLevel = -1;
        // Levels by index, in the order they were first loaded (the build's list is not here).
        static List<string> s_Levels = new List<string>();
        internal static LogCallback s_LogCallback;

        internal static int SetLoadedLevel(string name)
        {
            if (!s_Levels.Contains(name))
            {
                s_Levels.Add(name);
            }
            s_LoadedLevelName = name;
            s_LoadedLevel = s_Levels.IndexOf(name);
            return s_LoadedLevel;
        }

        public static string loadedLevelName
        {
            get { return s_LoadedLevelName; }
        }

        public static int loadedLevel
        {
            get { return s_LoadedLevel; }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.LoadLevel(name, false, false);
        }

        public static void LoadLevel(int index)
        {
            EngineHost.LoadLevel(s_Levels[index], false, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineHost.LoadLevel(levelName, false, true);
        }

        static string Folder(string name)
        {
            string path = Path.Combine(EngineHost.RunFolder ?? Directory.GetCurrentDirectory(), name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string persistentDataPath
        {
            get { return Folder("persistent"); }
        }

        public static string temporaryCachePath
        {
            get { return Folder("cache"); }
        }

        public static string streamingAssetsPath
        {
            get { return Folder("streaming"); }
        }

        /// <summary>
        /// This is always Android, whatever machine runs it, where Unity reports the real platform.
        /// version, internetReachability and systemLanguage below are fixed in the same way.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static int targetFrameRate { get; set; }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            s_LogCallback = handler;
        }

        public static void OpenURL(string url)
        {
            // The URL is only logged, where Unity opens it in the system browser.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }
    }
}
