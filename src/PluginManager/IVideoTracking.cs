public interface IVideoTracking
{
	event AdActionString VideoCachedSuccessfulEvent;
	event AdActionString VideoCachedFailEvent;
	event AdActionString VideoClickEvent;
	event AdActionString VideoDisplayEvent;
	event AdActionDoubleString GetVideoRequestEvent;
}
