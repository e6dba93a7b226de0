/*
 * A chat element that shows its line through the level's auto-recycling chat and plays the
 * Audio_NiuJiao_TT sound. Clicks are ignored while a chat is showing or when the chat text is
 * empty.
 */
using DG.Tweening;
using UnityEngine;

//牛角男主人公
public class ChatElement_LSHY_Niu_TT : AT_TaskItem
{
    protected override void OnClickChat()
    {
        if (isShowingChat)
        {
            return;
        }

        if (string.IsNullOrEmpty(chatStr))
        {
            return;
        }

        // The callbacks passed below clear this flag when the chat is recycled, which allows the
        // next click.
        isShowingChat = true;

        if (isChatFollowTarget)
        {
            // Passes ChatPos as a follow target only when isChatFollowTarget is set.
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => isShowingChat = false, ChatPos, strLimit, offset: chatOffset);
        }
        else
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => isShowingChat = false, strLimit: strLimit, offset: chatOffset);
        }

        LevelSceneMananger.Instance.PlayLevelAudio("Audio_NiuJiao_TT");
    }
}
