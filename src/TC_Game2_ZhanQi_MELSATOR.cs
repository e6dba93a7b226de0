/*
 * Plays three rounds of a five-type counter game. Three of the player's units (ranks_A) and three
 * of the opponent's (ranks_B) are drawn at random once per panel. Each round the opponent sends
 * one unit to the centre, and the player picks a unit and presses A_button to fight it. Each round
 * counts as a win, a loss or a draw. After the third round, more wins than losses completes the
 * task; otherwise a fail window offers a retry with the same drawn units or a give-up.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game2_ZhanQi_MELSATOR : BaseGamePanel
{
    public List<Button> ranks_A;
    public List<Transform> ranks_B;
    public Button A_button;
    public AT_Issue_ZQ_MELSATOR taskComp;
    public Text defeat_text;
    public Text victory_text;
    public Transform skip_btn;
    public Image result_img;
    public List<Sprite> result_sps;

    /// <summary>
    /// Slots for the three drawn units in draw order, with the player's along the bottom and the
    /// opponent's along the top.
    /// </summary>
    private Vector3[] A_poss = new Vector3[]
    {
        new Vector3(-190,-390,0),new Vector3(0,-390,0),new Vector3(190,-390,0),
    };
    private Vector3[] B_poss = new Vector3[]
    {
        new Vector3(-190,180,0),new Vector3(0,180,0),new Vector3(190,180,0),
    };

    /// <summary>
    /// Indices into ranks_A and ranks_B, drawn once in InitPanel and reused by every retry.
    /// </summary>
    private List<int> A_randIdxs;
    private List<int> B_randIdxs;

    /// <summary>
    /// att_type_b is the ranks_B index of the opponent unit on the field; departure_idx picks which
    /// drawn opponent comes out and ends the match when it reaches 3.
    /// </summary>
    private int att_type_b;
    private int departure_idx;
    private int victory_times;
    private int defeat_times;
    private bool isCanClickRole = true;
    private int selectedAIdx = -1;
    public override void InitPanel()
    {
        // Runs on every open, so the skip button comes back even when the rest of the setup is
        // skipped.
        HCUtils.Show(skip_btn);
        if (isInit)
        {
            return;
        }
        isInit = true;
        A_randIdxs = RandomGetThree(ranks_A);
        B_randIdxs = RandomGetThree(ranks_B);
        // Only the three drawn units get click listeners; the other entries of ranks_A get none.
        for (int i = 0; i < A_randIdxs.Count; i++)
        {
            int A_idx = A_randIdxs[i];
            ranks_A[A_idx].onClick.AddListener(()=> 
            {
                SelectedARanksOfIdx(A_idx);
            });
        }
        A_button.onClick.AddListener(()=> 
        {
            ClickBattleField_A();
        });

        InitData();
    }

    private void InitData()
    {
        departure_idx = 0;
        victory_times = 0;
        defeat_times = 0;
        isCanClickRole = true;
        selectedAIdx = -1;
        defeat_text.text = defeat_times + "";
        victory_text.text = victory_times + "";
        for (int i = 0; i < A_randIdxs.Count; i++)
        {
            int A_idx = A_randIdxs[i];
            HCUtils.Show(ranks_A[A_idx].transform);
            ranks_A[A_idx].transform.localPosition = A_poss[i];
        }

        for (int i = 0; i
            < B_randIdxs.Count; i++)
        {
            int A_idx = B_randIdxs[i];
            HCUtils.Show(ranks_B[A_idx].transform);
            ranks_B[A_idx].transform.localPosition = B_poss[i];
        }

        AutoBattleField_B();
    }

    /// <summary>
    /// Draws three distinct indices by retrying duplicates; the list needs at least three entries,
    /// or the loop never ends.
    /// </summary>
    private List<int> RandomGetThree<T>(List<T> array)
    {
        List<int> randIdx = new List<int>();
        while (randIdx.Count < 3)
        {
            int idx = Random.Range(0, array.Count);
            if (randIdx.IndexOf(idx) < 0)
            {
                randIdx.Add(idx);
            }
        }
        return randIdx;
    }

    private void SelectedARanksOfIdx(int a_idx)
    {
        if (!isCanClickRole)
        {
            return;
        }
        // Puts the previously selected unit back to 0.7 scale so that only the new choice stands
        // at 0.9.
        if (selectedAIdx >= 0)
        {
            ranks_A[selectedAIdx].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        ranks_A[a_idx].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        selectedAIdx = a_idx;
    }

    private void AutoBattleField_B()
    {
        att_type_b = B_randIdxs[departure_idx];
        // Moves this round's opponent unit to the centre of the field.
        ranks_B[att_type_b].transform.localPosition = new Vector3(5,10);
    }

    private void ClickBattleField_A()
    {
        // Pressing the field with no unit chosen does nothing.
        if (selectedAIdx < 0)
        {
            return;
        }
        isCanClickRole = false;
        ranks_A[selectedAIdx].transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        ranks_A[selectedAIdx].transform.localPosition = A_button.transform.localPosition;
        // Outcome table by index: 0 beats 1 and 2, 1 beats 2 and 4, 2 beats 3 and 4, 3 beats 0 and
        // 1, and 4 beats 3 and 0. Equal indices draw and every other pair loses. result_sps[0]
        // marks a win, [1] a loss and [2] a draw, and a draw changes neither count. Only indices 0
        // to 4 are handled, so for any other index the counts stay the same and the image keeps
        // its last sprite.
        switch (selectedAIdx)
        {
            case 0:
                if (att_type_b == 1 || att_type_b == 2)
                {
                    victory_times++;
                    result_img.sprite = result_sps[0];
                }
                else if(att_type_b == 0)
                {
                    result_img.sprite = result_sps[2];
                }
                else
                {
                    defeat_times++;
                    result_img.sprite = result_sps[1];
                }
                break;
            case 1:
                if (att_type_b == 2 || att_type_b == 4)
                {
                    victory_times++;
                    result_img.sprite = result_sps[0];
                }
                else if(att_type_b == 1)
                {
                    result_img.sprite = result_sps[2];
                }
                else
                {
                    defeat_times++;
                    result_img.sprite = result_sps[1];
                }
                break;
            case 2:
                if (att_type_b == 3 || att_type_b == 4)
                {
                    victory_times++;
                    result_img.sprite = result_sps[0];
                }
                else if(att_type_b == 2)
                {
                    result_img.sprite = result_sps[2];
                }
                else
                {
                    defeat_times++;
                    result_img.sprite = result_sps[1];
                }
                break;
            case 3:
                if (att_type_b == 0 || att_type_b == 1)
                {
                    victory_times++;
                    result_img.sprite = result_sps[0];
                }
                else if(att_type_b == 3)
                {
                    result_img.sprite = result_sps[2];
                }
                else
                {
                    defeat_times++;
                    result_img.sprite = result_sps[1];
                }
                break;
            case 4:
                if (att_type_b == 3 || att_type_b == 0)
                {
                    result_img.sprite = result_sps[0];
                    victory_times++;
                }
                else if(att_type_b == 4)
                {
                    result_img.sprite = result_sps[2];
                }
                else
                {
                    defeat_times++;
                    result_img.sprite = result_sps[1];
                }
                break;
        }
        HCUtils.Show(result_img.transform);
        // The result image hides on its own after 1 s; CheckResult runs right away without waiting
        // for it.
        HCUtils.TimeTween(1.0f, null, () => 
        {
            HCUtils.Hide(result_img.transform);
        });
        CheckResult();
    }

    private void CheckResult()
    {
        // Both fighters leave the field and the selection is cleared before the round counter
        // moves on.
        HCUtils.Hide(ranks_B[att_type_b]);
        HCUtils.Hide(ranks_A[selectedAIdx].transform);
        selectedAIdx = -1;
        defeat_text.text = defeat_times + "";
        victory_text.text = victory_times + "";
        departure_idx++;
        if (departure_idx == 3)
        {
            // Draws count toward neither side, so equal wins and losses fail: win, draw, loss
            // fails, while win, draw, draw succeeds.
            if (defeat_times >= victory_times)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => 
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(()=> 
                    {
                       // A retry resets the counts and positions but keeps the same drawn units.
                       InitData();
                    },()=> 
                    {
                        taskComp.TaskManualFail();
                        CloseWindow();
                    },2219);
                },2220);
            }
            else
            {
                HCUtils.Hide(skip_btn);
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(new TweenCallback(() => 
                {
                    taskComp.CompleteTask(Vector3.zero);
                    CloseWindow();
                }));
            }
            return;
        }

        // The next opponent comes out after 1 s, and clicks on units reopen only then.
        HCUtils.TimeTween(1.0f, null, () => 
        {
            AutoBattleField_B();
            isCanClickRole = true;
        });
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_btn);
        base.CloseWindow();
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack,10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            isCanClickRole = false;
            HCUtils.Hide(skip_btn.gameObject);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(new TweenCallback(() => 
            {
                // Unlike the win path in CheckResult, this closes the panel before completing the
                // task.
                CloseWindow();
                taskComp.CompleteTask(Vector3.zero);
            }), taskComp.achievementID);
        }
    }
}
