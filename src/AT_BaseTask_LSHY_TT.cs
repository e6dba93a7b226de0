/*
 * Runs a placement puzzle in which the player picks a haystack, drops it on one of the lattice
 * cells offered for it, and once all five are down the cow walks across them. Each haystack click
 * goes through CorrespondingLattice, which opens the cells for that haystack. Each cell click
 * lands in PlaceLatticeOfIndex, and the fifth placement sorts the cells and calls CattleStartWork.
 * That method turns the sorted cells into parallel lists of tween targets and step counts, and
 * PlayMoveAction plays them in order. The retry path of a fail window calls ResetGame, which
 * clears every list and restores the saved positions.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class AT_BaseTask_LSHY_TT : AT_TaskBase
{
    public List<AT_TaskItem> haystacks;//<i:0~4>5个草垛
    public List<ElementContent> lattices;//<i:0~10>0,1为奶牛初始位置,10为结束终点
    public Transform cattle;
    public SkeletonAnimation cattleSpine;
    public List<int> clickLatices;//<i:0~2>每个草垛对应的要点击到的晶格
    private AT_TaskItem selectedItem = null;//选中的草垛
    private Vector3 initPos;//牛初始位置
    private List<Vector3> caoPoss;//草垛位置
    private List<int> placeHaystackList = new List<int>();//<0:0>记录已放置的草垛
    /// <summary>
    /// Maps a lattice index to the haystack index placed on it, so the right haystack can be hidden
    /// when the cow reaches that cell.
    /// </summary>
    private Dictionary<int, int> haystackOfIdx_dic = new Dictionary<int, int>();
    /// <summary>
    /// Tween targets for the cow, one per jump after cell 0. moveSteps holds the matching step
    /// count at the same index.
    /// </summary>
    private List<Vector3> movePaths = new List<Vector3>();
    private List<int> moveSteps = new List<int>();
    /// <summary>
    /// Set when a gap between placed cells exceeds four. It stops path building and makes the last
    /// tween end in the fail window.
    /// </summary>
    private bool isGameOver = false;
    private void Start()
    {
        // Setup runs only when the third entry of the completion info is false. Otherwise no
        // haystack gets a click action and caoPoss and initPos stay unset.
        if(!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2])
        {
            caoPoss = new List<Vector3>();
            for(int i =0;i<haystacks.Count;i++)
            {
                caoPoss.Add(haystacks[i].transform.localPosition);
                AT_TaskItem item = haystacks[i];
                int idx = i;
                item.ElementContent.SetL_ClickAction(() =>
                {
                    // Resetting first keeps a single haystack selected and turns off every cell
                    // opened for an earlier pick.
                    ResetHaystacksState();
                    selectedItem = item;
                    item.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    HCUtils.Show(item.transform.GetChild(1));
                    CorrespondingLattice(idx);
                });
            }
            initPos = cattle.localPosition;
        }
    }

    //重置游戏
    private void ResetGame()
    {
        // This reads initPos and caoPoss, so it depends on Start having done its setup.
        cattle.localPosition = initPos;
        placeHaystackList.Clear();
        haystackOfIdx_dic.Clear();
        movePaths.Clear();
        moveSteps.Clear();
        isGameOver = false;
        for (int i = 0; i < haystacks.Count; i++)
        {
            haystacks[i].ElementContent.SetBoxState(true);
            Transform tr = haystacks[i].transform;
            tr.localPosition = caoPoss[i];
            HCUtils.Hide(tr.GetChild(1));
            HCUtils.Show(tr);
        }
    }

    //重置草垛状态
    private void ResetHaystacksState()
    {
        for(int i =0; i < haystacks.Count;i++)
        {
            Transform tr = haystacks[i].transform;
            tr.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            HCUtils.Hide(tr.GetChild(1));
            selectedItem = null;
        }
        for(int i =0; i < lattices.Count;i++)
        {
            lattices[i].SetClickState(false);
            // A cell without an Animation or SpriteRenderer throws here. The exception is logged
            // and the loop goes on to the next cell.
            try
            {
                lattices[i].GetComponent<Animation>().Stop();
                lattices[i].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0);
            }
            catch
            {
                Debug.Log("未在物体对象上找到 Animation 组件");
            }
        }
    }

    //设置对应草垛的两个对应晶格为可点击
    private void CorrespondingLattice(int idx)
    {
        // For a start cell n this opens n and n+1, plus n-1 when n is above zero. With
        // clickLatices[idx] = 4 the choices are 3, 4 and 5, while a start of 0 offers only 0 and
        // 1.
        int index = clickLatices[idx];
        lattices[index].SetClickState(true);
        lattices[index+1].SetClickState(true);
        lattices[index].SetL_ClickAction(() =>
        {
            PlaceLatticeOfIndex(index,idx);
        });
        lattices[index+1].SetL_ClickAction(() =>
        {
            PlaceLatticeOfIndex(index+1, idx);
        });
        if (index > 0)
        {
            lattices[index-1].SetClickState(true);
            lattices[index-1].SetL_ClickAction(() =>
            {
                PlaceLatticeOfIndex(index-1, idx);
            });
        }
    }

    //选择晶格放置草垛
    private void PlaceLatticeOfIndex(int idx,int haystackidx)
    {
        // An occupied cell is ignored, which also keeps the dictionary Add below from getting a
        // duplicate key.
        if (placeHaystackList.IndexOf(idx) >= 0)
        {
            return;
        }
        haystackOfIdx_dic.Add(idx,haystackidx);
        placeHaystackList.Add(idx);
        // selectedItem is used before ResetHaystacksState because that call sets it to null.
        HCUtils.Hide(selectedItem.transform.GetChild(1));
        selectedItem.transform.localPosition = lattices[idx].transform.localPosition;
        selectedItem.ElementContent.SetBoxState(false);
        ResetHaystacksState();
        if (placeHaystackList.Count == 5)
        {
            // Sorting in place makes the walk go from low cells to high.
            SortList(placeHaystackList);
            CattleStartWork();
        }
    }

    //小牛放起草垛
    private void CattleStartWork()
    {
        // The walk must begin at cell 0. Any other lowest cell opens the fail window at once and
        // no path is built.
        if (placeHaystackList[0] != 0)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    selectedItem = null;
                    ResetGame();
                }, () =>
                {
                    TaskManualFail();
                },1200, achievementID);
            }, 1201,achievementID);
            return;
        }
        int nextIdx = 0;
        HCUtils.Hide(haystacks[haystackOfIdx_dic[nextIdx]].transform);
        cattle.localPosition = lattices[nextIdx].transform.localPosition;
        for (int i = 1; i < placeHaystackList.Count; i++)
        {
            // A gap of up to four cells can be walked. Sorted cells 0,3,6,8,10 give steps 3,3,2,2.
            // Cells 0,2,7 give a step of 2; then 7-2=5 fails, so step 4 is added and the cow heads
            // for cell 2+4=6 and stops.
            if (placeHaystackList[i] - nextIdx <= 4)
            {
                nextIdx = placeHaystackList[i];
                try
                {
                    int ss = nextIdx - placeHaystackList[i-1];
                    moveSteps.Add(ss);
                }
                catch
                {
                    moveSteps.Add(nextIdx);
                }
            }
            else
            {
                moveSteps.Add(4);
                isGameOver = true;
            }
            Vector3 p_nextPos = isGameOver ? lattices[nextIdx + 4].transform.localPosition : lattices[nextIdx].transform.localPosition;
            movePaths.Add(new Vector3(p_nextPos.x, p_nextPos.y + 0.25f, 0f));
            if (isGameOver)
            {
                break;
            }
        }
        cattle.GetComponent<ChatElement_LSHY_Niu_TT>().chatOffset = ChatOffset.right;
        PlayMoveAction(0);
        cattleSpine.AnimationName = "animation";
    }

    //小牛移动动画
    private void PlayMoveAction(int idx)
    {
        print("jjjjj:"+moveSteps[idx]);
        // The duration equals the step count, so a three-cell jump takes three seconds. Each
        // completion starts the next index, which chains the tweens.
        cattle.DOLocalMove(movePaths[idx], 1*moveSteps[idx]).OnComplete(() =>
        {
            try
            {
                 // movePaths[idx] is the cell of placeHaystackList[idx+1], so that haystack is
                 // hidden on arrival. The final move of a failed walk hides nothing, and errors in
                 // this lookup are swallowed.
                 if(idx < movePaths.Count -1 || !isGameOver)
                {
                    int nextHayIdx = placeHaystackList[idx + 1];
                    HCUtils.Hide(haystacks[haystackOfIdx_dic[nextHayIdx]].transform);
                }
            }
            catch
            {
            }
            
            if(idx < movePaths.Count - 1)
            {
                PlayMoveAction(idx + 1);
            }
            else
            {
                if (isGameOver)
                {
                    cattleSpine.AnimationName = null;
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                        {
                            selectedItem = null;
                            ResetGame();
                        }, () =>
                        {
                            TaskManualFail();
                        },1200,achievementID);
                    }, 1201,achievementID);
                    NormalChatModel model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
                    model.chatStrDuringTime = 3f;
                    model.SetCutTextState(true);
                    model.ShowChat(cattle.GetComponent<AT_TaskItem>().ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1202).Item1, (mod) =>
                    {
                        mod.InPool();
                    });
                }
                else
                {
                    // After a full walk the cow makes a four-second move to a fixed point before
                    // the finish element appears.
                    cattle.DOLocalMove(new Vector3(-5.2f,-0.4f,0), 4).OnComplete(() =>
                    {
                        finishElement.Show();
                        cattleSpine.AnimationName = null;
                    });
                }
            }
        });
    }

    /// <summary>
    /// Bubble sort in ascending order; an empty or one-item list is left unchanged.
    /// </summary>
    private void SortList(List<int> list)
    {

        int temp = 0;
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j] > list[j + 1])
                {
                    temp = list[j + 1];
                    list[j + 1] = list[j];
                    list[j] = temp;
                }
            }
        }
    }
}
