namespace ParkingGame.Gameplay
{
    public enum GameState
    {
        NotStarted,
        Playing,
        CheckingContinue,
        Finished
    }
}
