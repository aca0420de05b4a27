namespace Settings
{
    public class GameSettings
    {
        static GameSettings _instance;
        public static GameSettings Instance { get { if (_instance == null) _instance = new GameSettings(); return _instance; } }

        public LevelSettings levelSettings = new LevelSettings();
    }
}
