/*
 * A clickable element that shows a speech bubble. Start can swap chatStr for a localized string;
 * Init_Chat binds the click to OnClickChat and disables the click box when there is no text;
 * OnClickChat asks LevelSceneMananger for an auto-recycled chat and blocks new ones until its end
 * callback clears isShowingChat.
 */
using UnityEngine;
using DG.Tweening;

public class ChatElement : IElmement
{
    public string chatStr = "" ;//对话内容
    [InspectorAddTileAndStyleAttribute("是否自动初始化对话", "")]
    public bool isAutoInitChat = true;
    [InspectorAddTileAndStyleAttribute("人物对话一行限制字数", "")]
    public int strLimit = 8;
    [InspectorAddTileAndStyleAttribute("对话是否跟随目标移动", "")]
    public bool isChatFollowTarget;

    [FenvaDexReadOnlyAttribute]
    public int elementID=-1;


    protected bool isShowingChat;//是否正在展示对话

    [InspectorAddTileAndStyleAttribute("对话偏移类型", "")]
    public ChatOffset chatOffset;

    [SerializeField]
    [InspectorAddTileAndStyleAttribute("子物体Sort层级", "")]
    private int sortingOrder;
    public int SortingOrder
    {
        get { return sortingOrder; }
        set { sortingOrder = value; }
    }

    public int ElementID
    {
        set { elementID = value; }
        get { return elementID; }
    }

    private int colorType = 0;
    public virtual void Start()
    {
        // Localization runs only for elements given an ID other than the default -1 and when the
        // level enables localized chat; the current chatStr and ID are passed to the lookup.
        if(ElementID != -1 && LevelSceneMananger.Instance.GetIsUseChatLocalizationData())
        {
            chatStr = CFGMananger.Instance.GetLanguageDefine().GetNowLevelConfig(LevelSceneMananger.Instance.levelID).GetChatStr(chatStr, ElementID);
        }
       
    }

    /// <summary>
    /// Resets colorType to 0 and enables the click box, unlike the colorType overload, which only
    /// ever disables the box when the text is empty.
    /// </summary>
    public virtual void Init_Chat(bool setChatstr = false,string _chatStr="")
    {
        if (setChatstr)
        {
            chatStr = _chatStr;
        }
        if (ElementContent != null)
        {
            colorType = 0;
            this.ElementContent.SetL_ClickAction(OnClickChat);
            this.ElementContent.SetClickState(true);       
            this.ElementContent.SetBoxState(true);
            if(chatStr == string.Empty)
            {
                ElementContent.SetBoxState(false);
            }
         }
    }

    public virtual void Init_Chat(int _colorType,bool setChatstr=false, string _chatStr = "")
    {
        colorType = _colorType;
        if (setChatstr)
        {
            chatStr = _chatStr;
        }
        if (ElementContent != null)
        {
            this.ElementContent.SetL_ClickAction(OnClickChat);
            this.ElementContent.SetClickState(true);
            if(chatStr == string.Empty)
            {
                ElementContent.SetBoxState(false);
            }
        }
    }

    protected virtual void OnClickChat()
    {
        // isShowingChat keeps repeated clicks from stacking bubbles; only the end callback clears
        // it.
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;
        isShowingChat = true;

        // With isChatFollowTarget, ChatPos is passed as the target; otherwise null is passed.
        if (isChatFollowTarget)
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position,isTopElement,()=>
            {
                isShowingChat = false;
            },ChatPos, strLimit, colorType,chatOffset);
        }
        else
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () =>
            {
                isShowingChat = false;
            }, null, strLimit, colorType, chatOffset);
        }
    }


    public virtual void ClickChat()
    {
        OnClickChat();
    }
}
