/*
 * Initializes the Appodeal SDK in Awake with appKey for interstitial and banner ads, then turns
 * each call into one SDK call: ShowBanner and HideBanner toggle the bottom banner, and all ten
 * AdsPlacement moments share ShowInterstitial.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

/// <summary>
/// Hands every ad moment to the Appodeal SDK: the banner on the menu, an interstitial at each
/// AdsPlacement moment.
/// </summary>
public class AdsManager : MonoBehaviour, AdsPlacement
{
    public static AdsManager Instance;

    public string appKey;

    void Awake()
    {
        // A destroyed instance from an earlier scene tests false, so a new scene's manager takes
        // over Instance; the SDK is initialized on every Awake either way.
        if (!Instance)
        {
            Instance = this;
        }
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER);
    }

    public void ShowBanner()
    {
        Appodeal.show(Appodeal.BANNER_BOTTOM);
    }

    public void HideBanner()
    {
        Appodeal.hide(Appodeal.BANNER);
    }

    void ShowInterstitial()
    {
        Appodeal.show(Appodeal.INTERSTITIAL);
    }

    public void OnGamePause() { ShowInterstitial(); }
    public void OnGameComplete() { ShowInterstitial(); }
    public void OnGameFail() { ShowInterstitial(); }

    public void OnMoreGames() { ShowInterstitial(); }
    public void OnSettings() { ShowInterstitial(); }

    public void OnReplayButton() { ShowInterstitial(); }
    public void OnMainMenuButton() { ShowInterstitial(); }
    public void OnNextButton() { ShowInterstitial(); }

    public void OnLoadingGameplay() { ShowInterstitial(); }
    public void OnExit() { ShowInterstitial(); }
}
