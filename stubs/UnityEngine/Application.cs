// Stand-in for Unity's UnityEngine.Application: the data folder (a host may point it elsewhere).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "ParkingGameData");

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }
    }
}
