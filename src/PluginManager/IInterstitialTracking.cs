public interface IInterstitialTracking
{
	event AdActionString InterstitialCachedSuccessfulEvent;
	event AdActionString InterstitialCachedFailEvent;
	event AdActionString InterstitialClickedEvent;
	event AdActionString InterstitialDisplayEvent;
	event AdActionDoubleString GetInterstitialRequestEvent;
}
