namespace ParkingGame.UI
{
    public class SwitchButtonCommand : ButtonCommand
    {
    }
}
