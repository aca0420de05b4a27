public enum GameDifficulty
{
    Normal
}
