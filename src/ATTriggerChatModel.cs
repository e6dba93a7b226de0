/*
 * Shows a pooled speech bubble. ShowChat sets the font and text, then lays out the arrow and
 * position in a callback handed to HCUtils.TimeTween. It plays a scale-and-fade sequence that
 * holds for chatStrDuringTime, fades out and invokes the callback. ReShowChat replays that
 * sequence, EndChat fades out early, FlashChatStr swaps the text in place, and StrCutLine inserts
 * line breaks into the head string.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class ATTriggerChatModel : PoolCaCheElement
{
    [InspectorLabelChangeAttribute("对话持续时间", true)]
    public float chatStrDuringTime = 2;
    public ChatOffset chatOffset;
    private RectTransform rect_Jiantou;
    private RectTransform rect_Di;
    private Text txt_Content;

    private Transform mainTran;
    private Sequence chatSeq;
    private CanvasGroup group;

    public int oneLineMaxStrCount = 10;

    
    /// <summary>
    /// This world offset is added to the computed anchor before the bubble is placed.
    /// </summary>
    private Vector3 chatPosOffset = new Vector3(0.12f, -0.13f, 0);

    private void Awake()
    {
        mainTran = transform.Find("main");
        group = mainTran.GetComponent<CanvasGroup>();
        txt_Content = mainTran.Find("img_di/txt_content").GetComponent<Text>();
        rect_Jiantou = mainTran.Find("img_jiantou").GetComponent<RectTransform>();
        // rect_Di is the text's own RectTransform, so its sizeDelta.x is the text width used for
        // the arrow and bubble offsets.
        rect_Di = mainTran.Find("img_di/txt_content").GetComponent<RectTransform>();
    }

    public void ShowChat(Vector3 _showPos, string _headStr ,string infoStr, TweenCallback callback ,  bool isTriggerEle = true , ChatOffset chatOffset =  ChatOffset.mid, bool isFlash = false, bool isChatFollowTarget = false)
    {
        if (chatSeq != null)
        {
            chatSeq.Kill();
        }
        group.alpha = 0;
        // The parameter shadows the field, so it is stored through this for later use by
        // ReShowChat(Vector3, ...).
        this.chatOffset = chatOffset;
        txt_Content.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        if (isTriggerEle)
        {
            txt_Content.text = StrCutLine(_headStr , infoStr);
        } else
        {
            txt_Content.text = _headStr;
        }

        // The layout reads rect_Di.sizeDelta inside this callback passed with 0.035. The width
        // used is therefore the one at the time the callback runs, not the one right after the
        // text was set.
        HCUtils.TimeTween(0.035f, null, () =>
        {
            if (chatOffset == ChatOffset.mid)
            {
                rect_Jiantou.SetLocalPositionX(0);
            }
            else if (chatOffset == ChatOffset.left)
            {
                // For left, the arrow x and the bubble shift both equal width * 0.0035, so a
                // 200-wide text gives arrow x 0.7 and moves the bubble 0.7 left. Right mirrors
                // this.
                rect_Jiantou.SetLocalPositionX(rect_Di.sizeDelta.x * 0.01f * 0.35f);
                _showPos -= new Vector3(rect_Di.sizeDelta.x*0.01f*0.35f, 0, 0);
            }
            else
            {
                rect_Jiantou.SetLocalPositionX(rect_Di.sizeDelta.x * -0.01f * 0.35f);
                _showPos += new Vector3(rect_Di.sizeDelta.x * 0.01f * 0.35f, 0, 0);
            }
            transform.SetAsLastSibling();
            transform.position = _showPos + chatPosOffset;
            mainTran.localScale = Vector3.one * 0.5f;
            chatSeq = DOTween.Sequence();
            chatSeq.Insert(0, mainTran.DOScale(1, 0.1f).SetEase(Ease.Linear));
            chatSeq.Insert(0, DOTween.To(() => group.alpha, value => group.alpha = value, 1, 0.25f).SetEase(Ease.Linear));
            // With the default 2s hold, the fade-out runs from 2.25s to 2.4s, and then the
            // callback fires.
            chatSeq.Insert(chatStrDuringTime + 0.25f, DOTween.To(() => group.alpha, value => group.alpha = value, 0, 0.15f).SetEase(Ease.Linear));
            chatSeq.OnComplete(() =>
            {
                callback?.Invoke();
            });
        });
    }

    public void FlashChatStr(string _headStr , string infoStr , bool isSet = true)
    {
        if (isSet)
        {
            txt_Content.text = StrCutLine(_headStr, infoStr);
        }
        else
        {
            txt_Content.text = _headStr;
        }
    }

    /// <summary>
    /// Replays the show sequence at the current position with the current text.
    /// </summary>
    public void ReShowChat(TweenCallback callback)
    {
        transform.SetAsLastSibling();
        group.alpha = 0;
        mainTran.localScale = Vector3.one * 0.5f;
        chatSeq = DOTween.Sequence();
        chatSeq.Insert(0, mainTran.DOScale(1, 0.1f).SetEase(Ease.Linear));
        chatSeq.Insert(0, DOTween.To(() => group.alpha, value => group.alpha = value, 1, 0.25f).SetEase(Ease.Linear));
        chatSeq.Insert(chatStrDuringTime + 0.25f, DOTween.To(() => group.alpha, value => group.alpha = value, 0, 0.15f).SetEase(Ease.Linear));
        chatSeq.OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Uses the stored chatOffset and the current text width at once, with no deferral, then plays
    /// the same sequence as ShowChat.
    /// </summary>
    public void ReShowChat(Vector3 _showPos, TweenCallback callback)
    {
        if (chatOffset == ChatOffset.mid)
        {
            rect_Jiantou.SetLocalPositionX(0);
        }
        else if(chatOffset == ChatOffset.left)
        {
            rect_Jiantou.SetLocalPositionX(rect_Di.sizeDelta.x * 0.01f * 0.35f);
            _showPos -= new Vector3(rect_Di.sizeDelta.x * 0.01f * 0.35f, 0, 0);
        } else
        {
            rect_Jiantou.SetLocalPositionX(rect_Di.sizeDelta.x * -0.01f * 0.35f);
            _showPos += new Vector3(rect_Di.sizeDelta.x * 0.01f * 0.35f, 0, 0);
        }
        transform.SetAsLastSibling();
        transform.position = _showPos + chatPosOffset;
        group.alpha = 0;
        mainTran.localScale = Vector3.one * 0.5f;
        chatSeq = DOTween.Sequence();
        chatSeq.Insert(0, mainTran.DOScale(1, 0.1f).SetEase(Ease.Linear));
        chatSeq.Insert(0, DOTween.To(() => group.alpha, value => group.alpha = value, 1, 0.25f).SetEase(Ease.Linear));
        chatSeq.Insert(chatStrDuringTime + 0.25f, DOTween.To(() => group.alpha, value => group.alpha = value, 0, 0.15f).SetEase(Ease.Linear));
        chatSeq.OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Fades from the current alpha to 0 over 0.2s and then invokes the callback. It does not
    /// return the object to the pool.
    /// </summary>
    public void EndChat(TweenCallback callback = null)
    {
        if (chatSeq != null)
        {
            chatSeq.Kill();
        }
        chatSeq = DOTween.Sequence();
        chatSeq.Insert(0, DOTween.To(() => group.alpha, value => group.alpha = value, 0, 0.2f).SetEase(Ease.Linear));
        chatSeq.OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    /// <summary>
    /// Copies _headStr and adds a newline after each character whose index is a nonzero multiple of
    /// oneLineMaxStrCount, except the last. With 10, a 14-character string splits into 11 + 3.
    /// infoStr is appended after a space without wrapping.
    /// </summary>
    string StrCutLine(string _headStr, string infoStr)
    {
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < _headStr.Length; i++)
        {
            str.Append(_headStr[i]);
            // oneLineMaxStrCount must be nonzero, since i % 0 throws. An empty head string adds
            // nothing.
            if (i != 0 && i % oneLineMaxStrCount == 0 && i!= _headStr.Length-1)
            {
                str.Append("\n");
            }
        }
        if (!string.IsNullOrEmpty(infoStr))
        {
            str.Append(" " + infoStr);
        }
        return str.ToString();
    }

    public string GetChatStr()
    {
        return txt_Content.text.ToString();
    }
}
