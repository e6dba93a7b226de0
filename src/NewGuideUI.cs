using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The new-player guide's screen: for each step it points the finger at the step's node and shows
/// the text. The step is done when the node's button is clicked, or, for a touch step, a scene node
/// (the scene takes no taps while a step shows) or a node not in the scene, when the guide screen
/// itself is clicked.
/// </summary>
public class NewGuideUI : MonoBehaviour, IPointerClickHandler
{
    [InspectorAddTileAndStyleAttribute("引导遮罩", "")]
    public GameObject main;
    [InspectorAddTileAndStyleAttribute("手指", "")]
    public Transform finger;
    [InspectorAddTileAndStyleAttribute("圆圈", "")]
    public GameObject yuan;
    [InspectorAddTileAndStyleAttribute("文本框", "")]
    public GameObject contentBox;
    [InspectorAddTileAndStyleAttribute("文本", "")]
    public Text txt_Content;
    [InspectorAddTileAndStyleAttribute("头像", "")]
    public Image img_Icon;
    [InspectorAddTileAndStyleAttribute("头像资源", "")]
    public Sprite[] icons;
    [InspectorAddTileAndStyleAttribute("放大手势", "")]
    public GameObject scaleFinger;
    [InspectorAddTileAndStyleAttribute("缩小手势", "")]
    public GameObject narrowFinger;
    [InspectorAddTileAndStyleAttribute("黑屏", "")]
    public GameObject blackScreen;
    [InspectorAddTileAndStyleAttribute("手机消息", "")]
    public GameObject phoneMessage;

    /// <summary>
    /// World distance of the finger from its node, by NewGuideFingerPos.
    /// </summary>
    private const float FingerOffset = 0.5f;

    private Action clickedAction;
    private NewGuideNavData nowData;
    private bool isWaitClick;
    private Button targetButton;
    private ElementContent targetElement;

    /// <summary>
    /// Hides the guide and forgets the step.
    /// </summary>
    public void Reset()
    {
        UnHookTarget();
        isWaitClick = false;
        nowData = null;
        HideStep();
    }

    /// <summary>
    /// What runs when a step is done (the manager moves to the next step).
    /// </summary>
    public void SetL_clickedAction(Action action)
    {
        clickedAction = action;
    }

    /// <summary>
    /// Shows step dataIndex of guide navId.
    /// </summary>
    public void LoadNavNode(NewGuideNavData data, int navId, int dataIndex)
    {
        UnHookTarget();
        HideStep();
        nowData = data;
        Debug.Log("新手引导:" + navId + "-" + dataIndex + " " + data.nodeName);

        HCUtils.Show(main);
        txt_Content.font = MonoSingleton<CFGMananger>.Instance.GetCurrentLanguageFont();
        txt_Content.text = data.contentStr;
        if (!string.IsNullOrEmpty(data.contentStr))
        {
            HCUtils.Show(contentBox);
        }
        if (icons != null && data.iconIdx >= 0 && data.iconIdx < icons.Length)
        {
            img_Icon.sprite = icons[data.iconIdx];
        }
        if (data.isShowBlackScreen)
        {
            HCUtils.Show(blackScreen);
            MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isShowBlackScreen = true;
        }
        if (data.isNeedShowPhoneMessage)
        {
            HCUtils.Show(phoneMessage);
            NewGuidePhoneMessage message = phoneMessage.GetComponent<NewGuidePhoneMessage>();
            if (message != null)
            {
                message.StartPlayAnim();
            }
        }
        if (data.isNeedShowScaleFinger) HCUtils.Show(scaleFinger);
        if (data.isNeedShowNarrowFinger) HCUtils.Show(narrowFinger);

        NewGuideNavNode node = NewGuideNavNode.GetNavNode(data.nodeName);
        if (node != null)
        {
            PointAt(node.transform.position + GetFingerOffset(data.fingerPos));
            if (!data.isTouch)
            {
                HookTarget(node);
            }
        }
        isWaitClick = true;
    }

    /// <summary>
    /// Hides the guide for good.
    /// </summary>
    public void EndGuideUI()
    {
        Reset();
    }

    /// <summary>
    /// A click on the guide screen does the step unless the step waits for its node's button.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isWaitClick && targetButton == null)
        {
            StepDone();
        }
    }

    private void OnTargetClick()
    {
        if (isWaitClick)
        {
            StepDone();
        }
    }

    /// <summary>
    /// A step that does not lead on (isShowNextGuide off) ends the guide.
    /// </summary>
    private void StepDone()
    {
        isWaitClick = false;
        UnHookTarget();
        HideStep();
        if (nowData != null && !nowData.isShowNextGuide && NewGuideMgr.instance != null)
        {
            NewGuideMgr.instance.EndGuide();
            return;
        }
        clickedAction?.Invoke();
    }

    private void PointAt(Vector3 pos)
    {
        HCUtils.Show(finger);
        finger.position = pos;
        if (nowData != null && !nowData.isHideYuan)
        {
            HCUtils.Show(yuan);
            yuan.transform.position = pos - GetFingerOffset(nowData.fingerPos);
        }
    }

    private Vector3 GetFingerOffset(NewGuideFingerPos pos)
    {
        switch (pos)
        {
            case NewGuideFingerPos.Left: return Vector3.left * FingerOffset;
            case NewGuideFingerPos.Right: return Vector3.right * FingerOffset;
            case NewGuideFingerPos.Buttom: return Vector3.down * FingerOffset;
            default: return Vector3.up * FingerOffset;
        }
    }

    /// <summary>
    /// The node's button (or the first button below it, as on a city's lock) or scene element does the step when it is
    /// clicked.
    /// </summary>
    private void HookTarget(NewGuideNavNode node)
    {
        targetButton = node.GetComponentInChildren<Button>();
        if (targetButton != null)
        {
            targetButton.onClick.AddListener(OnTargetClick);
            return;
        }
        targetElement = node.GetComponentInChildren<ElementContent>();
        if (targetElement != null)
        {
            targetElement.AddL_ClickAction(OnTargetClick);
        }
    }

    private void UnHookTarget()
    {
        if (targetButton != null)
        {
            targetButton.onClick.RemoveListener(OnTargetClick);
            targetButton = null;
        }
        if (targetElement != null)
        {
            targetElement.RmL_ClickAtion(OnTargetClick);
            targetElement = null;
        }
    }

    private void HideStep()
    {
        HCUtils.Hide(main);
        HCUtils.Hide(finger);
        HCUtils.Hide(yuan);
        HCUtils.Hide(contentBox);
        HCUtils.Hide(blackScreen);
        HCUtils.Hide(phoneMessage);
        HCUtils.Hide(scaleFinger);
        HCUtils.Hide(narrowFinger);
    }
}
