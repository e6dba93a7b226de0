/*
 * One slot of a rolling number: it shows a random digit or a given string, sets its anchored
 * position, and MoveTo plays the roll-end sound then tweens its local position over 0.35 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RollingItem : MonoBehaviour
{
    public Text txt_Infos;
    public RectTransform rect_this;
    public void RandNum()
    {
        // The integer overload excludes the upper bound, so values run 1 to 9.
        txt_Infos.text = Random.Range(1, 10).ToString();
    }

    public void SetNum(string num)
    {
        txt_Infos.text = num;
    }

    public void SetPos(Vector2 v2)
    {
        rect_this.anchoredPosition = v2;
    }
    public void MoveTo(Vector3 position, TweenCallback callback = null, Ease ease = Ease.OutBack)
    {
        Singleton<AudioSourceManager>.Instance.PlayRollEndAudio();
        rect_this.DOLocalMove(position, 0.35f).OnComplete(()=> {
            callback?.Invoke();
        }).SetEase(ease);
    }
}
