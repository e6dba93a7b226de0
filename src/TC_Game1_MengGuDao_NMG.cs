/*
 * Runs a 6x6 two-type grid puzzle whose cells are children of game_Object in row-major order.
 * InitPanel puts each cell into a row list and a column list, sets its starting type from
 * gameData, and wires clicks for every cell outside column 0. Two clicks swap the types of the
 * selected and clicked cells. CheckResult then scores each row and column, sets one indicator per
 * line under points, and finishes once all lines pass. InitData must run before InitPanel, since
 * it sets the task and whether the puzzle opens as already solved.
 */
using DG.Tweening;
using System.Collections.Generic;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game1_MengGuDao_NMG : BaseGamePanel
{
    public Transform game_Object;
    public Transform points;
    public Transform skip_Button;
    public List<Sprite> pointsSP;

    bool _isSucc;

    AT_BaseTask_MGD_NMG taskComp;

    /// <summary>
    /// Starting types indexed [row, column]; cells in column 0 are never clickable, so their values
    /// never change, and they match column 0 of completeData.
    /// </summary>
    int[,] gameData = new int[6, 6] {
        {0,0,1,0,0,0},
        {1,1,0,0,0,0},
        {1,1,1,1,1,1},
        {0,1,1,1,1,1},
        {0,0,0,1,0,1},
        {1,0,0,0,1,0} };

    /// <summary>
    /// A passing layout: each row and column holds three of each type with no run of three, as in
    /// row 0, which is 0,1,1,0,1,0.
    /// </summary>
    int[,] completeData = new int[6, 6] {
        {0,1,1,0,1,0} ,
        {1,0,0,1,0,1} ,
        {1,0,1,0,1,0} ,
        {0,1,0,0,1,1} ,
        {0,1,0,1,0,1} ,
        {1,0,1,1,0,0}};

    /// <summary>
    /// Maps a row index to its cells from left to right; cols_dic holds the same cells from top to
    /// bottom per column.
    /// </summary>
    Dictionary<int, List<MengGuDao_Item>> rows_dic = new Dictionary<int, List<MengGuDao_Item>>();
    Dictionary<int, List<MengGuDao_Item>> cols_dic = new Dictionary<int, List<MengGuDao_Item>>();

    /// <summary>
    /// Child index of the selected cell, or -1 when none is selected.
    /// </summary>
    int selectIdx = -1;

    public void InitData(AT_BaseTask_MGD_NMG comp, bool isSucc = false)
    {
        _isSucc = isSucc;
        taskComp = comp;
    }

    bool isOk;

    public override void InitPanel()
    {
        // Runs on every open, so the skip button stays hidden once the panel was opened as solved.
        skip_Button.gameObject.SetActive(!_isSucc);
        if (isInit)
        {
            return;
        }
        isInit = true;

        // A panel opened as solved shows completeData and never builds the line lists or click
        // listeners.
        if (_isSucc)
        {
            AutoFindHole();
            return;
        }

        if (isOk)
        {
            return;
        }

        for (int i = 0; i < game_Object.childCount; i++)
        {
            var index_row = i / 6; //行标
            var index_line = i % 6; //列标

            var element = game_Object.GetChild(i).GetComponent<MengGuDao_Item>();
            if (rows_dic.ContainsKey(index_row))
            {
                rows_dic[index_row].Add(element);
            }
            else
            {
                List<MengGuDao_Item> tmp = new List<MengGuDao_Item>();
                tmp.Add(element);
                rows_dic.Add(index_row, tmp);
            }

            if (cols_dic.ContainsKey(index_line))
            {
                cols_dic[index_line].Add(element);
            }
            else
            {
                List<MengGuDao_Item> tmp = new List<MengGuDao_Item>();
                tmp.Add(element);
                cols_dic.Add(index_line, tmp);
            }

            element.KnifeType = gameData[index_row, index_line];

            if (index_line == 0)
            {
                continue;
            }

            var idx = i;
            game_Object.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickItemOfIndex(idx);
            });
        }

    }

    void ClickItemOfIndex(int clickIdx)
    {
        if (isOk)
        {
            return;
        }
        MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_ClickMGD_NMG");

        var element = game_Object.GetChild(clickIdx).GetComponent<MengGuDao_Item>();

        if (selectIdx > -1)
        {
            var select = game_Object.GetChild(selectIdx).GetComponent<MengGuDao_Item>();
            select.transform.localScale = new Vector3(1, 1, 1);
            select.ChangeState(false);

            // KnifeType's setter also updates each sprite; clicking the selected cell again swaps
            // it with itself and only deselects it.
            var type = select.KnifeType;
            select.KnifeType = element.KnifeType;
            element.KnifeType = type;

            selectIdx = -1;

            CheckResult();
        }
        else
        {
            selectIdx = clickIdx;
            element.ChangeState(true);
            element.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        }
    }

    void CheckResult()
    {
        bool isSuccess = true;
        int idx = 0;
        // Rows are scored first and columns next, and idx walks the indicator children in this
        // dictionary enumeration order.
        foreach (var item in rows_dic)
        {
            int knife = 0;
            int knife_times = 0;

            int a = 0;
            int _a = 0;
            bool isPass = true;

            for (int i = 0; i < item.Value.Count; i++)
            {
                // Once a run reaches three, knife_times is no longer reset, so any run of three
                // fails the line. Tracing 1,1,0,0,0,0 gives counts 1,2,1,2,3,4, and the zeros
                // total 4, so the line fails both tests.
                if (item.Value[i].KnifeType == knife)
                {
                    knife_times++;
                }
                else if (knife_times < 3)
                {
                    knife_times = 1;
                }

                knife = item.Value[i].KnifeType;

                if (knife == 0)
                {
                    a++;
                }
                else
                {
                    _a++;
                }
            }

            // With six cells, keeping both a and _a at 3 or less means exactly three of each type.
            if (knife_times >= 3 || a > 3 || _a > 3)
            {
                isSuccess = false;
                isPass = false;
            }

            points.GetChild(idx).GetComponent<Image>().sprite = pointsSP[isPass ? 1 : 0];
            idx++;
        }

        foreach (var item in cols_dic)
        {
            int knife = 0;
            int knife_times = 0;

            int a = 0;
            int _a = 0;

            bool isPass = true;

            for (int i = 0; i < item.Value.Count; i++)
            {
                if (item.Value[i].KnifeType == knife)
                {
                    knife_times++;
                }
                else if (knife_times < 3)
                {
                    knife_times = 1;
                }

                knife = item.Value[i].KnifeType;

                if (knife == 0)
                {
                    a++;
                }
                else
                {
                    _a++;
                }
            }

            if (knife_times >= 3 || a > 3 || _a > 3)
            {
                isSuccess = false;
                isPass = false;
            }

            points.GetChild(idx).GetComponent<Image>().sprite = pointsSP[isPass ? 1 : 0];
            idx++;
        }

        if (!isSuccess)
        {
            return;
        }

        // isOk makes ClickItemOfIndex ignore further clicks.
        isOk = true;
        HCUtils.Hide(skip_Button);
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            taskComp.TaskSuccess();
        }, taskComp.achievementID);
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {

            AutoFindHole();
            // Set after AutoFindHole so that clicks on the solved grid are ignored.
            isOk = true;
            skip_Button.gameObject.Hide();
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                CloseWindow();
                taskComp.TaskSuccess();
            }, taskComp.achievementID);
        }
    }

    /// <summary>
    /// Writes completeData into every cell, resets each scale, and marks every indicator as
    /// passing.
    /// </summary>
    void AutoFindHole()
    {
        for (int i = 0; i < game_Object.childCount; i++)
        {
            var index_row = i / 6; //行标
            var index_line = i % 6; //列标

            var element = game_Object.GetChild(i);
            element.GetComponent<MengGuDao_Item>().KnifeType = completeData[index_row, index_line];
            element.transform.localScale = new Vector3(1, 1, 1);
        }

        for (int i = 0; i < points.childCount; i++)
        {
            points.GetChild(i).GetComponent<Image>().sprite = pointsSP[1];
        }
    }

    public override void CloseWindow()
    {
        HCUtils.Hide(skip_Button);
        base.CloseWindow();
    }
}
