// Stand-in for Unity's UnityEngine.Resources: files under Resources/ beside the assembly, and assets a host registers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".tif", ".tiff", ".exr", ".hdr" };
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
            GameObject go = asset as GameObject;
            if (go != null)
                go.MarkAsset();
        }

        internal static void ResetStandIn()
        {
            registered.Clear();
            loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (registered.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
                return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (!loaded.TryGetValue(file, out asset))
                {
                    if (Array.IndexOf(imageExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                        asset = new Texture2D(0, 0);
                    else if (Path.GetExtension(file) == ".asset")
                        asset = ReadAsset(file);
                    else
                        asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = name;
                    loaded[file] = asset;
                }
                if (systemTypeInstance.IsInstanceOfType(asset))
                    return asset;
            }
            return null;
        }

        // A ScriptableObject asset, Unity's YAML kept plain: "m_Script: <type full name>", then "field: value" lines.
        static Object ReadAsset(string file)
        {
            Dictionary<string, string> values = File.ReadAllLines(file).Where(l => l.Contains(':')).ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim(), l => l.Substring(l.IndexOf(':') + 1).Trim());
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(values["m_Script"])).First(t => t != null);
            Object asset = (Object)Activator.CreateInstance(type, true);
            foreach (KeyValuePair<string, string> pair in values)
            {
                FieldInfo field = type.GetField(pair.Key);
                if (field != null)
                    field.SetValue(asset, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, pair.Value) : Convert.ChangeType(pair.Value, field.FieldType, CultureInfo.InvariantCulture));
            }
            return asset;
        }
    }
}
