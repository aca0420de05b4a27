namespace PortCustoms
{
    public enum PortAnimationTransformType
    {
        Position,
        Rotation
    }
}
