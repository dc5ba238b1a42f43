// Stand-in for the Unity engine (UnityEngine.dll): AssetBundle, here a zip of the bundle's asset files. Text files
// load as TextAsset; art that is not in it is a blank placeholder. Not the engine; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        // "assets/<path in the zip>", lower case, as the engine names a bundle's assets.
        Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();
        Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();
        // The file it was loaded from, without its extension: a placeholder's path starts with it.
        internal string m_Path = string.Empty;

        internal static AssetBundle FromBytes(byte[] data)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.Name.Length == 0)
                        {
                            continue;
                        }
                        using (Stream s = entry.Open())
                        {
                            MemoryStream m = new MemoryStream();
                            s.CopyTo(m);
                            bundle.m_Files["assets/" + entry.FullName.Replace('\\', '/').ToLowerInvariant()] = m.ToArray();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("The AssetBundle can't be loaded because it is not a valid bundle.");
                return null;
            }
            return bundle;
        }

        public string[] GetAllAssetNames()
        {
            return new List<string>(m_Files.Keys).ToArray();
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            if (type == null)
            {
                type = typeof(Object);
            }
            string file = Find(name);
            bool text = file != null && TextAsset.IsTextFile(file) && type.IsAssignableFrom(typeof(TextAsset));
            if (!text && type == typeof(TextAsset))
            {
                return null;
            }
            string key = (file ?? name.ToLowerInvariant()) + "|" + (text ? "text" : type.FullName);
            Object asset;
            if (m_Loaded.TryGetValue(key, out asset) && IsAlive(asset))
            {
                return asset;
            }
            asset = text ? new TextAsset(Path.GetFileNameWithoutExtension(file), m_Files[file]) : EngineHost.Placeholder(m_Path + "/" + name, type);
            m_Loaded[key] = asset;
            return asset;
        }

        // A full asset path, or a file name without its extension, matched without case; a text file first.
        string Find(string name)
        {
            string lower = name.Replace('\\', '/').ToLowerInvariant();
            string found = null;
            foreach (string file in m_Files.Keys)
            {
                bool match = file == lower || file == "assets/" + lower
                    || Path.GetFileNameWithoutExtension(file) == lower
                    || (lower.Contains("/") && file.EndsWith("/" + lower));
                if (match && (found == null || TextAsset.IsTextFile(file)))
                {
                    found = file;
                }
            }
            return found;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in m_Loaded.Values)
                {
                    if (asset is GameObject)
                    {
                        EngineHost.DestroyNow(asset);
                    }
                    else
                    {
                        asset.m_Destroyed = true;
                    }
                }
            }
            m_Loaded.Clear();
            m_Files.Clear();
            m_Destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_AssetBundle;

        public AssetBundle assetBundle
        {
            get { return m_AssetBundle; }
        }
    }
}
