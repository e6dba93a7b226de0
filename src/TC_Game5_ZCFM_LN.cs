/*
 * Runs a weighing-and-ordering game panel in which the player selects an item, may set it on
 * either pan of a balance to compare weights, and places items into six ordered slots. A selected
 * item drops onto whichever pan or empty slot is clicked next. Clicking an occupied pan or slot
 * with nothing selected sends its item back. Filling the sixth slot calls IsGameOver, which checks
 * the order and either completes the task or offers a retry or failure, and watching an ad skips
 * to the solved layout.
 */
using DG.Tweening;
using HC.Frame.Mgr;
using UnityEngine;

public class TC_Game5_ZCFM_LN : BaseGamePanel
{
    public Transform tianpin;
    public Transform posLeft;
    public Transform posRight;
    private Transform leftStartPos;
    private Transform rightStartPos;
    private AT_TaskItem_ZCFM_LN leftObj;
    private AT_TaskItem_ZCFM_LN rightObj;
    /// <summary>
    /// Item waiting to be placed; null when nothing is selected.
    /// </summary>
    AT_TaskItem_ZCFM_LN selectObj;
    float leftweight;
    float rightweight;
    /// <summary>
    /// True while the beam rotates; Update then keeps the pans under the beam ends.
    /// </summary>
    bool isComparison;
    public AT_IssueTask_ZCFM_LN aT_IssueTask_ZCFM_LN;
    public bool tcState;
    /// <summary>
    /// Beam rotation targets: z 10 when the left pan is heavier, z -10 when the right one is.
    /// </summary>
    Vector3 left = new Vector3(0, 0, 10);
    Vector3 right = new Vector3(0, 0, -10);
    public Transform chengLeft;
    public Transform chengRight;
    public Transform dotLeft;
    public Transform dotRight;
    /// <summary>
    /// Per slot: the index of the item placed there (0 when empty), its return parent and the item
    /// itself; count is how many slots are filled.
    /// </summary>
    int[] sort = new int[6];
    Transform[] startPos = new Transform[6];
    AT_TaskItem_ZCFM_LN[] btnObj = new AT_TaskItem_ZCFM_LN[6];
    int count = 0;
    public AT_TaskItem_ZCFM_LN[] btnPos;
  
    public Transform[] againPropStartPaent;
    public AT_TaskItem_ZCFM_LN[] againProp;

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);

        tcState = true;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        tcState = false;
    }

    public void Z_SelectObj(AT_TaskItem_ZCFM_LN thisTrans)
    {
        // A click while something is selected only deselects, whichever item was passed, so
        // picking a new item takes another click.
        if (selectObj != null)
        {
            ChangeScale(selectObj, 1, 0.5f);
            selectObj.BtnState(true);

            selectObj = null;
        }
        else
        {
            selectObj = thisTrans;
            ChangeScale(selectObj, 1.2f, 0.5f);
        }
    }

    private void ChangeScale(AT_TaskItem_ZCFM_LN trans, float value, float time = 0)
    {
        trans.transform.DOKill();
        trans.transform.DOScale(Vector3.one * value, time);

        // Any scale other than 1 counts as selected, keeping the 1.2 highlight and the select
        // state in step.
        if (value != 1)
        {
            trans.ThisSelectState(true);
        }
        else
        {
            trans.ThisSelectState(false);
        }
       
    }

    public void ClickTianPin(int pos)
    {
        //放 选中物体
        if (selectObj != null)
        {
            // Snaps back to normal size at once, before the item is moved.
            ChangeScale(selectObj, 1, 0);
            //左
            if (pos == 0 && posLeft.childCount == 0)
            {
                selectObj.transform.SetParent(posLeft);
                // The item's own parent field, not its new transform parent, is kept as the place
                // to return it to.
                leftStartPos = selectObj.parent;
                leftObj = selectObj;
                leftweight = selectObj.weight;
            }

            else if (pos == 1 && posRight.childCount == 0)
            {
                selectObj.transform.SetParent(posRight);
                rightStartPos = selectObj.parent;
                rightObj = selectObj;
                rightweight = selectObj.weight;
            }
            else
            {
                // An occupied pan drops the selection without moving anything and returns before
                // the beam is rebalanced.
                selectObj = null;
                return;
            }
            // A placed item can't be selected until it is sent back.
            selectObj.BtnState(false);
            selectObj.transform.localPosition = Vector3.zero;
            selectObj = null;
        }


        //没有选中物体取消原先放在天平上的物体
        else if (pos == 0 && leftObj != null)
        {
            // Sends the item back to its kept parent and zeroes that pan's weight so the beam
            // rebalances.
            leftObj.transform.SetParent(leftStartPos);
            leftObj.transform.localPosition = Vector3.zero;
            leftObj.BtnState(true);
            leftweight = 0;
            leftObj = null;

        }
        else if (pos == 1 && rightObj != null)
        {
            rightObj.transform.SetParent(rightStartPos);
            rightObj.transform.localPosition = Vector3.zero;
            rightObj.BtnState(true);
            rightweight = 0;
            rightObj = null;

        }


        // Runs after a placement or a removal, and also when an empty pan is clicked with nothing
        // selected.
        Comparison();
    }


    void Comparison()
    {
        isComparison = true;
        // Killing the running rotation also drops its callback, so isComparison stays true until
        // the new rotation ends; e.g. left 3 and right 0 turn the beam to z 10.
        tianpin.DOKill();
        if (leftweight > rightweight)
        {
            tianpin.DOLocalRotate(left, 0.5f).OnComplete(() =>
            {
                isComparison = false;
            });
        }
        else if (leftweight < rightweight)
        {
            tianpin.DOLocalRotate(right, 0.5f).OnComplete(() =>
            {
                isComparison = false;
            });
        }
        else
        {
            tianpin.DOLocalRotate(Vector3.zero, 0.5f).OnComplete(() =>
            {
                isComparison = false;
            });
        }
    }

    private void Update()
    {
        if(isComparison)
        {
            // Moves the pans to the beam's end points each frame, only during a rotation.
            chengLeft.position = dotLeft.position;
            chengRight.position = dotRight.position;
        }
    }






    public void Z_ClickBtn(int index)
    {
        if (selectObj != null)
        {
            ChangeScale(selectObj, 1, 0f);
            // Only an empty slot takes the item; otherwise the selection is dropped and nothing
            // moves.
            if (btnObj[index] == null)
            {
                selectObj.transform.SetParent(btnPos[index].transform);
                startPos[index] = selectObj.parent;
                btnObj[index] = selectObj;
                sort[index] = selectObj.index;
                count++;
                // The check runs at six before this item's button is disabled and it is centred
                // below.
                if(count >= 6)
                {
                    IsGameOver();
                }
            }
            else
            {
                selectObj = null;
                return;
            }
            selectObj.BtnState(false);
            selectObj.transform.localPosition = Vector3.zero;
            selectObj = null;
        }
        else
        {
            // With nothing selected, an empty slot does nothing and a filled one sends its item
            // back and frees the slot.
            if (btnObj[index] == null)
            {
                return;
            }
            else
            {
                count--;
                btnObj[index].transform.SetParent(startPos[index]);
                btnObj[index].transform.localPosition = Vector3.zero;
                btnObj[index].BtnState(true);
                btnObj[index] = null;
                sort[index] = 0;
            }


        }
    }
    public void IsGameOver()
    {
        // Locks every slot and the task element's box before judging, so nothing changes while a
        // result window is up.
        for (int i = 0; i < btnPos.Length; i++)
        {
            btnPos[i].BtnState(false);
        }

        aT_IssueTask_ZCFM_LN.ATelements[0].ElementContent.SetBoxState(false);

        for (var i = 0; i < sort.Length; i++)
        {
            // Each slot must hold the item whose index is one more than the slot number, e.g. sort
            // {1, 2, 3, 4, 5, 6}; any other value, 0 included, fails.
            if (sort[i] - 1 != i)
            {
                // A failure first shows the fail window, whose callback opens a window offering
                // GameAgain or CloseGame.
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                 {
                     MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 2515, aT_IssueTask_ZCFM_LN.achievementID);
                 }, 2514, aT_IssueTask_ZCFM_LN.achievementID);
                return;
            }
        }
        // The task completes only after the success window's callback closes this panel.
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_ZCFM_LN.CompleteTask(Vector3.zero);

        }, -1);

    }

    void CloseGame()
    {
        CloseWindow();
        aT_IssueTask_ZCFM_LN.TaskManualFail();
    }

    void GameAgain()
    {
        // Resets every slot and returns each againProp item to its matching start parent, so
        // againProp and againPropStartPaent need at least btnPos.Length entries.
        for (int i = 0; i < btnPos.Length; i++)
        {
            btnObj[i] = null;
            btnPos[i].BtnState(true);

            againProp[i].transform.SetParent(againPropStartPaent[i]);
            againProp[i].BtnState(true);
            againProp[i].transform.localPosition = Vector3.zero;
            sort[i] = 0;
        }
        count = 0;
        selectObj = null;
        aT_IssueTask_ZCFM_LN.ATelements[0].ElementContent.SetBoxState(true);
    }

    #region ==广告区域
    void SeeAd()
    {
        // The ad ID comes from this task's achievementID and the current levelID through
        // HCUtils.ConvertToAbsoluteID.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, (int)AdType.UnlockTask,
           HCUtils.ConvertToAbsoluteID(aT_IssueTask_ZCFM_LN.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }
    void SeeAdCallBack(bool f)
    {
        // Only a finished ad skips the game; a failed one just logs.
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }
    #endregion

    public void OnClickSkipButton()
    {
        SeeAd();
    }
    void SkipGame()
    {
        for (int i = 0; i < btnPos.Length; i++)
        {
            // Each againProp item goes into the slot with its own number, except 2 and 4, which
            // are placed crosswise below: item 2 into slot 4 and item 4 into slot 2.
            switch (i)
            {
                case 2:
                    break;

                case 4:
                    break;

                default:
                    againProp[i].transform.SetParent(btnPos[i].transform);
                    againProp[i].BtnState(false);
                    againProp[i].transform.localPosition = Vector3.zero;
                    break;
            } 
        }
        againProp[2].transform.SetParent(btnPos[4].transform);
        againProp[2].BtnState(false);
        againProp[2].transform.localPosition = Vector3.zero;

        againProp[4].transform.SetParent(btnPos[2].transform);
        againProp[4].BtnState(false);
        againProp[4].transform.localPosition = Vector3.zero;

        // This layout is shown as solved without going through IsGameOver.
        for (int i = 0; i < btnPos.Length; i++)
        {
            btnPos[i].BtnState(false);
        }

        aT_IssueTask_ZCFM_LN.ATelements[0].ElementContent.SetBoxState(false);

        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask_ZCFM_LN.CompleteTask(Vector3.zero);

        }, -1);
    }
}
