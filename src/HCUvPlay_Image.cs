/*
 * Plays a frame-by-frame sprite animation on a UI Image by tweening an integer frame index with
 * DOTween and swapping the sprite on every update. Awake finds or adds the Image. Start shows the
 * first frame and, if isAwakePlay is set, begins playback. Enabling or disabling the object
 * resumes or pauses the tween. PlayUv restarts from frame zero, while StopUv and SetFrame kill the
 * tween and show a chosen frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class HCUvPlay_Image : MonoBehaviour
{
    public float duration = 1.0f;
    public int loops = 1;
    public Ease ease = Ease.Linear;
    public bool isAwakePlay = true;
    public Sprite[] uvs;
    [Space(10)]
    public Sprite startSprite;
    public Sprite endSprite;
    public bool isNeedResetSize;

    public float delayTime;
    public LoopType loopType;


    private int nowFrame;
    private int endFrame;
    private Image image;
    private Tween uvTween;

    public void Awake()
    {
        image = transform.GetComponent<Image>();
        if (image == null)
        {
            image = gameObject.AddComponent<Image>();
            // An Image created here gets native sizing applied when Start assigns its first
            // sprite.
            isNeedResetSize = true;
        }
    }

    public void Start()
    {
        // startSprite takes priority. Otherwise the first entry of uvs is shown, so uvs needs at
        // least one element.
        if (startSprite != null) {
            image.sprite = startSprite;
            if (isNeedResetSize) {
                image.SetNativeSize();
            }
        } else if (uvs[0] != null)
        {
            image.sprite = uvs[0];
            if (isNeedResetSize)
            {
                image.SetNativeSize();
            }
        }
        nowFrame = 0;
        // endFrame is the last index, so an array of 8 sprites tweens the index from 0 to 7.
        endFrame = uvs.Length - 1;

        if (isAwakePlay)
        {
            PlayUv();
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

    public void SetBIndex(int value) {
        transform.SetSiblingIndex(value);
    }


    public void PlayUv(TweenCallback amCallBack = null)
    {
        if (uvTween != null)
        {
            // Killing the previous tween first keeps two tweens from writing nowFrame at the same
            // time.
            uvTween.Kill(false);
        }
        nowFrame = 0;

        uvTween = DOTween.To(() => { return nowFrame; },
                    value => { nowFrame = value; },
                    endFrame, duration).OnUpdate(() =>
                     {
                         image.sprite = uvs[nowFrame];
                     })
                    .SetEase(ease).SetLoops(loops, loopType).SetDelay(delayTime).
                    OnComplete(() =>
                    {
                        // Runs once all loops end. The callback fires first, and then endSprite
                        // replaces the last frame shown.
                        if(amCallBack != null)
                        {
                            amCallBack();
                        }
                        image.sprite = endSprite;
                    });
    }

    public void Pause()
    {
        if (uvTween != null)
        {
            uvTween.Pause();
        }
    }

    public void Play()
    {
        if (uvTween != null)
        {
            uvTween.Play();
        }
    }

    public void StopUv(int frame = -1)
    {
        if (uvTween != null)
        {
            uvTween.Kill(false);
        }

        // A frame from 0 to endFrame - 1 is shown. Any other value leaves the current sprite, and
        // the tween is killed either way.
        if (frame < endFrame && frame>=0)
        {
            image.sprite = uvs[frame];
        }
    }

    public void SetFrame(int frame)
    {
        if (uvTween != null)
        {
            uvTween.Kill(false);
        }

        if (frame < endFrame)
        {
            image.sprite = uvs[frame];
        }
    }

    private void OnDestroy()
    {
        if (uvTween != null)
        {
            uvTween.Kill(false);
        }
    }
}
