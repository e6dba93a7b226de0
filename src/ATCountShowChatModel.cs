/*
 * Shows a chat bubble at a world position. ShowChat resets and places the bubble, wraps the text
 * with StrCutLine, and runs one DOTween sequence that pops the bubble in, holds it, fades it out
 * and then invokes the callback. Awake must run first, because it caches the parts that ShowChat
 * uses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class ATCountShowChatModel : PoolCaCheElement
{
    Transform mainTran;
    CanvasGroup group;
    Text txt_Content;
    [InspectorLabelChangeAttribute("对话持续时间",true)]
    public float chatStrDuringTime = 1f;
    //最顶端偏移
    Vector3 chatPosOffset = new Vector3(0, -0.5f, 0);
    //一行最多多少字
    public int oneLineMaxStrCount = 12;

    Sequence chatSeq;

    void Awake()
    {
        mainTran = transform.Find("main");
        group = mainTran.GetComponent<CanvasGroup>();
        txt_Content = mainTran.Find("img_di/txt_content").GetComponent<Text>();
    }

    public void ShowChat(Vector3 _showPos,string _chatStr,TweenCallback callback)
    {
        // Killing the running sequence stops an earlier bubble's fade and callback from acting on
        // this reuse.
        if (chatSeq != null)
        {
            chatSeq.Kill();
        }
        transform.SetAsLastSibling();
        transform.position = _showPos + chatPosOffset;
        group.alpha = 0;
        mainTran.localScale = Vector3.one * 0.5f;
        txt_Content.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        txt_Content.text = StrCutLine(_chatStr);
        chatSeq = DOTween.Sequence();
        chatSeq.Insert(0,mainTran.DOScale(1, 0.1f).SetEase(Ease.Linear));
        chatSeq.Insert(0, DOTween.To(() => group.alpha, value => group.alpha = value, 1, 0.25f).SetEase(Ease.Linear));
        // With the default 1s duration, the fade-out starts at 1.25s, after the 0.25s fade-in, and
        // ends at 1.4s, when OnComplete fires.
        chatSeq.Insert(chatStrDuringTime+0.25f, DOTween.To(() => group.alpha, value => group.alpha = value, 0, 0.15f).SetEase(Ease.Linear));
        chatSeq.OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    string StrCutLine(string _str)
    {
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < _str.Length; i++)
        {
            sb.Append(_str[i]);
            // With the default of 12, a newline follows indices 12, 24 and so on, so a
            // 30-character string becomes lines of 13, 12 and 5 characters; no newline is added
            // after the last character.
            if (i!=0&&i % oneLineMaxStrCount == 0 && i != _str.Length-1)
            {
                sb.Append("\n");
            }
        }
        return sb.ToString();
    }
}
