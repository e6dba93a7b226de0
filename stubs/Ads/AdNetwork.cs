// Stand-in for the ad SDK under the game's ADMgr (rewarded video ads). It shows nothing: an ad asked
// for reports on the next frame that it was watched to the end, or, when a test sets CloseEarly,
// that the player closed it early (no reward). StandIn.Reset puts the switch back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdSdk
{
    public static class AdNetwork
    {
        class PendingAd
        {
            public int frame;
            public bool watched;
            public Action<bool> onEnd;
        }

        static readonly List<PendingAd> pending = new List<PendingAd>();

        static AdNetwork()
        {
            Engine.OnUpdate += Update;
            Engine.OnReset += () => { CloseEarly = false; ShownCount = 0; pending.Clear(); };
        }

        /// <summary>Test switch: true makes every ad report closed early (not watched). Default false.</summary>
        public static bool CloseEarly;

        /// <summary>Rewarded ads shown since the last reset.</summary>
        public static int ShownCount { get; private set; }

        /// <summary>Shows a rewarded ad at the placement; onEnd gets true when it was watched to the end.</summary>
        public static void ShowRewardedAd(string placement, Action<bool> onEnd)
        {
            ShownCount++;
            pending.Add(new PendingAd { frame = Time.frameCount, watched = !CloseEarly, onEnd = onEnd });
        }

        static void Update()
        {
            foreach (var ad in pending.ToArray())
            {
                if (ad.frame >= Time.frameCount) continue;
                pending.Remove(ad);
                try { ad.onEnd?.Invoke(ad.watched); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
