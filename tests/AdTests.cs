using System.Collections.Generic;
using UnityEngine;
using Xunit;
using SDK = AerServ.SDK;

// The plugin's providers run as a host would, the SDK stand-ins answering as the network or the user would.
public class AdTests : Scene
{
    readonly List<string> log = new List<string>();

    static T Init<T>(params string[] ids) where T : MonoBehaviour, IProvider
    {
        T p = Add<T>();
        p.Initialize(null, ids);
        return p;
    }

    AerServProvider MakeAerServ()
    {
        AerServProvider p = Init<AerServProvider>("app", "small", "big", "video", "inter");
        p.ClickOnBannerEvent += s => log.Add("click " + s);
        p.BannerHideEvent += () => log.Add("hide");
        p.BannerIsNotShownEvent += () => log.Add("notShown");
        p.AdFailEvent += () => log.Add("adFail");
        p.EndOfAdEvent += () => log.Add("end");
        p.InterstitialDisplayEvent += s => log.Add("display " + s);
        p.InterstitialCachedSuccessfulEvent += s => log.Add("cached " + s);
        p.VideoCachedSuccessfulEvent += s => log.Add("videoCached " + s);
        p.VideoCachedFailEvent += s => log.Add("videoFail " + s);
        p.VideoWatchedWithSuccessEvent += n => log.Add("watched " + n);
        p.VideoWatchingCaneceledEvent += () => log.Add("cancel");
        return p;
    }

    [Fact]
    public void AerServBannerInterstitialAndVideoRaiseThePluginsEvents()
    {
        AerServProvider p = MakeAerServ();
        p.ShowBanner(BannerPosition.bottom_center);
        SDK.Deliver("small", 3);
        p.HideBanner();
        p.ShowAd("menu");
        SDK.Deliver("inter", 0);
        p.ShowAd("menu");
        SDK.Deliver("inter", 1);
        SDK.Deliver("inter", 2);
        p.CacheVideo("shop");
        SDK.Deliver("video", 5);
        Assert.True(p.IsVideoAvailable());
        p.ShowVideoForCoin("shop");
        SDK.Deliver("video", 2);
        Assert.Equal(new[] { "click AS", "adFail", "display AS", "end", "videoCached AS" }, log);
        EngineLoop.Step();
        Assert.Equal(new[] { "hide", "watched 1" }, log.GetRange(5, log.Count - 5));
        Assert.Equal(new[] { "InitSdk(app)", "ShowBanner(small,320,50,1)", "KillBanner()", "LoadInterstitial(inter)", "LoadInterstitial(inter)",
            "PreloadInterstitial(video)", "ShowInterstitialForPlc(video)" }, SDK.Calls);
    }

    [Fact]
    public void AerServBigBannerOnAnIPadAndItsFailureReported()
    {
        SystemInfo.deviceModel = "iPad4,1";
        AerServProvider p = MakeAerServ();
        p.ShowBanner(BannerPosition.up_center);
        SDK.Deliver("big", 0);
        Assert.Equal("ShowBanner(big,728,90,0)", SDK.Calls[1]);
        Assert.Equal(new[] { "notShown" }, log);
        Assert.False(p.IsBannerShowed);
    }

    [Fact]
    public void AerServCachedInterstitialIsShownWithoutALoad()
    {
        AerServProvider p = MakeAerServ();
        p.CacheInterstitial("menu");
        SDK.Deliver("inter", 5);
        Assert.True(p.IsCached);
        p.ShowAd("menu");
        SDK.Deliver("inter", 4);
        Assert.False(p.IsCached);
        Assert.Equal(new[] { "cached AS", "end" }, log);
        Assert.Equal(new[] { "InitSdk(app)", "PreloadInterstitial(inter)", "ShowInterstitialForPlc(inter)" }, SDK.Calls);
    }

    [Fact]
    public void AerServVideoFailingWhileCachingThenDismissedIsCancelled()
    {
        AerServProvider p = MakeAerServ();
        p.CacheVideo("shop");
        SDK.Deliver("video", 0);
        Assert.False(p.IsVideoAvailable());
        p.CacheVideo("shop");
        SDK.Deliver("video", 5);
        p.ShowVideoForCoin("shop");
        SDK.Deliver("video", 4);
        EngineLoop.Step();
        Assert.Equal(new[] { "videoFail AS", "videoCached AS", "cancel" }, log);
    }

    static ValvitixAdsProvider MakeValvitix()
    {
        GameObject prefab = new GameObject("ValvitixBannerAll");
        prefab.SetActive(false);
        prefab.AddComponent<ValvitixBanner>();
        Resources.Register("PluginManager/ValvitixBannerAll", prefab);
        return Init<ValvitixAdsProvider>();
    }

    [Fact]
    public void ValvitixFullScreenAdAndBannerRaiseThePluginsEvents()
    {
        ValvitixAdsProvider p = MakeValvitix();
        p.EndOfAdEvent += () => log.Add("end");
        p.BannerHideEvent += () => log.Add("hide");
        p.ShowAd("menu");
        Assert.True(ValvitixBanner.Instance.CloseFullScreen());
        p.ShowBanner(BannerPosition.bottom_center);
        p.HideBanner();
        Assert.Equal(new[] { "end", "hide" }, log);
        Assert.Equal(new[] { "ShowFullScreen(whatever)", "ShowSmallBannerWithSpecificPosition(80,270,320,50)", "HideSmallBanner()" }, ValvitixBanner.Instance.Calls);
        Assert.Same(p.transform, ValvitixBanner.Instance.transform.parent);
    }

    [Fact]
    public void ValvitixBannerOnALandscapeIPadIsTheBigOneAtTopOrBottom()
    {
        SystemInfo.deviceModel = "iPad3,4";
        ValvitixAdsProvider p = MakeValvitix();
        p.ShowBanner(BannerPosition.up_left);
        p.ShowBanner(BannerPosition.bottom_right);
        p.ShowBanner(BannerPosition.up_center);
        Assert.Equal(new[] { "ShowSmallBannerWithSpecificPosition(20,0,728,90)", "ShowSmallBannerWithSpecificPosition(20,350,728,90)", "ShowSmallBannerWithSpecificPosition(20,0,728,90)" }, ValvitixBanner.Instance.Calls);
    }

    AppOnboardProvider MakeAppOnboard()
    {
        AppOnboardProvider p = Init<AppOnboardProvider>("app", "zone");
        p.VideoCachedSuccessfulEvent += s => log.Add("cached " + s);
        p.VideoClickEvent += s => log.Add("click " + s);
        p.VideoDisplayEvent += s => log.Add("display " + s);
        p.VideoWatchedWithSuccessEvent += n => log.Add("watched " + n);
        p.VideoWatchingCaneceledEvent += () => log.Add("cancel");
        return p;
    }

    [Fact]
    public void AppOnboardPresentationWatchedToItsEndRaisesThePluginsEvents()
    {
        AppOnboardProvider p = MakeAppOnboard();
        p.CacheVideo("shop");
        Assert.True(p.IsVideoAvailable());
        p.ShowVideoForCoin("shop");
        Assert.True(AppOnboard.Instance.EndPresentation(true, true));
        Assert.Equal(new[] { "cached AOB", "click AOB", "display AOB", "watched 1" }, log);
    }

    [Fact]
    public void AppOnboardPresentationLeftBeforeItsEndCancels()
    {
        AppOnboardProvider p = MakeAppOnboard();
        p.ShowVideoForCoin("shop");
        Assert.True(AppOnboard.Instance.EndPresentation(false, true));
        Assert.Equal(new[] { "cancel" }, log);
    }

    [Fact]
    public void AmplitudeInitsWithTheAdvertisingIdAndLogsEvents()
    {
        SystemInfo.deviceUniqueIdentifier = "ad-id";
        AmplitudeProvider p = Init<AmplitudeProvider>("key");
        p.LogEvent("start", null);
        p.LogEvent("buy", new Dictionary<string, object> { { "coins", 5 } });
        AmplitudeProvider.AddProperty("level", 3);
        Amplitude a = Amplitude.Instance;
        Assert.Equal("key ad-id", a.ApiKey + " " + a.UserId);
        Assert.Equal(("start", null), (a.Events[0].Key, a.Events[0].Value));
        Assert.Equal(("buy", 5), (a.Events[1].Key, a.Events[1].Value["coins"]));
        Assert.Equal(3, a.UserProperties["level"]);
    }

    [Fact]
    public void AmplitudePropertiesOfEachTypeSetBeforeInitReachItAtInit()
    {
        AmplitudeProvider.AddProperty("d", 1.5);
        AmplitudeProvider.AddProperty("f", 2.5f);
        AmplitudeProvider.AddProperty("i", 3);
        AmplitudeProvider.AddProperty("l", 4L);
        AmplitudeProvider.AddProperty("s", "five");
        Init<AmplitudeProvider>("key");
        Assert.Equal(new Dictionary<string, object> { { "d", 1.5 }, { "f", 2.5f }, { "i", 3 }, { "l", 4L }, { "s", "five" } }, Amplitude.Instance.UserProperties);
    }
}
