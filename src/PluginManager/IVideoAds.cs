public enum PMVideoAvailability
{
	after_cache
}

public interface IVideoAds
{
	event AdActionInt VideoWatchedWithSuccessEvent;
	event AdAction FailWhileWathchingVideoEvent;
	event AdAction VideoWatchingCaneceledEvent;
	PMVideoAvailability Availability { get; }
	bool IsVideoAvailable();
	void CacheVideo(string variant);
	void ShowVideoForCoin(string variant);
	bool IsVideoEnable { get; set; }
}
