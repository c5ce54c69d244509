// Stands in for the AdMob plug-in's manager (banner, interstitial and rewarded video ads).
// A request makes one ad ready and showing it uses it up. Once ads are removed
// (GameSharedPref.IsRemoveAds) no banner or interstitial shows, and no interstitial counts as
// ready; rewarded videos still show.
using UnityEngine;

public class AdmobManager : Torronor.Singleton<AdmobManager>
{
    private bool interReady;
    private bool videoReady;

    public void ShowBanner()
    {
        if (GameSharedPref.IsRemoveAds())
        {
            Debug.Log("[Admob] ShowBanner: ads removed, banner stays hidden");
            return;
        }
        Debug.Log("[Admob] ShowBanner: banner shown");
    }

    public void HideBanner()
    {
        Debug.Log("[Admob] HideBanner");
    }

    public void RequestInterstitial()
    {
        interReady = true;
        Debug.Log("[Admob] RequestInterstitial: interstitial ready");
    }

    public void RequestVideo()
    {
        videoReady = true;
        Debug.Log("[Admob] RequestVideo: video ready");
    }

    public void ShowInterstitial()
    {
        if (!CheckInter())
        {
            Debug.Log("[Admob] ShowInterstitial: none shown");
            return;
        }
        interReady = false;
        Debug.Log("[Admob] ShowInterstitial: interstitial shown");
    }

    public void ShowVideo()
    {
        if (!videoReady)
        {
            Debug.Log("[Admob] ShowVideo: none shown");
            return;
        }
        videoReady = false;
        Debug.Log("[Admob] ShowVideo: video shown");
    }

    public bool CheckInter()
    {
        return interReady && !GameSharedPref.IsRemoveAds();
    }

    public bool CheckVideo()
    {
        return videoReady;
    }
}
