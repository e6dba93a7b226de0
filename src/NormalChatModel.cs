/*
 * Shows a pooled speech bubble that can follow a target. ShowChat sets the text, then, in a
 * callback handed to HCUtils.TimeTween, picks the arrow side, bubble colour and target and plays a
 * scale-and-fade sequence. Update keeps the bubble on the target each frame. When the sequence
 * ends, or EndChat runs, the target is cleared and this instance is passed to the stored callback.
 */
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NormalChatModel : PoolCaCheElement
{
    [InspectorLabelChangeAttribute("对话持续时间", true)]
    public float chatStrDuringTime = 2;

    [InspectorLabelChangeAttribute("一行对话的最大字数", true)]
    public int oneLineMaxStrCount = 12;

    [InspectorLabelChangeAttribute("是否自动切割对话文本", true)]
    public bool isAutoCutText = true;

    public ChatOffset chatOffset;

    private RectTransform rect_Jiantou;
    private RectTransform rect_Di;

    public Image img_di;
    public Image img_jiantou;

    public Sprite[] sprite_Di;
    public Sprite[] sprite_Jiantou;

    private Text txt_Content;

    private Transform mainTran;
    private Sequence chatSeq;
    private CanvasGroup group;
    private TweenCallback<NormalChatModel> endChatCallBack;

    private Transform trans_Target;

    private Vector3 chatPosOffset = new Vector3(0.11f, -0.33f, 0);

    /// <summary>
    /// The side shift is kept for following, so Update reproduces the left or right offset that
    /// ShowChat applied to _showPos.
    /// </summary>
    private Vector3 moveOffset = Vector3.zero;

    private void Awake()
    {
        mainTran = transform.Find("main");
        group = mainTran.GetComponent<CanvasGroup>();
        txt_Content = mainTran.Find("img_di/txt_content").GetComponent<Text>();
        rect_Jiantou = mainTran.Find("img_jiantou").GetComponent<RectTransform>();
        rect_Di = mainTran.Find("img_di/txt_content").GetComponent<RectTransform>();
    }

    public void SetCutTextState(bool f)
    {
        isAutoCutText = f;
    }

    public void ShowChat(Vector3 _showPos, string _chatStr ,TweenCallback<NormalChatModel> _endChatCallBack , Transform target = null, int colorType = 0 , ChatOffset offset =  ChatOffset.mid)
    {
        if (chatSeq != null)
        {
            chatSeq.Kill();
        }
        chatOffset = offset;
        group.alpha = 0.01f;
        txt_Content.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        txt_Content.text = StrCutLine(_chatStr);
        this.gameObject.Show();
        HCUtils.TimeTween(0.035f, null, () =>
        {
            if (chatOffset == ChatOffset.mid)
            {
                rect_Jiantou.SetLocalPositionX(0);
                moveOffset = Vector3.zero;
            }
            else if(chatOffset == ChatOffset.left)
            {
                rect_Jiantou.SetLocalPositionX(rect_Di.sizeDelta.x * 0.01f * 0.35f);
                _showPos -= new Vector3(rect_Di.sizeDelta.x * 0.01f * 0.35f, 0, 0);
                // For left with a 200-wide text, the arrow x is 0.7, the bubble moves 0.7 left and
                // moveOffset becomes (-0.7, 0, 0) for following. Right uses the opposite signs.
                moveOffset = new Vector3(-rect_Di.sizeDelta.x * 0.01f * 0.35f, 0, 0);
            } else
            {
                rect_Jiantou.SetLocalPositionX(rect_Di.sizeDelta.x * -0.01f * 0.35f);
                _showPos += new Vector3(rect_Di.sizeDelta.x * 0.01f * 0.35f, 0, 0);
                moveOffset = new Vector3(rect_Di.sizeDelta.x * 0.01f * 0.35f, 0, 0);
            }
            // colorType 0 and 2 pick those indices and any other value picks 1, so both sprite
            // arrays need at least three entries.
            if(colorType == 0)
            {
                img_di.sprite = sprite_Di[0];
                img_jiantou.sprite = sprite_Jiantou[0];
            } else if(colorType == 2)
            {
                img_di.sprite = sprite_Di[2];
                img_jiantou.sprite = sprite_Jiantou[2];
            } else{
                img_di.sprite = sprite_Di[1];
                img_jiantou.sprite = sprite_Jiantou[1];
            }
            trans_Target = target;
            // Without a target there is nothing to follow, so the side shift is dropped.
            if(target == null)
            {
                moveOffset = Vector3.zero;
            }
            transform.SetAsLastSibling();
            endChatCallBack = _endChatCallBack;
            transform.position = _showPos + chatPosOffset;
            mainTran.localScale = Vector3.one * 0.5f;
            chatSeq = DOTween.Sequence();
            chatSeq.Insert(0, mainTran.DOScale(1, 0.1f).SetEase(Ease.Linear));
            chatSeq.Insert(0, DOTween.To(() => group.alpha, value => group.alpha = value, 1, 0.25f).SetEase(Ease.Linear));
            // The bubble holds for chatStrDuringTime after the 0.25s fade-in. With the default 2s,
            // it fades out from 2.25s to 2.4s.
            chatSeq.Insert(chatStrDuringTime+0.25f, DOTween.To(() => group.alpha, value => group.alpha = value, 0, 0.15f).SetEase(Ease.Linear));
            chatSeq.OnComplete(() =>
            {
                trans_Target = null;
                endChatCallBack?.Invoke(this);
            });
        });
    }

    private void Update()
    {
        // While following, the position set in ShowChat is replaced every frame by the target's
        // position plus both offsets.
        if (trans_Target != null)
        {
            transform.position = trans_Target.position + chatPosOffset + moveOffset;
        }
    }

    /// <summary>
    /// Only rewrites the text through StrCutLine. Position, target, timing and sequence stay as
    /// they are.
    /// </summary>
    public void ShowChat(Vector3 _showPos, string _chatStr)
    {
        txt_Content.text = StrCutLine(_chatStr);
    }

    /// <summary>
    /// Fades from the current alpha over 0.2s, then clears the target and calls back the same way
    /// as the full sequence.
    /// </summary>
    public void EndChat()
    {
        if (chatSeq != null)
        {
            chatSeq.Kill();
        }
        chatSeq = DOTween.Sequence();
        chatSeq.Insert(0, DOTween.To(() => group.alpha, value => group.alpha = value, 0, 0.2f).SetEase(Ease.Linear));
        chatSeq.OnComplete(() =>
        {
            trans_Target = null;
            endChatCallBack?.Invoke(this);
        });
    }

    /// <summary>
    /// When isAutoCutText is off, the string is returned unchanged. Otherwise a newline follows
    /// each nonzero index that is a multiple of oneLineMaxStrCount, except the last, so with 12 a
    /// 20-character string becomes 13 + 7.
    /// </summary>
    string StrCutLine(string _str)
    {
        if (isAutoCutText)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < _str.Length; i++)
            {
                str.Append(_str[i]);
                if (i != 0 && i % oneLineMaxStrCount == 0 && i != _str.Length - 1)
                {
                    str.Append("\n");
                }
            }
            return str.ToString();
        }
        return _str;
    }
}
