public interface ICachedInterstitial
{
	bool IsCached { get; }
	bool IsAdShowed { get; }
	void CacheInterstitial(string variant);
	bool IsInterstitialCached();
}
