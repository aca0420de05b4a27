using DataManagement;

namespace ParkingGame.GameConfiguration
{
    public enum ScoringMode
    {
        Time,
        Comfort
    }

    public class GameConfig : ScriptableObjectSettings
    {
        public ScoringMode ScoringMode;

        public static GameConfig Load()
        {
            return LoadSettingsResource<GameConfig>("GameConfig", string.Empty);
        }
    }
}
