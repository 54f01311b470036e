using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Survives scene loads and shows a Unity Ads video wherever the game asks for one, when one is
/// ready.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager _instance;

    public static AdsManager defaultManager
    {
        get { return _instance; }
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        Advertisement.Initialize(AdSetting.unityGameID, AdSetting.testMode);
    }

    public void ShowVictoryAd()
    {
        ShowAd();
    }

    public void ShowFailureAd()
    {
        ShowAd();
    }

    public void ShowPreLevelAd()
    {
        ShowAd();
    }

    public void ShowPauseAd()
    {
        ShowAd();
    }

    public void ShowQuitAd()
    {
        ShowAd();
    }

    private void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }
}
