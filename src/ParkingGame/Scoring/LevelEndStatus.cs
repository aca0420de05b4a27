namespace ParkingGame.Scoring
{
    public enum LevelEndStatus
    {
        FAIL,
        WIN
    }
}
