/*
 * A swap puzzle panel. The programmers start with the first and third exchanged, and the player
 * selects one and then clicks another to swap their positions and draw order. poss records which
 * programmer stands in each slot. CheckResult colours each slot's screen and completes compTask
 * once every slot holds its own programmer. The trigger button links the panel to compTask each
 * time it is pressed but starts the game only once. Closing resets the camera and picks the next
 * guide step from the saved flags.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game0_JiNian1_TC : BaseGamePanel
{
    public List<Transform> programmers;
    public Button trigger_btn;

    public AT_IssueTask_JNP0 compTask;

    public List<Sprite> screen_imgs;
    public List<Image> screens; // 0 红   1 绿

    public Button[] pro_btns;

    /// <summary>
    /// poss[slot] is the index of the programmer standing in that slot. Slot k uses programmer k's
    /// starting local position and sibling index.
    /// </summary>
    private List<int> poss;

    /// <summary>
    /// -1 means no programmer is selected.
    /// </summary>
    private int selectedIdx = -1;
    private bool isComplete = false;

    private List<Vector3> r_poss;
    private List<int> siblingIdxs;

    public override void InitPanel()
    {
        if (isInit)
            return;
        isInit = true;
        InitEvent();

        poss = new List<int>();
        r_poss = new List<Vector3>();
        siblingIdxs = new List<int>();

        // Records each programmer's start position and sibling index as a slot. The swap below
        // needs at least three programmers.
        for (int i = 0; i < programmers.Count; i++)
        {
            var trans = programmers[i];
            r_poss.Add(trans.localPosition);
            poss.Add(i);
            siblingIdxs.Add(trans.GetSiblingIndex());
        }

        // Exchanges slots 0 and 2, giving poss [2,1,0,…]. Each programmer i is then moved to slot
        // poss.IndexOf(i), so programmer 0 takes slot 2's place and programmer 2 takes slot 0's.
        var a = poss[0];
        poss[0] = poss[2];
        poss[2] = a;

        for (int i = 0; i < programmers.Count; i++)
        {
            var t = programmers[i].transform;
            t.localPosition = r_poss[poss.IndexOf(i)];
            t.SetSiblingIndex(siblingIdxs[poss.IndexOf(i)]);
        }
    }
    private bool isTriggered = false;
    private void InitEvent()
    {
        trigger_btn.onClick.RemoveAllListeners();
        trigger_btn.onClick.AddListener(() => 
        {
            // Runs on every click, so the task always gets this panel. Game setup below runs only
            // on the first click.
            compTask.TriggerGame(this);
            if (isTriggered)
                return;
            isTriggered = true;

            StartGame();

            // The first check colours every screen, so the two swapped slots start marked as
            // wrong.
            CheckResult();
        });
    }

    private void StartGame()
    {
        for (int i = 0; i < pro_btns.Length; i++)
        {
            // Copies the loop variable so each listener keeps its own button index.
            var idx = i;
            var btn = pro_btns[i];
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => 
            {
                if (isComplete)
                    return;
                ClickProgramer(idx);
            });
        }
    }

    private void ClickProgramer(int clickIdx)
    {
        // Clicking the selected programmer again deselects it, restoring child 0's colour and
        // hiding child 2.
        if (clickIdx == selectedIdx)
        {
            // 恢复
            programmers[clickIdx].GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 255);
            HCUtils.Hide(programmers[clickIdx].GetChild(2));
            selectedIdx = -1;
        }
        else
        {
            if (selectedIdx < 0)
            {
                selectedIdx = clickIdx;
                programmers[selectedIdx].GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 0);
                HCUtils.Show(programmers[selectedIdx].GetChild(2));
            }
            else
            {
                // Second pick: exchanges the two programmers' positions and sibling indices, then
                // updates poss to match.
                var pro1 = programmers[selectedIdx];
                var pro2 = programmers[clickIdx];

                pro1.GetChild(0).GetComponent<Image>().color = new Color(255, 255, 255, 255);
                HCUtils.Hide(pro1.GetChild(2));

                var pos = pro2.localPosition;
                pro2.localPosition = pro1.localPosition;
                pro1.localPosition = pos;

                var idx = pro2.GetSiblingIndex();
                pro2.SetSiblingIndex(pro1.GetSiblingIndex());
                pro1.SetSiblingIndex(idx);

                // Example: poss is [2,1,0], programmer 0 is selected and programmer 2 is clicked.
                // idx1 is 0 and idx2 is 2, so poss becomes [0,1,2] and CheckResult completes the
                // task.
                var idx1 = poss.IndexOf(clickIdx);
                var idx2 = poss.IndexOf(selectedIdx);
  
                poss[idx1] = selectedIdx;
                poss[idx2] = clickIdx;

                selectedIdx = -1;

                CheckResult();
            }
        }
    }

    private void CheckResult()
    {
        var IsSu = true;

        // Slot i is right when poss[i] equals i. Screen i gets screen_imgs[0] when wrong and
        // screen_imgs[1] when right.
        for (int i = 0; i < poss.Count; i++)
        {
            if (i != poss[i])
            {
                screens[i].sprite = screen_imgs[0];
                IsSu = false;
            }
            else
            {
                screens[i].sprite = screen_imgs[1];
            }
        }

        if (IsSu)
        {
            // Setting isComplete makes the programmer buttons ignore further clicks.
            isComplete = true;
            compTask?.CompleteTask(Vector3.zero);
        }
    }

    /// <summary>
    /// 乱序
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="a"></param>
    private void RandomArrayOrder<T>(List<T> a)
    {
        System.Random ran = new System.Random();
        for (int i = a.Count - 1; i > 0; i--)
        {
            int j = ran.Next(i + 1);
            T temp = a[i];
            a[i] = a[j];
            a[j] = temp;
        }
    }

    public override void CloseWindow()
    {
        Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(1, 0.2f);
        base.CloseWindow();

        if (NewGuideMgr.instance != null)
        {
            // When the second guide flag is also set, both tasks are done. The code marks the new
            // scene as first entered and loads scene "DH" after the guide step.
            if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2)
            {
                MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isFirstEnterNewScene = true;
                NewGuideMgr.instance.StartGuide(24, () =>
                {
                    MonoSingleton<SceneTranslation>.Instance.LoadScene("DH");
                });
            }
            else
            {
                // Otherwise it registers right_entry's nav node under NEWSCENE_ENTER before
                // starting the next guide step.
                LevelMananger_NewGuide lmg = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
                var navNode = lmg.right_entry.GetComponent<NewGuideNavNode>();
                navNode.guideName = GuideNavNodeName.NEWSCENE_ENTER;
                NewGuideNavNode.AddNavNodeInDic(navNode.guideName, navNode);
                NewGuideMgr.instance.StartGuide(25,null);
            }
        }
    }
}
