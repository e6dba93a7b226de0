/*
 * Cycles a Text through localized frames by tweening an integer index from 0 to the last entry
 * every 2 seconds and showing the matching string on each update. Start loads the strings and font
 * and begins playback. Enabling and disabling the object resume and pause the tween, and
 * destroying the object kills it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TaskIngAni : MonoBehaviour
{
    string[] infos = new string[] { "任务中", "任务中.", "任务中..", "任务中..." };
    Text txt;
    Tween uvTween;

    int nowFrame;
    int endFrame;
    void Awake()
    {
        txt = GetComponent<Text>();
    }
    void Start()
    {
        (infos,txt.font) = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(20053, 20056);
        txt.text = infos[0];
        nowFrame = 0;
        endFrame = infos.Length-1;
        PlayUv();
    }

    public void PlayUv(TweenCallback amCallBack = null)
    {
        if (uvTween != null)
        {
            uvTween.Kill(false);
        }
        nowFrame = 0;
        uvTween = DOTween.To(() => { return nowFrame; },
            (int value) => { nowFrame = value; },
            endFrame, 2f).OnUpdate(() =>
            {
                txt.text = infos[nowFrame];
            })
            .SetLoops(-1).OnComplete(() => {
                if (amCallBack!=null)
                {
                    amCallBack();
                }
                txt.text = infos[endFrame];
            });
    }


    void Pause()
    {
        if (uvTween != null)
        {
            uvTween.Pause();
        }
    }

    void Play()
    {
        if (uvTween != null)
        {
            uvTween.Play();
        }
    }

    private void OnEnable()
    {
        Play();
    }

    private void OnDisable()
    {
        Pause();
    }

    private void OnDestroy()
    {
        if (uvTween != null)
        {
            uvTween.Kill(false);
        }
    }

}
