/*
 * Plays a frame-by-frame sprite animation by tweening an integer frame index with DOTween and
 * showing the matching entry of uvs on each update. Awake finds or adds the SpriteRenderer, and
 * Start shows the first sprite, records the last index and starts the tween when isAwakePlay is
 * set. OnEnable and OnDisable resume and pause that same tween, while PlayUv, StopUv, SetFrame and
 * OnDestroy kill it.
 */
using DG.Tweening;
using UnityEngine;

public class HCUvPlay_Sprite : MonoBehaviour
{
    public Sprite[] uvs;
    public float duration = 1;
    public int loops=-1;
    public Ease ease = Ease.Linear;
    [Space(10)]
    public Sprite startSprite;
    public Sprite endSprite;
    public bool isNeedResetSize;
    public float delayTime;

    public LoopType loopType=LoopType.Restart;

    public bool isAwakePlay=true;

    private int nowFrame;
    private int endFrame;
    private SpriteRenderer SR;
    private Tween uvTween;

    public void Awake()
    {
        SR = transform.GetComponent<SpriteRenderer>();
        if (SR == null)
        {
            SR = gameObject.AddComponent<SpriteRenderer>();
            // A renderer added here has no size of its own, so Start sizes it from the first
            // sprite.
            isNeedResetSize = true;
        }
    }

    public void Start()
    {

        if (startSprite != null)
        {
            SR.sprite = startSprite;
            if (isNeedResetSize)
            {
                // Converts pixels to world units, e.g. a 200x100 px sprite at 100 pixels per unit
                // gives a size of 2x1.
                SR.size = startSprite.rect.size / startSprite.pixelsPerUnit;
            }
        }
        else if(uvs[0]!=null)
        {
            SR.sprite = uvs[0];
            if (isNeedResetSize)
            {
                SR.size = uvs[0].rect.size / uvs[0].pixelsPerUnit;
            }
        }
        nowFrame = 0;
        // With 8 sprites the tween runs the index from 0 to 7.
        endFrame = uvs.Length - 1;
        if (isAwakePlay)
        {
            PlayUv();
        }
    }

    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, so uvTween is still null here and only
        // later re-enables resume it.
        Play();
    }

    void OnDisable()
    {
        Pause();
    }

    public void SetSortingOrder(int value)
    {
        SR.sortingOrder = value;
    }

    public void SetLayerID(int value)
    {
        SR.sortingLayerID = value;
    }

    public void PlayUv(TweenCallback amCallBack=null)
    {
        if (uvTween != null)
        {
            uvTween.Kill();
        }
        nowFrame = 0;
        // Each update shows uvs[nowFrame]. A loops value of -1 repeats without end, so the
        // callback and the switch to endSprite run only when loops is finite.
        uvTween = DOTween.To(() => nowFrame, value => nowFrame = value, endFrame, duration).OnUpdate(()=> SR.sprite =uvs[nowFrame]).SetEase(ease).SetLoops(loops,loopType).SetDelay(delayTime).OnComplete(() =>
        {
            if (amCallBack != null)
            {
                amCallBack();
            }
            SR.sprite = endSprite;
        });
    }

    public void Pause() {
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
            uvTween.Kill();   
        }

        // The last index and negative values only stop the tween and leave the current sprite
        // showing.
        if (frame >= endFrame || frame < 0)
        {
            return;
        }
        SR.sprite = uvs[frame];
    }

    public void SetFrame(int frame)
    {
        if (uvTween != null)
        {
            uvTween.Kill();
        }
        // An index at or past endFrame only stops the tween.
        if (frame >= endFrame) 
        {
            return;
        }
        SR.sprite = uvs[frame];
    }

    private void OnDestroy()
    {
        if (uvTween!=null)
        {
            uvTween.Kill();
        }
    }
}
