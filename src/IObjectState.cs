public interface IObjectState
{
}
