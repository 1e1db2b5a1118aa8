// Stands in for the Google Mobile Ads SDK for Unity (namespace GoogleMobileAds.Api): rewarded
// video and interstitial ads. An ad loads at once and, shown, plays to its end; while
// MobileAds.FailRewarded or FailInterstitials is set (host-settable) loads of that kind fail.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>Host settings: when true, loads of rewarded videos / interstitials fail.</summary>
        public static bool FailRewarded { get; set; }
        public static bool FailInterstitials { get; set; }

        public static void Initialize(string appId)
        {
            Debug.Log("[GoogleMobileAds] initialized app " + appId);
        }
    }

    public class AdRequest
    {
        public List<string> Keywords { get; } = new List<string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            /// <summary>
            /// The device id is ignored here; the SDK marks that device as a test device.
            /// </summary>
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public Builder AddKeyword(string keyword)
            {
                request.Keywords.Add(keyword);
                return this;
            }

            public AdRequest Build()
            {
                return request;
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        bool loaded;

        /// <summary>
        /// A successful load raises no event here, while the SDK raises OnAdLoaded for a rewarded
        /// video.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (MobileAds.FailRewarded)
            {
                loaded = false;
                Debug.Log("[GoogleMobileAds] rewarded video " + adUnitId + " failed to load");
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                return;
            }
            loaded = true;
            Debug.Log("[GoogleMobileAds] rewarded video " + adUnitId + " loaded (keywords: " + string.Join(", ", request.Keywords) + ")");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// Rewards and closes at once, even when no ad is loaded, with a fixed reward of 1
        /// "reward". The SDK plays the ad first and gives the ad unit's own reward.
        /// </summary>
        public void Show()
        {
            loaded = false;
            Debug.Log("[GoogleMobileAds] rewarded video played to its end");
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (MobileAds.FailInterstitials)
            {
                Debug.Log("[GoogleMobileAds] interstitial " + adUnitId + " failed to load");
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                return;
            }
            loaded = true;
            Debug.Log("[GoogleMobileAds] interstitial " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("[GoogleMobileAds] interstitial " + adUnitId + " played to its end");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("[GoogleMobileAds] interstitial " + adUnitId + " destroyed");
        }
    }
}
