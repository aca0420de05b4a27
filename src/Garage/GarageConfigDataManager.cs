namespace Garage
{
    public class GarageConfigDataManager
    {
        static GarageConfigDataManager _instance;
        public static GarageConfigDataManager Instance { get { if (_instance == null) _instance = new GarageConfigDataManager(); return _instance; } }

        public GarageConfig Config { get; private set; } = new GarageConfig();
    }
}
