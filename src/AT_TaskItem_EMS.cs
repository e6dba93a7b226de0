/*
 * Task item whose chat bubble uses a color type that can be set from outside. The chat is skipped
 * when the text is empty or a bubble is already showing, and the lock clears when the
 * auto-recycled bubble ends.
 */
using DG.Tweening;

public class AT_TaskItem_EMS : AT_TaskItem
{
    private int _colorType = 0;

    protected override void OnClickChat()
    {
        if (isShowingChat) return;
        if (string.IsNullOrEmpty(chatStr)) return;

        isShowingChat = true;

        // The two branches differ only in whether ChatPos is passed as the follow target.
        if (isChatFollowTarget)
        {
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => isShowingChat = false, ChatPos, strLimit, _colorType, ChatOffset.mid);
        }
        else
        {
            //显示绑定聊天框
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle(chatStr, ChatPos.position, isTopElement, () => isShowingChat = false, null, strLimit, _colorType, ChatOffset.mid);
        }
    }

    public override void ClickChat()
    {
        base.ClickChat();
    }

    public void SetColorType(int val)
    {
        _colorType = val;
    }
}
