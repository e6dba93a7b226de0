/*
 * Runs a potion-pouring game: the player picks one of several potion buttons and pours it into the
 * water, and each potion must be poured exactly as many times as totalTimes lists. TriggerGame
 * must run first, because it creates the pour counters and wires the buttons; Init clears them
 * again for a retry. Each pour animates a drop and then updates the water sprite, the tip icons
 * and the result. The result either fails at once on an over-pour or, when every count is reached,
 * lowers the pallet and completes the task.
 */
using DG.Tweening;
using QFramework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game2_TaoTieTuHai_NMG : BaseGamePanel
{
    public List<Button> buttons;
    public Image drug_bottle;
    public List<Sprite> drugBottleSPs;
    public Button entryButton;
    public Image drug_water;
    public List<Sprite> drug_waterSps;
    public Image water;
    public List<Sprite> waterSps;
    public Transform pallet;
    public Transform tips;

    /// <summary>
    /// Required pours per potion index, 13 in all; button indices are used as indices here, so
    /// there can be at most five buttons.
    /// </summary>
    int[] totalTimes = new int[] { 4, 2, 3, 1, 3 };

    AT_TaskBase taskComp;

    Dictionary<int, int> useDataDic;

    /// <summary>
    /// Stays true unless InitData runs; while true, InitPanel moves the pallet straight to its
    /// finished position.
    /// </summary>
    bool _isSucc = true;

    int selectDrug = -1;

    bool isClick;
    bool isOver;

    [HideInInspector]
    public bool isCanCloseWindow = true;

    public void InitData(AT_TaskBase comp)
    {
        taskComp = comp;
        _isSucc = false;
    }

    void Init()
    {
        // Keys run from 0 to buttons.Count - 1, so this loop reaches every counter.
        for (int i = 0; i < useDataDic.Count; i++)
        {
            useDataDic[i] = 0;
        }
        for (int i = 0; i < buttons.Count; i++)
        {
            HCUtils.Show(buttons[i].transform.parent);
        }

        for (int i = 0; i < tips.childCount; i++)
        {
            HCUtils.Hide(tips.GetChild(i));
        }

        water.sprite = waterSps[0];
        isClick = false;
        selectDrug = -1;

        drug_bottle.gameObject.Hide();

        isOver = false;
    }

    public void TriggerGame()
    {
        useDataDic = new Dictionary<int, int>();
        for (int i = 0; i < buttons.Count; i++)
        {
            useDataDic.Add(i, 0);
            var idx = i;
            buttons[i].onClick.AddListener(() =>
            {
                SelectPotion(idx);
            });
        }
        entryButton.onClick.AddListener(() =>
        {
            PourThePotion();
        });
    }

    public override void InitPanel()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        if (_isSucc)
        {
            pallet.localPosition = new Vector3(39, -115, 0);
            return;
        }
    }

    void SelectPotion(int potionIdx)
    {
        if (isOver || isClick)
        {
            return;
        }
        drug_bottle.sprite = drugBottleSPs[potionIdx];
        drug_bottle.gameObject.Show();
        for (int i = 0; i < buttons.Count; i++)
        {
            if (potionIdx == i)
            {
                buttons[i].transform.parent.Hide();
            }
            else
            {
                buttons[i].transform.parent.Show();
            }
        }

        selectDrug = potionIdx;

        UpdateDrupState();
    }

    void PourThePotion()
    {
        // isClick blocks new pours and potion changes while the drop animation runs.
        if (selectDrug < 0 || isClick || isOver)
        {
            return;
        }
        isClick = true;

        var count = useDataDic[selectDrug];
        count++;
        useDataDic[selectDrug] = count;

        drug_water.sprite = drug_waterSps[selectDrug];
        drug_water.gameObject.Show();
        drug_water.transform.localPosition = new Vector3(19, -110, 0);
        drug_water.transform.DOLocalMoveY(-125, 0.3f).OnComplete(() =>
       {
           // waterSps is offset by one because waterSps[0] is the untouched water that Init
           // restores.
           water.sprite = waterSps[selectDrug + 1];
           drug_water.transform.Hide();
           isClick = false;
           UpdateDrupState();
           CheckResult();
       });
    }

    void CheckResult()
    {
        // Only the potion just poured can go over, so checking it alone catches every over-pour;
        // potion 3, with a total of 1, fails on its second pour (2 > 1).
        if (useDataDic[selectDrug] > totalTimes[selectDrug])
        {
            isOver = true;

            //弹出失败对话框
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(Init, () =>
                {
                    taskComp.TaskManualFail();
                }, 425, taskComp.achievementID);
            }, 426, taskComp.achievementID);
            return;
        }
        foreach (var item in useDataDic)
        {
            if (item.Value < totalTimes[item.Key])
            {
                return;
            }
        }
        isOver = true;
        pallet.DOLocalMoveY(-115, 1f).OnComplete(() =>
        {
            taskComp.CompleteTask();

            // After success, CloseWindow returns without closing.
            isCanCloseWindow = false;

            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].transform.parent.Show();
            }
            drug_bottle.gameObject.Hide();
        });
    }

    void UpdateDrupState()
    {
        for (int i = 0; i < tips.childCount; i++)
        {
            var tip = tips.GetChild(i);
            // Shows one tip per pour of the selected potion, so two pours of potion 0 show tips 0
            // and 1.
            if (i < useDataDic[selectDrug])
            {
                tip.GetComponent<Image>().sprite = drug_waterSps[selectDrug];
                tip.Show();
            }
            else
            {
                tip.Hide();
            }
        }
    }

    public override void CloseWindow()
    {
        if (!isCanCloseWindow)
        {
            return;
        }
        base.CloseWindow();
    }

}
