namespace Settings
{
    public class LevelSettings
    {
        GameMode gameMode;

        public event System.Action<GameMode> GameModeChanged;

        public VehicleType VehicleType { get; set; }
        public string LevelName { get; set; } = string.Empty;
        public bool EnableIntroCameraAnim { get; set; }

        public GameMode GameMode
        {
            get { return gameMode; }
            set
            {
                if (gameMode != value)
                {
                    gameMode = value;
                    if (GameModeChanged != null)
                        GameModeChanged(value);
                }
            }
        }

        public bool IsModeSandbox()
        {
            return GameMode == GameMode.Sandbox;
        }
    }
}
