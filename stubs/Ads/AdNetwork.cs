// Stand-in for the ad SDK under the game's ADMgr (rewarded video ads). It shows nothing: an ad asked
// for reports on the next frame that it was watched to the end, or, when a test sets CloseEarly,
// that the player closed it early (no reward). StandIn.Reset puts the switch back.
using System;
using UnityEngine;

namespace AdSdk
{
    public static class AdNetwork
    {
        static AdNetwork()
        {
            Engine.OnReset += () => { CloseEarly = false; ShownCount = 0; };
        }

        /// <summary>Test switch: true makes every ad report closed early (not watched). Default false.</summary>
        public static bool CloseEarly;

        /// <summary>Rewarded ads shown since the last reset.</summary>
        public static int ShownCount { get; private set; }

        /// <summary>Shows a rewarded ad at the placement; onEnd gets true when it was watched to the end.</summary>
        public static void ShowRewardedAd(string placement, Action<bool> onEnd)
        {
            ShownCount++;
            bool watched = !CloseEarly;
            Engine.Delay(0, () => onEnd?.Invoke(watched));
        }
    }
}
