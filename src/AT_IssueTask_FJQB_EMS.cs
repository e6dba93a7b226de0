/*
 * Guards a clue task behind a sliding lattice. Start raises the lattice and hides the clue
 * element. InitTask lowers the lattice and shows the element, whose click opens game panel 1 while
 * the task is active and CompleteTask has not been called. Once TaskGot stores the item in the
 * collect box, the lattice switch becomes a toggle that raises and lowers the lattice.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 翻阅秋簿的任务
/// </summary>
public class AT_IssueTask_FJQB_EMS : AT_TaskBase
{
    public ElementContent elementContent;
    public Transform lattice;
    public ElementContent latticeSwitch;

    private bool isOpen;
    private bool isComplete = true;
    private bool isTaskOver;

    private void Start()
    {
        elementContent.SetL_ClickAction(() =>
        {
            if (isComplete || isTaskOver) return;
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
        
        OpenDarkLattice();
    }

    public override void InitTask()
    {
        base.InitTask();
        isComplete = false;
        HCUtils.Show(elementContent.gameObject);
        HCUtils.Hide(lattice.parent);
        MoveLattice(false);
    }

    public void OpenDarkLattice()
    {
        HCUtils.Hide(elementContent.gameObject);
        HCUtils.Show(lattice.parent);
        MoveLattice(true);
    }

    private void MoveLattice(bool isUP)
    {
        isOpen = isUP;
        if (isUP)
        {
            lattice.DOLocalMoveY(0.6f, 0.3f);
            // The box state is cleared only when raising before collection and set only when
            // lowering after it.
            if(!isComplete) latticeSwitch.SetBoxState(false);
        }
        else
        {
            lattice.DOLocalMoveY(0, 0.3f);
            if(isComplete) latticeSwitch.SetBoxState(true);
        }

    }

    //收集线索，关闭玩法
    public void CompleteTask()
    {
        isTaskOver = true;
    }

    public override void TaskGot()
    {
        Debug.Log("任务物品收集");
        // On a false result nothing below runs, so the task stays uncollected.
        if(!MonoSingleton<LevelSceneMananger>.Instance.CollectBox.GotAchieveItem(this))
        {
            Debug.Log("收集失败！");
            return;
        }

        Debug.Log("收集成功！");
        finishElement.Hide();
        finishElement.KillTween();
        isTaskGet = true;
        isComplete = true;
        
        latticeSwitch.SetBoxState(true);
        latticeSwitch.SetL_ClickAction( () =>
        {
            MoveLattice(!isOpen);
        });
    }

}
