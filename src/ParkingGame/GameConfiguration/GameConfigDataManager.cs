using UnityEngine;

namespace ParkingGame.GameConfiguration
{
    public class GameConfigDataManager
    {
        private static GameConfigDataManager _instance;

        public static GameConfigDataManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameConfigDataManager();
                return _instance;
            }
        }

        private GameConfig config;

        public GameConfig Config
        {
            get
            {
                if (config == null)
                    config = GameConfig.Load();
                if (config == null)
                    config = ScriptableObject.CreateInstance<GameConfig>();
                return config;
            }
        }
    }
}
