/*
 * Replaces the trigger's hint until the third guide flag is set. In that stage it shows one pooled
 * chat bubble, and the manager's isClickFTPP flag blocks any repeat. After the flag is set, the
 * base hint is used. HideChat returns the bubble to the pool early.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task_0_FTPP_DH : AT_IssueTask
{
    NormalChatModel normalChatModel;

    public override void LimitTriggerShowStr()
    {
        if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird)
        {
            if((MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).isClickFTPP)
            {
                return;
            }
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).isClickFTPP = true;
            normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            // The pooled model is set to 10 s here and reset to 3 s in the close callback, so the
            // next user of the model gets the shorter duration.
            normalChatModel.chatStrDuringTime = 10;
            normalChatModel.ShowChat(triggerEle.ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(30074).Item1, delegate (NormalChatModel model)
            {
                normalChatModel.chatStrDuringTime = 3;
                model.InPool();
            }, null, 2, triggerEle.chatOffset);
        }
        else
        {
            base.LimitTriggerShowStr();
        }
    }

    #region
    public void HideChat()
    {
        // The null-conditional call does nothing if no bubble is showing, and clearing the field
        // makes repeated calls do nothing too.
        normalChatModel?.InPool();
        normalChatModel = null;
    }
    #endregion
}
