/*
 * Two-element meeting task. InitTask splits the absolute x and y gap between the two elements into
 * moveCount equal steps. Each tap counts toward the task and moves the tapped element one step,
 * with element 0 moving by +step and element 1 by -step. When the step count reaches moveCount -
 * 1, both elements fade and the task completes. After the task ends, tapping either element shows
 * a farewell chat bubble.
 */
using DG.Tweening;
using UnityEngine;

public class AT_Task_16Tigger_SY : AT_IssueTask
{
    private float offSetX;

    private float offSetY;

    [Range(5,15)]
    public int moveCount = 5;

    private Vector3 onceMovePos;
    private bool isMoveLeft;
    private bool isMoveRight;
    private int nowMoveCount;

    private bool[] isAni = new bool[] { false, false };
    public override void InitTask()
    {
        base.InitTask();
        // Example: elements at x 0 and 10 with moveCount 5 give an x step of 2.
        this.offSetX = Mathf.Abs(this.ATelements[0].transform.position.x - this.ATelements[1].transform.position.x);
        this.offSetY = Mathf.Abs(this.ATelements[0].transform.position.y - this.ATelements[1].transform.position.y);
        this.onceMovePos = new Vector3(offSetX/moveCount, offSetY / moveCount, 0);
    }


    protected override void ClickAchieveItem(int clickItemIndex)
    {
        this.AddTaskInfo();
        LevelSceneMananger.Instance.CollectBox.ClickATTask(this, this.GetTaskCountInfo(false));

        // Swapping the index and then testing it against 0 means tapping element 0 moves element
        // 0, and tapping element 1 moves element 1.
        int _clickIndex = clickItemIndex == 0 ? 1 : 0;

        Move(_clickIndex != 0);

        // With moveCount 5, the tap that raises nowMoveCount to 4 makes 4 + 1 == 5, which starts
        // the fades and completion.
        if (this.nowMoveCount +1 == this.moveCount)
        {
            this.ATelements[0].ItemFade();
            this.ATelements[1].ItemFade(() =>
            {
                CompleteTask(Vector3.zero);
            });
        }
    }


    public void Move(bool isLeft)
    {
        // The cap is moveCount - 1 steps in total across both elements, so the count never passes
        // the completion value.
        if (this.nowMoveCount >= this.moveCount -1)
        {
            return;
        }

        Vector3 _targetPos;
        if (isLeft)
        {
            // A tap during that side's 0.2 second tween is ignored and does not raise the step
            // count.
            if (isMoveLeft)
            {
                return;
            }
            isMoveLeft = true;
            _targetPos = this.ATelements[0].transform.position + onceMovePos;
            nowMoveCount++;
            this.ATelements[0].transform.DOLocalMove(_targetPos, 0.2f).OnComplete(() =>
            {
                isMoveLeft = false;

            });
        }
        else
        {
            if (isMoveRight)
            {
                return;
            }
            isMoveRight = true;
            _targetPos = this.ATelements[1].transform.position - onceMovePos;
            nowMoveCount++;
            this.ATelements[1].transform.DOLocalMove(_targetPos, 0.2f).OnComplete(() =>
            {
                isMoveRight = false;

            });
        }
    }

    protected override void TaskEnd()
    {
        base.TaskEnd();
        // isAni lets each element have only one bubble at a time; the flag clears in the chat's
        // finish callback.
        this.ATelements[0].ElementContent.AddL_ClickAction(() =>
        {
            if (isAni[0])
            {
                return;
            }
            isAni[0] = true;
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle("下次再来让我们团聚把", this.ATelements[0].ChatPos.position, false, () =>
             {
                 isAni[0] = false;
             });
        }); 
        this.ATelements[1].ElementContent.AddL_ClickAction(() =>
        {
            if (isAni[1])
            {
                return;
            }
            isAni[1] = true;
            LevelSceneMananger.Instance.ShowNormalChat_AutoRecycle("下次再来让我们团聚把", this.ATelements[1].ChatPos.position, false, () =>
            {
                isAni[1] = false;
            }); 
        });
    }

}
