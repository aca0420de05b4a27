namespace ParkingGame.Levels
{
    public class VehiclePlacement : LevelElement
    {
    }
}
