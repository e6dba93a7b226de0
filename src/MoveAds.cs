/*
 * Cycles through three ad sprites on a repeating countdown. When the timer runs out, every ad and
 * both bamboo sprites are shown, the ad before the current one is hidden, and the current ad fades
 * out. When the fade ends, the current ad drops back to z 0 with sorting order 13 and full colour.
 * The next ad then moves forward to z -5 with order 15. The twoBamboo array pairs only with ads 0
 * and 1, so every bamboo access is guarded by an index below 2.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;

/// <summary>
/// MoveAds
/// </summary>
public class MoveAds : MonoBehaviour
{
    public SpriteRenderer[] ads;
    public float timer_CD;
    float timer_CDValue;
    public float dofadeTimer;
    public SpriteRenderer[] twoBamboo;
    void Start()
    {
        // Keeps the inspector value so the countdown can restart at full length each cycle.
        timer_CDValue = timer_CD;
    }

    // Update is called once per frame
    int showIndex = 0;
    int hideIndex = 0;
    void Update()
    {
        if (timer_CD > 0)
        {
            timer_CD -= Time.deltaTime;
        }
        else
        {
            timer_CD = timer_CDValue;
            for (int i = 0; i < ads.Length; i++)
            {
                ads[i].gameObject.Show();
            }
            for (int i = 0; i < twoBamboo.Length; i++)
            {
                twoBamboo[i].gameObject.Show();
            }
            // hideIndex is the ad before showIndex, wrapping around: show 0 hides 2, show 1 hides
            // 0, and show 2 hides 1.
            if (showIndex == 0)
            {
                hideIndex = 2;
            }
            else if (showIndex == 1)
            {
                hideIndex = 0;
            }
            else if (showIndex == 2)
            {
                hideIndex = 1;
            }
            ads[hideIndex].gameObject.Hide();
            if (hideIndex < 2)
                twoBamboo[hideIndex].gameObject.Hide();
            if (showIndex < 2)
                twoBamboo[showIndex].DOFade(0, dofadeTimer);
            // The callback reads showIndex when the fade ends and only then advances it, 0→1→2→0.
            ads[showIndex].DOFade(0, dofadeTimer).OnComplete(() =>
            {
                ads[showIndex].transform.SetLocalPositionZ(0);
                ads[showIndex].sortingOrder = 13;
                if (showIndex < 2)
                    twoBamboo[showIndex].sortingOrder = 14;
                ads[showIndex].color = Color.white;
                if (showIndex < 2)
                    twoBamboo[showIndex].color = Color.white;
                if (showIndex < 2)
                {
                    showIndex++;
                }
                else
                {
                    showIndex = 0;
                }
                // The new current ad gets order 15 (bamboo 16) and z -5, so it draws above the
                // resting ads at 13 (bamboo 14).
                ads[showIndex].sortingOrder = 15;
                if (showIndex < 2)
                    twoBamboo[showIndex].sortingOrder = 16;
                ads[showIndex].transform.SetLocalPositionZ(-5);
            });
        }
    }
}
