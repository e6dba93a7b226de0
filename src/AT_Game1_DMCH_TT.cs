/*
 * A one-stroke path game on a UI panel. Each button is a point, and the player must visit every
 * point exactly once. The player starts from a virtual point 0 and moves only to the neighbours
 * listed for the last point. points_array gives each point's neighbours, and lines_array gives the
 * line to reveal for each move. InitPanel builds the lookup lists once. ResetGame and
 * CheckNextStep highlight the reachable points. ClickButtonOfIndex moves along the path, and
 * CheckResult decides whether the game is won or continues. The skip button plays an ad and fills
 * in the whole path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class AT_Game1_DMCH_TT : BaseGamePanel
{
   public List<Button> point_btns;

    public List<Transform> tranform_lines;

    /// <summary>
    /// Row r lists the 1-based button numbers reachable from point r, where row 0 is the start
    /// before any click. -1 entries only pad rows to four columns and are dropped by InitData.
    /// </summary>
    private int[,] points_array = new int[,] 
    {
        {1,2,8,-1 },
        {2,-1,-1,-1 },
        {1,3,8,-1 },
        {2,4,-1,-1 },
        {3,5,10,12 },
        {4,6,10,-1 },
        {5,7,-1,-1 },
        {6,8,9,-1 },
        {7,9,2,-1 },
        {8,10,7,-1 },
        {9,11,4,5 },
        {10,12,-1,-1 },
        {11,13,4,14},
        {12,14,-1,-1},
        {13,15,12,17},
        {14,16,-1,-1},
        {15,17,18,-1},
        {16,18,14,-1},
        {16,17,-1,-1}
    };

    private int[,] lines_array = new int[,]
    {
        {0,27,26,-1},
        {1,-1,-1,-1},
        {1,2,25,-1},
        {2,3,-1,-1},
        {3,4,22,21},
        {4,5,23,-1},
        {5,6,-1,-1},
        {6,7,24,-1},
        {7,8,25,-1},
        {8,9,24,-1},
        {9,10,22,23},
        {10,11,-1,-1},
        {11,12,21,20},
        {12,13,-1,-1},
        {13,14,20,19},
        {14,15,-1,-1},
        {15,16,18,-1},
        {16,17,19,-1},
        {17,18,-1,-1}
    };

    private List<List<int>> points_list = new List<List<int>>();

    private List<List<int>> lines_list = new List<List<int>>();

    /// <summary>
    /// Zero-based indexes of buttons already visited, in click order; the win test compares its
    /// count with the button count.
    /// </summary>
    private List<int> clickedIdxs = new List<int>();

    public AT_IssueTask_DMCH_TT taskComp;

    public Transform skip_button;

    public Sprite[] btn_imgs;

    private bool isOver = false;

    /// <summary>
    /// Row of points_list and lines_list for the point last visited: 0 before any click, otherwise
    /// the clicked button index + 1.
    /// </summary>
    private int lastofIndex;

    public override void InitPanel()
    {
        // Shown on every open, while the setup below runs only on the first InitPanel call, so
        // listeners are never added twice.
        HCUtils.Show(skip_button);

        if (isInit)
        {
            return;
        }
        isInit = true;

        InitData();

        ResetGame();
        
        for (int i = 0; i < point_btns.Count; i++)
        {
            // Copies the loop variable so that each listener captures its own button index.
            var index = i;
            point_btns[i].onClick.AddListener(() =>
            {
                if (isOver)
                {
                    return;
                }
                ClickButtonOfIndex(index);
            });
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        for (int row = 0; row <= points_array.GetUpperBound(0); row++)
        {
            List<int> temp = new List<int>();
            for (int col = 0; col <= points_array.GetUpperBound(1); col++)
            {
                if (points_array[row, col] >= 0)
                {
                    temp.Add(points_array[row, col]);
                }
            }
            points_list.Add(temp);
        }

        for (int row = 0; row <= lines_array.GetUpperBound(0); row++)
        {
            List<int> temp = new List<int>();
            for (int col = 0; col <= lines_array.GetUpperBound(1); col++)
            {
                if (lines_array[row, col] >= 0)
                {
                    temp.Add(lines_array[row, col]);
                }
            }
            lines_list.Add(temp);
        }
    }


    /// <summary>
    /// Clears check marks, lines and progress, then highlights the moves available from the start
    /// row.
    /// </summary>
    private void ResetGame()
    {
        lastofIndex = 0;
        clickedIdxs.Clear();
        isOver = false;

        for (int i = 0; i < point_btns.Count; i++)
        {
            HCUtils.Hide(point_btns[i].transform.GetChild(0));
        }

        for (int i = 0; i < tranform_lines.Count; i++)
        {
            HCUtils.Hide(tranform_lines[i]);
        }

        CheckNextStep();
    }

    private void ClickButtonOfIndex(int idx)
    {
        //点击数组越界
        try
        {
            // pList holds 1-based numbers, so button idx matches the entry idx + 1. tempNum is
            // that entry's column and also selects the line in lines_list.
            var pList = points_list[lastofIndex];

            var tempNum = pList.IndexOf(idx + 1);

            if (tempNum >= 0)
            {
                //点击正确,关闭其他按钮
                for (int i = 0; i < pList.Count; i++)
                {
                    var curNum = pList[i];
                    var pbtn = point_btns[curNum - 1].GetComponent<Image>();
                    pbtn.color = new Color(1, 1, 1, 0);
                }

                if (clickedIdxs.IndexOf(idx) < 0)
                {
                    clickedIdxs.Add(idx);

                    print("进来......");

                    //最后一个，直接失败
                    if (idx == point_btns.Count - 1 && clickedIdxs.Count != point_btns.Count)
                    {
                        isOver = true;

                        HCUtils.Hide(skip_button);
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                     
                            LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(()=> 
                        {
                            HCUtils.Show(skip_button);
                            ResetGame();
                        },()=> 
                        {
                            taskComp.TaskManualFail();
                            CloseWindow();
                        }, failTipChatText: 1236, taskComp.achievementID) , failTipChatText: 1237, taskComp.achievementID);   

                    }

                    HCUtils.Show(point_btns[idx].transform.GetChild(0));
                    var lList = lines_list[lastofIndex];
                    // Example: from row 0, clicking button index 1 (number 2) gives tempNum 1, so
                    // line lines_list[0][1] = 27 is shown and lastofIndex becomes 2.
                    HCUtils.Show(tranform_lines[lList[tempNum]]);

                    lastofIndex = idx + 1;

                    CheckResult();

                }
            }
        }
        catch
        {
            // Catches any index out of range here, including the row 19 that CheckNextStep looks
            // up after the last button, and only logs it.
            print($"数组越界---点击：{idx + 1}上一次点击: + {lastofIndex}");
        }

    }

    private void CheckResult()
    {

        //全部点击完毕
        if (clickedIdxs.Count == point_btns.Count)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(null, taskComp.achievementID);
            isOver = true;

            HCUtils.Hide(skip_button);

            // Waits 1.5 seconds so the success window is visible before the panel closes and the
            // task completes.
            HCUtils.TimeTween(1.5f,null,()=> 
            {
                CloseWindow();
                taskComp.CompleteTask(Vector3.zero);
            });
        }
        else
        {
            CheckNextStep();
        }

    }

    /// <summary>
    /// 检测当前树枝能连接下一个
    /// </summary>
    private void CheckNextStep()
    {
        // For each neighbour of the current point that is not yet visited, this makes it opaque
        // and assigns the next sprite from btn_imgs in order. When none remain, the path is stuck
        // and the fail flow opens.
        var pList = points_list[lastofIndex];

        bool hasNext = false;
        int imgIndex = 0;

        for (int i = 0; i < pList.Count; i++)
        {
            int curNum = pList[i] - 1;

            if (clickedIdxs.IndexOf(curNum) < 0)
            {
                hasNext = true;

                var cbtn = point_btns[curNum].GetComponent<Image>();

                // If btn_imgs has fewer sprites than there are options, the exception is swallowed
                // and the button keeps its current sprite.
                try
                {
                    cbtn.sprite = btn_imgs[imgIndex];
                    imgIndex++;
                }
                catch { }
                
                cbtn.color = new Color(1, 1, 1, 1);
            }
        }

        if (!hasNext)
        {
            isOver = true;

            HCUtils.Hide(skip_button);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>

                LevelCommonEffectMgr.Instance.GetGameAgainTC_YJTc().OpenWindow(()=> 
                {
                    HCUtils.Show(skip_button);
                    ResetGame();

                }, () => 
                {
                    taskComp.TaskManualFail();
                    CloseWindow();
                }, failTipChatText: 1236, taskComp.achievementID), failTipChatText: 1237, taskComp.achievementID);

        }
    }

    //点击跳过按钮直接打开广告
    public void OnClickSkipButton()
    {
        // Plays an ad and passes SeeAdCallBack plus a server ID built from the achievement and
        // level IDs; the callback acts only when its flag is true.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, serverID: HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            //一键连接所有点
            AutoFindHole();

            isOver = true;

            HCUtils.Hide(skip_button);
            LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                taskComp.CompleteTask(Vector3.zero);
            }, taskComp.achievementID);
        }
    }

    /// <summary>
    /// Shows the check mark of every button and the line at the same index as each button.
    /// </summary>
    private void AutoFindHole()
    {
        for (int i = 0; i < point_btns.Count; i++)
        {
            HCUtils.Show(point_btns[i].transform.GetChild(0));
            HCUtils.Show(tranform_lines[i]);
        }
    }
}
