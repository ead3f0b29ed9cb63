// Stands in for the Chartboost ad SDK: no ad network here; once created a test ad is ready and plays through at once.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;

        CBLocation(string name) { this.name = name; }

        public override string ToString() { return name; }
    }

    public enum CBImpressionError { Internal, InternetUnavailable, NoAdFound }

#pragma warning disable 67, 414 // events a real ad network would raise
    public static class Chartboost
    {
        static bool created;

        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo, didDisplayRewardedVideo, didDismissRewardedVideo,
            didCacheRewardedVideo, willDisplayVideo, didCacheInterstitial, didCloseInterstitial, didDismissInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo, didFailToLoadInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;

        static Chartboost()
        {
            Host.Cleared += () =>
            {
                created = false;
                didCompleteRewardedVideo = null;
                didCloseRewardedVideo = didDisplayRewardedVideo = didDismissRewardedVideo = didCacheRewardedVideo = null;
                willDisplayVideo = didCacheInterstitial = didCloseInterstitial = didDismissInterstitial = null;
                didFailToLoadRewardedVideo = didFailToLoadInterstitial = null;
                shouldDisplayRewardedVideo = null;
            };
        }

        public static void Create() { created = true; }

        public static void setAutoCacheAds(bool autoCache) { }

        public static bool hasRewardedVideo(CBLocation location) { return created; }

        /// <summary>
        /// Raises display, complete with a reward of 1, close and dismiss inside this call, where
        /// the real SDK raises them as a video plays and ends.
        /// </summary>
        public static void showRewardedVideo(CBLocation location)
        {
            if (!created) return;
            didDisplayRewardedVideo?.Invoke(location);
            didCompleteRewardedVideo?.Invoke(location, 1);
            didCloseRewardedVideo?.Invoke(location);
            didDismissRewardedVideo?.Invoke(location);
        }

        public static void cacheInterstitial(CBLocation location)
        {
            if (created) didCacheInterstitial?.Invoke(location);
        }

        public static bool hasInterstitial(CBLocation location) { return created; }

        /// <summary>
        /// Shows nothing and raises only close and dismiss, never a display event.
        /// </summary>
        public static void showInterstitial(CBLocation location)
        {
            if (!created) return;
            didCloseInterstitial?.Invoke(location);
            didDismissInterstitial?.Invoke(location);
        }
    }
}
