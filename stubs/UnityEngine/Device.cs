// Stand-in for the Unity engine's device side: Screen, SystemInfo, Handheld, the Android bridge (AndroidJavaObject/Class,
// calls logged to the console, defaults returned; the channel SDK answers a share), GUILayout, GUIText, Terrain,
// ScriptableObject.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    // The screen of the device that the host stands for; the host may size it with SetResolution.
    public sealed class Screen
    {
        private static int s_Width = 1136;
        private static int s_Height = 640;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static int sleepTimeout { get; set; }

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = s_Width;
                r.height = s_Height;
                return r;
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3,
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static bool supportsImageEffects { get { return true; } }

        // Stable for one machine, as the device's id is.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3,
    }

    public sealed class Handheld
    {
        // No movie is shown; the call returns at once as a cancelled movie does.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.WriteLine("Handheld.PlayFullScreenMovie(" + path + ")");
            return true;
        }
    }

    public delegate void AndroidJavaRunnable();

    // A Java object of the device: each call is logged and returns the default of its type (a Java object result is a
    // new stand-in named after the call). runOnUiThread runs its runnable at once, as the UI thread would. The channel
    // SDK (com.mysdk) answers as the phone's does once the user has shared: its init names the object and the share
    // callback, and a share is answered "0" (shared) through UnitySendMessage. A purchase is never answered.
    public class AndroidJavaObject : IDisposable
    {
        private readonly string m_ClassName;
        private static string s_SdkObject;
        private static string s_SdkShareCallBack;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Log("new", args);
        }

        private void Log(string member, object[] args)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("AndroidJava ").Append(m_ClassName).Append('.').Append(member).Append('(');
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(args[i]);
            }
            Console.WriteLine(sb.Append(')').ToString());
        }

        private T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + member);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
            if (methodName == "runOnUiThread")
            {
                foreach (object a in args)
                {
                    AndroidJavaRunnable r = a as AndroidJavaRunnable;
                    if (r != null)
                    {
                        r();
                    }
                }
            }
            else if (m_ClassName == "com.mysdk" && methodName == "init" && args.Length == 5)
            {
                s_SdkObject = args[1] as string;
                s_SdkShareCallBack = args[4] as string;
            }
            else if (m_ClassName == "com.mysdk" && methodName == "share" && s_SdkObject != null)
            {
                EngineHost.UnitySendMessage(s_SdkObject, s_SdkShareCallBack, "0");
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Log(fieldName, new object[0]);
            return Result<T>(fieldName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static partial class EngineHost
    {
        static List<string[]> s_DeviceMessages = new List<string[]>();

        // The device's UnityPlayer.UnitySendMessage: the message waits for the next frame, then goes to the active
        // object of that name as SendMessage with the text.
        internal static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Console.WriteLine("AndroidJava UnitySendMessage(" + objectName + ", " + methodName + ", " + message + ")");
            s_DeviceMessages.Add(new string[] { objectName, methodName, message });
        }

        static void RunDeviceMessages()
        {
            string[][] messages = s_DeviceMessages.ToArray();
            s_DeviceMessages.Clear();
            foreach (string[] m in messages)
            {
                GameObject go = GameObject.Find(m[0]);
                if (go == null)
                {
                    Debug.LogError("UnitySendMessage: object " + m[0] + " not found");
                    continue;
                }
                go.SendMessage(m[1], m[2]);
            }
        }
    }

    public sealed class GUILayoutOption
    {
    }

    // No immediate-mode GUI is drawn: buttons are never pressed.
    public sealed class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }
    }

    public class GUIElement : Behaviour
    {
    }

    public sealed class GUIText : GUIElement
    {
        public string text { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public sealed class Terrain : Behaviour
    {
        public Material materialTemplate { get; set; }

        public static Terrain activeTerrain
        {
            get { return FindObjectOfType<Terrain>(); }
        }
    }
}
