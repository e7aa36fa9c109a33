using System;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class Ads : MonoBehaviour
{
    static DateTime timeSave;


    private BannerView bannerView;
    private InterstitialAd interstitial;
    [SerializeField]
    private bool isBottom = true;
    // Use this for initialization
    void Start()
    {
        if (SaveGame.noads)
        {
            return;
        }
        RequestBanner();
        var timeNow = DateTime.Now;
        if ((timeNow - timeSave).TotalSeconds >= 100)
        {
            RequestInterstitial();
        }

    }

    AdRequest CreateAdRequest()
    {

        return new AdRequest.Builder()
            .AddKeyword("Insurance").AddKeyword("Loans").AddKeyword("Mortgage").AddKeyword("Attorney")
            .AddKeyword("Credit").AddKeyword("Lawyer").AddKeyword("Donate").AddKeyword("Degree")
            .AddKeyword("Hosting").AddKeyword("Claim").AddKeyword("Software").AddKeyword("Transfer")
            .Build();
    }

    public void RequestBanner()
    {
        #region ANDROID
#if UNITY_ANDROID
        string adUnitId = PathGame.ADSMOB_BANNER;
#elif UNITY_IPHONE
        string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
#else
        string adUnitId = "unexpected_platform";
#endif
        if (!isBottom)
        {
            // Create a banner at the top of the screen.
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
           
           
        }

        // Called when an ad request has successfully loaded.
        this.bannerView.OnAdLoaded += this.HandleAdLoaded;
        this.bannerView.LoadAd(CreateAdRequest());
        #endregion
    }

    public void FullHandleAdLoaded(object sender, EventArgs args)
    {
        ShowInterstitial();
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        bannerView.Show();
    }
    public void DestroyBaner()
    {
        try
        {
            if (bannerView != null)
            {
                bannerView.Destroy();
            }
        }
        catch
        {
        }
    }
    public void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adUnitId = PathGame.ADSMOB_FULLADS;
#elif UNITY_IPHONE
        string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
#else
        string adUnitId = "unexpected_platform";
#endif
        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);
        this.interstitial.OnAdLoaded += this.FullHandleAdLoaded;
        this.interstitial.LoadAd(CreateAdRequest());
    }

    public bool ShowInterstitial()
    {
        try
        {
            if (interstitial.IsLoaded())
            {
                timeSave = DateTime.Now;
                interstitial.Show();
                return true;
            }
        }
        catch
        {
        }
        return false;
    }

    public bool videoAdsIsReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }

    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                UIInApAndAds a = GetComponent<UIInApAndAds>();
                if (a != null)
                {
                    a.TryAds();
                }
                break;
            case ShowResult.Skipped:

                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
