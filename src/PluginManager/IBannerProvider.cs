public enum BannerPosition
{
	up_left,
	up_center,
	up_right,
	bottom_center,
	bottom_right
}

public interface IBannerProvider
{
	event AdActionString ClickOnBannerEvent;
	event AdAction BannerHideEvent;
	event AdAction BannerIsNotShownEvent;
	bool IsBannerEnable { get; set; }
	bool ShowBanner(BannerPosition bannerPosition);
	bool HideBanner();
	bool IsBannerShowed { get; }
}
