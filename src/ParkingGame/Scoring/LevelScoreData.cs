namespace ParkingGame.Scoring
{
    public class LevelScoreData
    {
        public float TimeBest;
    }
}
