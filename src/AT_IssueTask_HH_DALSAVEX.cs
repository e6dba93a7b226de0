/*
 * Runs a four-step dialogue chain over ATelements 0 to 3. Once the trigger is accepted, element 0
 * gets the first line and bubble colour 1. Clicking element n hands the next line, that colour and
 * the tips effect to element n+1, and clicking element 3 completes the task. Each element's own
 * chat text is saved in setStr before the chain starts and is given back on completion or timeout.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_HH_DALSAVEX : AT_IssueTask
{
    /// <summary>
    /// Default lines, one per step. ClickTriggerEle replaces them with text from CFGMananger before
    /// InitATItem reads them, and at least four entries are needed.
    /// </summary>
    string[] personStr = new string[] { "哦，刚刚在这里见到了一只绣花鞋，我把他放在了采和的篮子里。", "刚刚铁拐李说他脚冷，穿走了。", "啊？那是仙姑的鞋子啊？刚刚被哮天犬叼走，吕洞宾追去了。", "呐，仙姑的鞋子，为了追回鞋子，我还被狗咬了一口，你帮我还给她吧。" };

    /// <summary>
    /// Holds each element's original chatStr. Until InitATItem fills it, CompleteTask and
    /// TaskTimeOut would hand the elements empty strings.
    /// </summary>
    string[] setStr = new string[] { "" , "" , "" , "" };

    /// <summary>
    /// Needs at least four ATelements, and each one must be an AT_TaskItem_HH_DALSAVEX for the
    /// casts here and in ClickAchieveItem to work.
    /// </summary>
    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4);
            ATelements[i].ElementContent.SetBoxState(true);
        }

        setStr[0] = ATelements[0].chatStr;
        setStr[1] = ATelements[1].chatStr;
        setStr[2] = ATelements[2].chatStr;
        setStr[3] = ATelements[3].chatStr;
       
        ATelements[0].Init_Chat(true , personStr[0]);
        ATelements[0].isShowTipsEffect = true;
        MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        (ATelements[0] as AT_TaskItem_HH_DALSAVEX).ChangeClickChatColor(1);
        ATelements[0].ElementContent.AddL_ClickAction(() =>
        {
            ClickAchieveItem(0);
        });
    }


    /// <summary>
    /// Advances the chain one step per click without calling the base. Clicking element 0 gives
    /// element 1 personStr[1], colour 1 and a handler for step 1, and moves the tips effect from 0
    /// to 1. Steps 1 and 2 do the same for the element after them.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {

        if(clickItemIndex == 0)
        {
            ATelements[1].Init_Chat(true, personStr[1]);
            (ATelements[1] as AT_TaskItem_HH_DALSAVEX).ChangeClickChatColor(1);
            ATelements[1].ElementContent.AddL_ClickAction(() =>
            {
                ClickAchieveItem(1);
            });
            ATelements[0].isShowTipsEffect = false;
            ATelements[1].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        }
        if (clickItemIndex == 1)
        {
            ATelements[2].Init_Chat(true, personStr[2]);
            (ATelements[2] as AT_TaskItem_HH_DALSAVEX).ChangeClickChatColor(1);
            ATelements[2].ElementContent.AddL_ClickAction(() =>
            {
                ClickAchieveItem(2);
            });
            ATelements[1].isShowTipsEffect = false;
            ATelements[2].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        }

        if (clickItemIndex == 2)
        {
            ATelements[3].Init_Chat(true, personStr[3]);
            (ATelements[3] as AT_TaskItem_HH_DALSAVEX).ChangeClickChatColor(1);
            ATelements[3].ElementContent.AddL_ClickAction(() =>
            {
                ClickAchieveItem(3);
            });
            ATelements[2].isShowTipsEffect = false;
            ATelements[3].isShowTipsEffect = true;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
        }

        // Last step: the tips effect goes off, the task completes, and every element's bubble
        // colour is reset to 0.
        if (clickItemIndex == 3)
        {
          
            ATelements[3].isShowTipsEffect = false;
            MonoSingleton<LevelSceneMananger>.Instance.OpenFindEffect(achievementID);
            CompleteTask(Vector3.zero);
            for (int i = 0; i < ATelements.Count; i++)
            {
                (ATelements[i] as AT_TaskItem_HH_DALSAVEX).ChangeClickChatColor(0);
            }
        }
    }

    protected override void ClickTriggerEle()
    {
        // isChatAni blocks repeat clicks until the chat's close callback clears it.
        if (isChatAni) return;
        isChatAni = true;
        
        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
              
              
                // Must run before InitATItem, which reads personStr[0].
                personStr = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(305, 308).Item1;
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
                chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr,"", () => { isChatAni = false; }, true , ChatOffset.mid);

                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(this.triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);
    }
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        ATelements[0].Init_Chat(true, setStr[0]);
        ATelements[1].Init_Chat(true, setStr[1]);
        ATelements[2].Init_Chat(true, setStr[2]);
        ATelements[3].Init_Chat(true, setStr[3]);
    }
}
