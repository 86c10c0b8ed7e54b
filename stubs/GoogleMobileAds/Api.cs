// Stand-in for Google Mobile Ads (GoogleMobileAds.Api). No ad service is reached: a load finishes
// when the ad is next asked IsLoaded() or Show(), and succeeds for any non-empty unit id; Show()
// plays a loaded ad to its end at once and writes one line to the screen.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>What both kinds of ad share: the pending load and the show.</summary>
    public abstract class Ad
    {
        private string pendingUnitId;
        private string loadedUnitId;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected void Request(string unitId) => pendingUnitId = unitId ?? "";

        public bool IsLoaded()
        {
            string unitId = pendingUnitId;
            pendingUnitId = null;
            if (unitId != null) loadedUnitId = unitId == "" ? null : unitId;
            if (unitId == "") OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
            else if (unitId != null) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            return loadedUnitId != null;
        }

        public void Show()
        {
            if (!IsLoaded()) return;
            Console.WriteLine("[" + GetType().Name + " " + loadedUnitId + " played]");
            loadedUnitId = null;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Play();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Play()
        {
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        /// <summary>One for the app, as in the real plugin.</summary>
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string unitId) => Request(unitId);

        protected override void Play()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }

    public class InterstitialAd : Ad
    {
        private readonly string unitId;

        public InterstitialAd(string unitId) => this.unitId = unitId;

        public void LoadAd(AdRequest request) => Request(unitId);
    }
}
