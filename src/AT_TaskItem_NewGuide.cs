/*
 * Adds a pooled chat bubble to a task item. ShowChat shows it for 2 seconds and returns it to the
 * pool when it finishes, and HideChat can return it early.
 */
using DG.Tweening;
using QFramework;
using Spine;
using UnityEngine;
using AnimationState = Spine.AnimationState;
using static LevelManager5;
using UnityEngine.UI;

public class AT_TaskItem_NewGuide : AT_TaskItem
{
    /// <summary>
    /// Holds only the latest bubble from ShowChat. The finish callback nulls it, so HideChat skips
    /// a bubble that has already been pooled.
    /// </summary>
    NormalChatModel normalChatModel;
    public void ShowChat(string str)
    {
        normalChatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        normalChatModel.chatStrDuringTime = 2f;
        normalChatModel.ShowChat(ChatPos.position, str, (model) =>
        {
            normalChatModel = null;
            model.InPool();
        }, null, 0, chatOffset);
    }

    public void HideChat()
    {
        if (normalChatModel == null)
        { return; }
        normalChatModel.InPool();
    }

}
