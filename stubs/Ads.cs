// Stand-in for the ad networks (GoogleMobileAds.Api and UnityEngine.Advertisements): no ad is
// fetched. A loaded ad is ready at once; showing or destroying one changes what is on screen
// and logs it.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        // The banner on screen, if any.
        public static BannerView shown;
        AdPosition position;

        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            // Raises OnAdLoaded at once, before LoadAd returns. The Google SDK raises it later,
            // after fetching an ad, or raises a failure event instead.
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public void Show()
        {
            shown = this;
            Debug.Log("Banner shown at the " + position);
        }

        public void Destroy()
        {
            if (shown == this)
                shown = null;
            Debug.Log("Banner destroyed");
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Debug.Log("Interstitial shown");
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // A test may make no video ready, or end the next one otherwise.
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Video " + placementId + " shown: " + result);
            // The callback runs before Show returns, whereas Unity Ads calls it when the video
            // closes.
            options.resultCallback(result);
        }
    }
}
