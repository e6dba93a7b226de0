/*
 * Runs an ordering puzzle in which five elements must be placed into five slots in a set order.
 * Starting the task records each element's position, shows its label chat from config texts 2208
 * to 2212, and binds the locator and option buttons. Clicking the locator pops up the options.
 * Choosing an option moves that element into the current slot and advances the locator. When every
 * slot is filled, the chosen order is checked against right_poss: a match leads to success and
 * completion, and a mismatch opens a fail window with a retry that calls InitGame.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AT_Issue_RZZS_MELSATOR : AT_IssueTask
{
    /// <summary>
    /// Slot positions, filled in order by ChoosePosition.
    /// </summary>
    public Vector3[] poss = new Vector3[5] { new Vector3(-0.1f, 7.57f), new Vector3(0.85f, 7.57f), new Vector3(1.9f, 7.57f), new Vector3(2.9f, 7.58f), new Vector3(3.8f, 7.64f) };
    /// <summary>
    /// Locator positions, one per slot, used by UpdateTagPosition.
    /// </summary>
    public Vector3[] tag_poss = new Vector3[5] { new Vector3(-0.1f, 7.02f), new Vector3(0.85f, 7), new Vector3(1.9f, 7), new Vector3(2.9f, 7), new Vector3(3.8f, 7.05f) };
    /// <summary>
    /// Expected element index for each slot: slot 0 needs element 4, slot 1 needs element 2, and so
    /// on.
    /// </summary>
    public int[] right_poss = new[] { 4, 2, 0, 1, 3 };

    /// <summary>
    /// 定位点
    /// </summary>
    public ElementContent locationP;

    public Transform text_obj, option_obj;

    public List<Sprite> tag_sps;

    /// <summary>
    /// Start positions saved by InitATItem so InitGame can put the elements back.
    /// </summary>
    List<Vector3> original_poss;

    string[] chats = new[] { "7.2米", "7.9米", "6.7米", "8.2米", "9米" };

    /// <summary>
    /// Element indices in the order they were placed.
    /// </summary>
    List<int> queues = new List<int>();

    /// <summary>
    /// Index of the next slot to fill; it runs from 0 up to 5.
    /// </summary>
    int tag_idx;
    protected override void InitATItem()
    {
        base.InitATItem();

        chats = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(2208, 2212).Item1;

        original_poss = new List<Vector3>();

        for (int i = 0; i < ATelements.Count; i++)
        {
            var pos = ATelements[i].transform.localPosition;
            original_poss.Add(pos);
            ShowItemChat(i);
        }

        locationP.SetL_ClickAction(delegate
        {
            ClickTag();
        });

        for (int i = 0; i < option_obj.childCount; i++)
        {
            int choose_idx = i;
            // Option child i selects ATelements[i], so the option and element counts must match.
            option_obj.GetChild(i).GetComponent<ElementContent>().SetL_ClickAction(delegate
            {
                ChoosePosition(choose_idx);
            });
        }
    }

    void ClickTag()
    {
        // Scales both popups to zero first, so each opening grows from nothing.
        option_obj.localScale = new Vector3(0, 0, 0);
        text_obj.localScale = new Vector3(0, 0, 0);

        text_obj.position = option_obj.position;

        option_obj.DOScale(new Vector3(3, 3, 3), 0.5f);
        text_obj.DOScale(new Vector3(1, 1, 1), 0.5f);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        // Item clicks only repeat the label chat; they do not count toward the task.
        ShowItemChat(clickItemIndex);
    }

    void ChoosePosition(int idx)
    {
        HCUtils.Hide(option_obj.GetChild(idx));
        HCUtils.Hide(text_obj.GetChild(idx));
        option_obj.localScale = new Vector3(0, 0, 0);
        text_obj.localScale = new Vector3(0, 0, 0);

        // Placement waits for the shrink tween to finish.
        ATelements[idx].transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.2f).OnComplete(delegate
        {
            ATelements[idx].transform.localPosition = poss[tag_idx];
            ATelements[idx].transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);

            queues.Add(idx);

            tag_idx++;

            // With five slots, the check runs after the fifth choice; the first mismatch opens the
            // fail window and returns.
            if (tag_idx == tag_poss.Length)
            {
                for (int i = 0; i < queues.Count; i++)
                {
                    if (queues[i] != right_poss[i])
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate
                        {
                            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(delegate
                            {
                                InitGame();
                            }, delegate
                            {
                                TaskManualFail();
                            }, 2213);
                        }, 2214, -1);
                        return;
                    }
                }

                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(delegate
                {
                    CompleteTask(Vector3.zero);
                });
                HCUtils.Hide(locationP.transform);
            }
            else
            {
                UpdateTagPosition();
            }

        });
    }

    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
    }

    public override void CloseTask()
    {
        base.CloseTask();
    }

    void InitGame()
    {
        HCUtils.Show(locationP.transform);

        for (int i = 0; i < option_obj.childCount; i++)
        {
            HCUtils.Show(option_obj.GetChild(i));
            HCUtils.Show(text_obj.GetChild(i));
        }

        for (int i = 0; i < ATelements.Count; i++)
        {
            // Uses original_poss, so InitATItem must have run before this.
            ATelements[i].transform.localPosition = original_poss[i];
        }

        queues.Clear();
        tag_idx = 0;
        UpdateTagPosition();
    }

    void UpdateTagPosition()
    {
        locationP.transform.localPosition = tag_poss[tag_idx];
        // tag_sps needs one entry per slot.
        locationP.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = tag_sps[tag_idx];
    }

    void ShowItemChat(int idx)
    {
        var item_chat = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
        item_chat.chatStrDuringTime = 2f;
        // The chat is returned to the pool in its end callback.
        item_chat.ShowChat(ATelements[idx].ChatPos.position, chats[idx], (model) =>
        {
            model.InPool();
        },null, 1, ATelements[idx].chatOffset);

    }
}
