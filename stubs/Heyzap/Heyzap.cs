// Stand-in for the Heyzap ads SDK (Heyzap.HeyzapAds, HZVideoAd, HZIncentivizedAd, HZInterstitialAd).
// Ads are a device here: after HeyzapAds.Start, Fetch() makes that kind of ad available. Show() on an
// available ad tells its display listener and the network callback listener (as network "heyzap", the only
// one here) "show" at once and "hide" HeyzapAds.AdSeconds of unscaled time later (Engine.Schedule, so it
// also ends while Time.timeScale is 0); the ad is then used up until fetched again. Show() with no ad
// available tells the listener "failed" at once. The ad tag is "default".
// Engine.Reset forgets the start, the ads and the listeners (and drops a pending "hide" with its schedule).
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public const float AdSeconds = 1f;

        public delegate void NetworkCallbackListener(string network, string callback);

        internal static readonly AdUnit Video = new AdUnit(), Incentivized = new AdUnit(), Interstitial = new AdUnit();
        internal static NetworkCallbackListener networkListener;

        static HeyzapAds()
        {
            Engine.Resetting += () =>
            {
                IsStarted = false; networkListener = null;
                Video.Clear(); Incentivized.Clear(); Interstitial.Clear();
            };
        }

        /// <summary>True once Start was called.</summary>
        public static bool IsStarted { get; private set; }

        public static void Start(string publisherId, int options) => IsStarted = true;

        /// <summary>Told "show" and "hide" by the network that serves an ad.</summary>
        public static void SetNetworkCallbackListener(NetworkCallbackListener listener) => networkListener = listener;
    }

    internal sealed class AdUnit
    {
        bool available;
        internal Action<string, string> Listener;

        internal void Clear() { available = false; Listener = null; }

        internal void Fetch() { if (HeyzapAds.IsStarted) available = true; }

        internal bool IsAvailable() => available;

        internal void Show()
        {
            if (!available) { Listener?.Invoke("failed", "default"); return; }
            available = false;
            Report("show");
            Engine.Schedule(HeyzapAds.AdSeconds, () => Report("hide"));
        }

        void Report(string state)
        {
            Listener?.Invoke(state, "default");
            HeyzapAds.networkListener?.Invoke("heyzap", state);
        }
    }

    public static class HZVideoAd
    {
        public static void Fetch() => HeyzapAds.Video.Fetch();
        public static bool IsAvailable() => HeyzapAds.Video.IsAvailable();
        public static void Show() => HeyzapAds.Video.Show();
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        public static void Fetch() => HeyzapAds.Incentivized.Fetch();
        public static bool IsAvailable() => HeyzapAds.Incentivized.IsAvailable();
        public static void Show() => HeyzapAds.Incentivized.Show();
        public static void SetDisplayListener(AdDisplayListener listener) => HeyzapAds.Incentivized.Listener = listener == null ? null : (s, t) => listener(s, t);
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        public static void Fetch() => HeyzapAds.Interstitial.Fetch();
        public static void Show() => HeyzapAds.Interstitial.Show();
        public static void SetDisplayListener(AdDisplayListener listener) => HeyzapAds.Interstitial.Listener = listener == null ? null : (s, t) => listener(s, t);
    }
}
