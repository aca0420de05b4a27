public enum ColliderTypes
{
}
