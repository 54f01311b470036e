/// <summary>
/// Holds the static app, placement and key strings for several ad networks, plus a testMode flag,
/// as public mutable fields with no logic of their own.
/// </summary>
public static class AdSetting
{
    public static string admobAppID = "ADMOB_APP_ID";
    public static string admobBannerID = "ADMOB_BANNER_ID";
    public static string admobInterstitialID = "ADMOB_INTERSTITIAL_ID";
    public static string admobLoadingInterstitialID = "ADMOB_LOADING_INTERSTITIAL_ID";
    public static string admobRewardedID = "ADMOB_REWARDED_ID";


    public static string heyzapPublisherID = "HEYZAP_PUBLISHER_ID";

    public static string unityGameID = "UNITY_GAME_ID";

    public static string ironSourceApiKey = "IRONSOURCE_API_KEY";

    public static bool testMode;
}
