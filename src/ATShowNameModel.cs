/*
 * Shows a pooled floating "+1" label at a world position. Play picks localized or raw text, then
 * one sequence lifts the text and fades it out before returning the object to the pool.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ATShowNameModel : PoolCaCheElement
{
    public Text text;
    private Sequence seq;

    public void Play(string name ,int id , Vector3 vector3 , Color startColor)
    {
        if (seq != null)
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();
        transform.position = vector3;
        if(MonoSingleton<LevelSceneMananger>.Instance.GetIsUseChatLocalizationData()){
            text.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
            // An id of -1 means there is no localization entry, so it logs an error and shows
            // placeholder text instead of the name.
            if (id == -1)
            {
                Debug.LogError("请设置成就找到物品提示本地化 物品名称：" + name);
                text.text = "请设置本地化名称！";
            }
            else
            {
                text.text = MonoSingleton<CFGMananger>.Instance.GetDynamicText(id).Item1 + "+1";
            }
        } else
        {
            text.text = name + "+1";
        }
        text.color = startColor;
        text.rectTransform.localPosition = Vector3.zero;
        text.rectTransform.SetLocalPositionY(0);
        seq.Insert(0, text.rectTransform.DOLocalMoveY(0.4f, 0.42f));
        // The fade starts at 0.22s and ends at 0.52s, after the 0.42s lift, so the sequence and
        // the return to the pool finish at 0.52s.
        seq.Insert(0.22f, text.DOFade(0, 0.3f));
        seq.OnComplete(() =>
        {
            InPool(0);
        });
    }


}
