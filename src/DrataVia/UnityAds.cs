using System;
using UnityEngine.Advertisements;

namespace DrataVia
{
    /// <summary>
    /// IAds over Unity Ads: forced ads on the "video" placement, rewarded ads on "rewardedVideo".
    /// </summary>
    public class UnityAds : BaseObj, IAds
    {
        private const string ForcedPlacement = "video";
        private const string RewardedPlacement = "rewardedVideo";

        /// <summary>
        /// No Unity Ads game id is held here, so there is nothing to initialise.
        /// </summary>
        public void Init()
        {
        }

        public bool IsReadyRewarded
        {
            get { return Advertisement.IsReady(RewardedPlacement); }
        }

        public void ShowForced()
        {
            Advertisement.Show(ForcedPlacement);
        }

        public void ShowRewarded(Action<ShowResult> callback)
        {
            Advertisement.Show(RewardedPlacement, new ShowOptions { resultCallback = callback });
        }
    }
}
