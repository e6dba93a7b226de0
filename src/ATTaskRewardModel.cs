/*
 * Shows a pooled reward bubble for a task. OpenRewardPanel positions the bubble, moves the given
 * collect element under it and animates both in. Clicking that element, or calling EndModel, runs
 * the stored callback and then CollectItem, which hides the element, fades the bubble and returns
 * it to the pool. isOpen blocks reopening until InPool clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ATTaskRewardModel : PoolCaCheElement
{
    public ChatOffset chatOffset;

    private RectTransform rect_Jiantou;
    private Text txt_des;
    private Text txt_Name;
    private Transform trans_RewardParent;
    private CanvasGroup group;

    private AT_CollectElement taskItem;

    private TweenCallback callBack;

    Vector3 chatPosOffset = new Vector3(0.81f,-0.13f,0);

    bool isOpen;

    Sequence seq;

    /// <summary>
    /// Child references are cached by fixed hierarchy paths, so the prefab must keep these names.
    /// </summary>
    private void Awake()
    {
        txt_des = transform.Find("main/img_di/txt_content").GetComponent<Text>();
        txt_Name = transform.Find("main/img_di/Contain/txt_name").GetComponent<Text>();
        trans_RewardParent = transform.Find("main/img_di/Contain/di/ATParent");
        rect_Jiantou = transform.Find("main/img_di/img_jiantou").GetComponent<RectTransform>();
        group = transform.Find("main").GetComponent<CanvasGroup>();
    }

    public void OpenRewardPanel(AT_TaskBase info, Vector3 showPos, AT_CollectElement _element, TweenCallback _callBack ,ChatOffset offset = ChatOffset.left)
    {
        if (isOpen)
        {
            return;
        }
        if (seq != null)
        {
            seq.Kill();
        }
        chatOffset = offset;
        callBack = _callBack;
        // The arrow and bubble shift by side. Left moves the arrow to +68.4 and the bubble 1.368
        // left, mid centres the arrow and shifts 0.684 left, and right moves the arrow to -68.4
        // with no shift. For left with showPos at the origin, the final position after adding
        // chatPosOffset is (-0.558, -0.13, 0).
        if(chatOffset == ChatOffset.left)
        {
            rect_Jiantou.SetLocalPositionX(68.4f);
            showPos -= new Vector3(1.368f,0,0);
        }
        else if(chatOffset == ChatOffset.mid)
        {
            rect_Jiantou.SetLocalPositionX(0);
            showPos -= new Vector3(0.684f, 0, 0);
        }
        else
        {
            rect_Jiantou.SetLocalPositionX(-68.4f);
        }
        txt_des.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        txt_Name.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        // info must be an AT_IssueTask, since the as-cast result is dereferenced directly.
        txt_des.text =(info as AT_IssueTask).rewardTankWord;
        txt_Name.text = info.taskName;
        seq = DOTween.Sequence();
        isOpen = true;
        transform.SetAsLastSibling();
        taskItem =_element;
        taskItem.transform.SetParent(trans_RewardParent);
        taskItem.Show();
        taskItem.transform.localScale = Vector3.zero;
        taskItem.transform.localPosition = Vector3.zero;
        taskItem.transform.SetLocalPositionZ(-1);
        taskItem.ElementContent.AddL_ClickAction(() =>
        {
            callBack?.Invoke();
            CollectItem();
        });
        transform.position = showPos + chatPosOffset;
        group.alpha = 0;
        seq.Insert(0, group.DOFade(1, 0.5f));
        // The element grows to scale 100 from 0.5s to 0.75s, after the bubble has faded in.
        seq.Insert(0.5f, taskItem.transform.DOScale(100, 0.25f).SetEase(Ease.OutBack));
    }

    public override void InPool(float delayTime = 0)
    {
        // Clearing isOpen here is what lets OpenRewardPanel run again for this pooled instance.
        base.InPool(delayTime);
        isOpen = false;
    }

    void CollectItem()
    {
        if (seq != null)
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();
        taskItem.gameObject.Hide();
        seq.Insert(0, group.DOFade(0, 0.2f));
        seq.OnComplete(() =>{
            InPool();
        });
    }

    public void EndModel()
    {
        callBack?.Invoke();
        CollectItem();
    }
}
