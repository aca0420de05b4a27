public enum VehicleType
{
    CAT660,
    Concept4x4,
    DeliveryTruck,
    Fire_truck,
    FordGT2005,
    Garbage_v3,
    RenaultConcept,
    StreetSweeper1,
    StreetSweeper2,
    PoliceHummer
}
