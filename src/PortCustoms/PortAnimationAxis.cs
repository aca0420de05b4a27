namespace PortCustoms
{
    public enum PortAnimationAxis
    {
        X,
        Y,
        Z
    }
}
