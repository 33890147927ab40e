/*
 * Ad service contract: initialization, forced ads, and rewarded ads reporting a ShowResult.
 */
using System;
using UnityEngine.Advertisements;

namespace DrataVia
{
    public interface IAds
    {
        void Init();
        bool IsReadyRewarded { get; }
        void ShowForced();
        void ShowRewarded(Action<ShowResult> callback);
    }
}
