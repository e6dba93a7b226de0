using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first tent's task (the first guide's task): its item lies in the first tent panel, which
/// the tent opens. The item counts once, from the panel's button or from the item itself, and only
/// while the task runs.
/// </summary>
public class AT_IssueTask_TY_DH : AT_IssueTask
{
    [Space(20)]
    public ElementContent eleContent_zhangpang1;

    private readonly List<int> foundIndexes = new List<int>();

    /// <summary>
    /// True while the task has been taken and is not over.
    /// </summary>
    public bool isTiggerTask
    {
        get { return isTaskTrigger && !isTaskEnd; }
    }

    private void Start()
    {
        eleContent_zhangpang1.AddL_ClickAction(() =>
        {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).Click_OpenGamePanel(0);
        });
    }

    public override void InitTask()
    {
        base.InitTask();
        foundIndexes.Clear();
    }

    /// <summary>
    /// The guide takes the task for the player.
    /// </summary>
    public void TaskManualTrigger()
    {
        ClickTriggerEle();
    }

    /// <summary>
    /// The panel's button for item index.
    /// </summary>
    public void ClickAItem(int index)
    {
        ClickAchieveItem(index);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (!isTiggerTask || foundIndexes.Contains(clickItemIndex))
        {
            return;
        }
        foundIndexes.Add(clickItemIndex);
        base.ClickAchieveItem(clickItemIndex);
    }

    /// <summary>
    /// The request bubble fades; tapping the character shows it again.
    /// </summary>
    public void HideChat()
    {
        if (chatModel != null)
        {
            chatModel.EndChat();
        }
    }
}
