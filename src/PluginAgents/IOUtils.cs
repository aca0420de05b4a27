using System.IO;
using UnityEngine;

namespace PluginAgents
{
    public static class IOUtils
    {
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/"; }
        }

        public static void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
