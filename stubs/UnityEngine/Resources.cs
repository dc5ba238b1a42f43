// Stand-in for the Unity engine (UnityEngine.dll): Resources (text assets read from the host's
// AssetsFolder/Resources, blank placeholders for the art that is not here), TextAsset and ResourceRequest.
// Not the engine; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset()
        {
            m_Bytes = new byte[0];
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        // Decoded as the engine does: by the byte order mark, else UTF-8.
        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        internal static bool IsTextFile(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".txt":
                case ".bytes":
                case ".json":
                case ".xml":
                case ".csv":
                case ".htm":
                case ".html":
                case ".yaml":
                case ".fnt":
                    return true;
            }
            return false;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            string file = FindFile(path);
            if (file != null && TextAsset.IsTextFile(file) && type.IsAssignableFrom(typeof(TextAsset)))
            {
                type = typeof(TextAsset);
            }
            else if (type == typeof(TextAsset))
            {
                return null;
            }
            else if (type == typeof(Object) && path.Contains("UITexture"))
            {
                // An untyped load of a UI texture: the missing asset was an image.
                type = typeof(Texture2D);
            }
            string key = path.ToLowerInvariant() + "|" + type.FullName;
            Object asset;
            if (s_Cache.TryGetValue(key, out asset) && Object.IsAlive(asset))
            {
                return asset;
            }
            if (type == typeof(TextAsset))
            {
                asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            }
            else
            {
                // Art that is not here gives a placeholder, unlike Unity, which returns null for a
                // path with no asset.
                asset = EngineHost.Placeholder(path, type);
            }
            s_Cache[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The load finishes before this returns, unlike Unity, which loads over later frames.
            ResourceRequest request = new ResourceRequest();
            request.m_Asset = Load(path, typeof(T));
            request.m_Progress = 1f;
            request.m_IsDone = true;
            return request;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }

        // AssetsFolder/Resources/<path>.<any extension>, the file name matched without case as the engine does.
        static string FindFile(string path)
        {
            if (EngineHost.AssetsFolder == null)
            {
                return null;
            }
            string full = Path.Combine(EngineHost.AssetsFolder, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }
    }
}
