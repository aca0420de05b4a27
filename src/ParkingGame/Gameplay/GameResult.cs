namespace ParkingGame.Gameplay
{
    public enum GameResult
    {
        Failed,
        Finished
    }
}
