public enum GameMode
{
    Career,
    Sandbox
}
