/*
 * Drives a 6 by 7 grid path game inside a popup. The player steps from (0,0) toward the end cell
 * (5,6), and arrows are offered only on neighbouring cells that still show the default sprite.
 * Every step runs through isGameOver. It ends the run on a cell whose object is named dong or
 * zangai, whitens the cell just left after a normal step, and completes the linked task at (5,6).
 * Holes fallen into are saved as two-digit codes under the level's Grid entry and redrawn on
 * Awake. A failed run can be restarted through GameAgain or abandoned through CloseGame, and a
 * rewarded ad can skip to the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using Spine.Unity;
using Spine;


public class TC_Game3_LWY_TWG : BaseGamePanel
{
    [Space(20)]
    public Sprite defaultGrid;
    public Sprite whiteGrid;
    public Sprite burrowGrid;

    public AT_TriggerElement person;
    public ChatElement zhujue;
    public ChatElement muqin;
    public ChatElement bangfei;


    public Transform[] grid;
    public Image arrUp;
    public Image arrDown;
    public Image arrLeft;
    public Image arrRight;

    /// <summary>
    /// pos and grodIma share the same [x, y] indexing, with x running 0 to 5 and y running 0 to 6.
    /// </summary>
    private Transform[,] pos;
    private Image[,] grodIma;
    /// <summary>
    /// The cell the player just left; isGameOver paints it white after a normal step.
    /// </summary>
    private Image lastGrid;
    private int indexX = 0;
    private int indexY = 0;

    /// <summary>
    /// Turns true once the intro has run, or was passed over because achievement 14 was already
    /// done. Later openings then take the reopen branch.
    /// </summary>
    private bool oneInit = false;

    public Transform PersonDialogPos;
    public Transform otherDialogPos;

    public AT_CollectElement prop;
    public CanvasGroup dialogPanel;
    public GameObject[] task;
    public ATBaseMananger aTBaseMananger;

    bool isShowingChat = false;
    bool isFail = false;

    Transform tempEndPos;
    /// <summary>
    /// Decides whether reopening offers the skip button. Finishing, skipping and giving up all turn
    /// it off.
    /// </summary>
    bool isOpenAd = true;

    public AT_IssueTask_LWY_TWG aT_IssueTask_LWY_TWG;
    public Button skipButton;

    private void Awake()
    {
        pos = new Transform[6, 7];
        grodIma = new Image[6, 7];
        int tempX = 0;
        int tempY = 0;
        // grid is read with x changing fastest, so grid[i] lands at pos[i % 6, i / 6]. For
        // example, grid[13] goes to pos[1, 2]. All 42 cells are filled only when grid has 42
        // entries in that order.
        for (int i = 0; i < grid.Length; i++)
        {
            pos[tempX, tempY] = grid[i];
            grodIma[tempX, tempY] = grid[i].GetComponent<Image>();
            tempX += 1;
            if (tempX >= 6)
            {
                tempY += 1;
                tempX = 0;
            }
        }
        person.transform.localPosition = pos[indexX, indexY].localPosition;
        tempEndPos = pos[5, 6];
        Debug.Log(tempEndPos.name);
        var a = GetJson();
        if (a==null)
        {
            Debug.Log("没有踩到陷阱");
            return;
        }
        for (int i = 0; i < a.Count; i++)
        {
            // Each saved code is x then y as two digits, so dividing by 10 gives x and the
            // remainder gives y. For example, "34" marks pos[3, 4] as a revealed hole.
            grodIma[int.Parse((string)a[i]) / 10, int.Parse((string)a[i]) % 10].sprite = burrowGrid;
        }
    }

    void InitAndSendJson(string str)
    {
        // Copies every existing key of the level's saved info as a list and reads back the stored
        // Grid codes. It then appends str only if it is not already present and serialises
        // everything back into LevelInfo. With empty LevelInfo, the result holds only Grid with
        // str.
        Dictionary<string, IList> config = new Dictionary<string, IList>();
        List<string> tempStr = new List<string>();
        if (!string.IsNullOrEmpty(DataManager.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[LevelSceneMananger.Instance.levelID].LevelInfo))
        {
            var tempDataJson = MiniJSON.Json.Deserialize(DataManager.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[LevelSceneMananger.Instance.levelID].LevelInfo) as IDictionary;
            foreach (string i in tempDataJson.Keys)
            {
                config.Add(i, HCUtils.DicToList(tempDataJson, i));
            }
            var a = GetJson();
            if (a != null)
            {
                for (int i = 0; i < a.Count; i++)
                {
                    tempStr.Add((string)a[i]);
                }
            }
        }
        if (!tempStr.Contains(str))
        {
            tempStr.Add(str);
        }
        if (config.ContainsKey("Grid"))
        {
            config["Grid"] = tempStr;
        }
        else
        {
            config.Add("Grid", tempStr);
        }
        DataManager.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[LevelSceneMananger.Instance.levelID].LevelInfo = MiniJSON.Json.Serialize(config);
    }

    /// <summary>
    /// Returns null when the level has no saved info; otherwise returns the Grid entry as converted
    /// by HCUtils.DicToList.
    /// </summary>
    IList GetJson()
    {
        if (string.IsNullOrEmpty(DataManager.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[LevelSceneMananger.Instance.levelID].LevelInfo))
            return null;
        var tempDataJson = MiniJSON.Json.Deserialize(DataManager.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[LevelSceneMananger.Instance.levelID].LevelInfo) as IDictionary;
        return HCUtils.DicToList(tempDataJson, "Grid");
    }

    public override void CloseWindow()
    {
        if (obj_Close != null)
            HCUtils.Hide(obj_Close);

        // The mask, the panel, the close callback and the level manager are handled only after the
        // 0.35 s shrink ends, while the skip button is hidden at once.
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);

            closeAc?.Invoke();
            LevelSceneMananger.Instance.CloseGamePanel();
           
        });
        if (skipButton.gameObject.activeSelf)
            HCUtils.Hide(skipButton.gameObject);
    }

    public override void OpenGameWindow(Action action)
    {
        if (obj_Close != null)
            HCUtils.Hide(obj_Close);

        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack);
        closeAc = action;
        InitPanel();
        // On a first opening with achievement 14 unfinished, only an empty one-second timer runs
        // here.
        if (!aTBaseMananger.isAcieveFinish[14]&& !oneInit)
        {
            HCUtils.TimeTween(1, null, () => {
            });
        }
        else
        {
            if (!oneInit)
            {
                person.transform.localPosition = tempEndPos.localPosition;
                zhujue.ElementContent.SetBoxState(true);
                muqin.ElementContent.SetBoxState(true);
                bangfei.ElementContent.SetBoxState(true);
                zhujue.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(642).Item1);
                muqin.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(643).Item1);
                bangfei.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(644).Item1);
                if (obj_Close != null)
                    HCUtils.Show(obj_Close);
                oneInit = true;
                isOpenAd = false;
            }
            else
            {
                if (obj_Close != null)
                    HCUtils.Show(obj_Close);
                // The skip button appears after 0.35 s, the length of the open tween.
                if (isOpenAd)
                {
                    HCUtils.TimeTween(0.35f, null, () =>
                     {
                         HCUtils.Show(skipButton.gameObject);
                     });
                }
            }
            
        }
    }

    /// <summary>
    /// Steps to x + 1 and y + 1, the cell arrUp marks in ArrowShow. The click sound plays even when
    /// the step is refused at the edge or after person was cleared.
    /// </summary>
    public void MoveUp()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        if (person == null)
            return;
        if (indexX + 1 >= 6 || indexY + 1 >= 7)
            return;
        // Post-increment stores the cell being left before the indices change. For example, from
        // (2, 3), lastGrid becomes (2, 3) and the player moves to (3, 4).
        lastGrid = grodIma[indexX++, indexY++];
        

        isGameOver();
    }

    /// <summary>
    /// Steps to x - 1 and y - 1, the cell arrDown marks.
    /// </summary>
    public void MoveDown()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (person == null)
            return;
        if (indexX - 1 < 0 || indexY - 1 < 0)
            return;
        lastGrid = grodIma[indexX--, indexY--];
        


        isGameOver();
    }

    /// <summary>
    /// Steps to x + 1 with y unchanged, the cell arrLeft marks.
    /// </summary>
    public void MoveLeft()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (person == null)
            return;

        if (indexX + 1 >= 6)
            return;
        lastGrid = grodIma[indexX++, indexY];
       

        isGameOver();
    }

    /// <summary>
    /// Steps to y + 1 with x unchanged, the cell arrRight marks.
    /// </summary>
    public void MoveRight()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (person == null)
            return;
        if (indexY + 1 >= 7)
            return;
        lastGrid = grodIma[indexX, indexY++];
        
        isGameOver();

    }

    void isGameOver()
    {
        if (indexX < 6 && indexY < 7)
        {
            //如果踩到地洞
            if (grodIma[indexX, indexY].name == "dong")
            {
                // Cell types are told apart by GameObject name, not by sprite. A hole is drawn and
                // saved, then ends the run. The fail popup then opens the retry popup, which is
                // wired to GameAgain and CloseGame.
                person.transform.position = pos[indexX, indexY].position;
                grodIma[indexX, indexY].sprite = burrowGrid;
                // The code is x then y as text, so (3, 4) becomes "34", the format Awake decodes.
                InitAndSendJson(indexX.ToString() + indexY.ToString());
                HCUtils.Hide(task[0]);
                HCUtils.Show(task[1]);
                HCUtils.Hide(arrUp.gameObject);
                HCUtils.Hide(arrDown.gameObject);
                HCUtils.Hide(arrLeft.gameObject);
                HCUtils.Hide(arrRight.gameObject);
                person.gameObject.SetActive(false);
                if (skipButton.gameObject.activeSelf)
                    HCUtils.Hide(skipButton.gameObject);

                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                { 
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 640, aT_IssueTask_LWY_TWG.achievementID);
                }, 641,aT_IssueTask_LWY_TWG.achievementID);
                // Blocks any further normal step until GameAgain clears it.
                isFail = true;
                return;
            }
            //如果踩到障碍
            if (grodIma[indexX, indexY].name == "zangai")
            {
                // An obstacle ends the run with the same popups, but nothing is saved, no sprite
                // changes and isFail stays unset.
                HCUtils.Hide(task[0]);
                HCUtils.Show(task[1]);
                person.gameObject.SetActive(false);
                HCUtils.Hide(arrUp.gameObject);
                HCUtils.Hide(arrDown.gameObject);
                HCUtils.Hide(arrLeft.gameObject);
                HCUtils.Hide(arrRight.gameObject);
                if (skipButton.gameObject.activeSelf)
                    HCUtils.Hide(skipButton.gameObject);


                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 640, aT_IssueTask_LWY_TWG.achievementID);
                }, 641, aT_IssueTask_LWY_TWG.achievementID);
                return;
            }
            if (isFail)
                return;
            // After a normal step, sort order, arrows and position follow the new cell. The cell
            // left then turns white, which keeps ArrowShow from offering it until GameAgain.
            SetLayer();
            ArrowShow();
            person.transform.localPosition = pos[indexX, indexY].localPosition;
            lastGrid.sprite = whiteGrid;
            //完成关卡
            if (indexX == 5 && indexY == 6)
            {
                if (skipButton.gameObject.activeSelf)
                    HCUtils.Hide(skipButton.gameObject);
                aT_IssueTask_LWY_TWG.CompleteTask(Vector3.zero);
                zhujue.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(642).Item1);
                muqin.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(643).Item1);
                bangfei.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(644).Item1);
                HCUtils.Hide(arrUp.gameObject);
                HCUtils.Hide(arrDown.gameObject);
                HCUtils.Hide(arrLeft.gameObject);
                HCUtils.Hide(arrRight.gameObject);
                CloseDialogPanel();
                // Setting person to null makes every later Move call return early, which locks the
                // board once it is finished, and reopening no longer offers the ad skip.
                person = null;
                isOpenAd = false;
                return;
            }
        }
    }

    void ArrowShow()
    {
        // All four arrows are hidden first. Each is then placed on its neighbour only if that cell
        // is inside the grid and still shows defaultGrid, so white and hole cells never get an
        // arrow.
        HCUtils.Hide(arrUp.gameObject);
        HCUtils.Hide(arrDown.gameObject);
        HCUtils.Hide(arrLeft.gameObject);
        HCUtils.Hide(arrRight.gameObject);
        if (indexX + 1 < 6 && indexY + 1 < 7)
        {
            if (grodIma[indexX + 1, indexY + 1].sprite == defaultGrid)
            {
                arrUp.transform.localPosition = pos[indexX + 1, indexY + 1].localPosition;
                HCUtils.Show(arrUp.gameObject);
            }
        }
        if (indexX - 1 >= 0 && indexY - 1 >= 0)
        {
            if (grodIma[indexX - 1, indexY - 1].sprite == defaultGrid)
            {
                arrDown.transform.localPosition = pos[indexX - 1, indexY - 1].localPosition;
                HCUtils.Show(arrDown.gameObject);
            }
        }
        if (indexX + 1 < 6)
        {
            if (grodIma[indexX + 1, indexY].sprite == defaultGrid)
            {
                arrLeft.transform.localPosition = pos[indexX + 1, indexY].localPosition;
                HCUtils.Show(arrLeft.gameObject);
            }
        }
        if (indexY + 1 < 7)
        {
            if (grodIma[indexX, indexY + 1].sprite == defaultGrid)
            {
                arrRight.transform.localPosition = pos[indexX, indexY + 1].localPosition;
                HCUtils.Show(arrRight.gameObject);
            }
        }
    }

    void GameAgain()
    {
        // A restart keeps revealed holes: only white cells return to defaultGrid, while burrowGrid
        // cells stay.
        indexX = 0;
        indexY = 0;
        isFail = false;
        HCUtils.Show(person.gameObject);
        HCUtils.Show(task[0]);
        HCUtils.Hide(task[1]);
        person.transform.localPosition = pos[indexX, indexY].localPosition;
        for (int i = 0; i < grodIma.GetLength(0); i++)
        {
            for (int j = 0; j < grodIma.GetLength(1); j++)
            {
                if (grodIma[i,j].sprite == whiteGrid)
                {
                    grodIma[i,j].sprite = defaultGrid;
                }
            }
        }

        ArrowShow();
        HCUtils.Show(skipButton.gameObject);
    }

    /// <summary>
    /// Giving up fails the task by hand and clears person, so every Move call then returns early.
    /// </summary>
    void CloseGame()
    {
        CloseDialogPanel();
        aT_IssueTask_LWY_TWG.TaskManualFail();
        isOpenAd = false;
        muqin.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(645).Item1);
        bangfei.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(646).Item1);
        person = null;
    }

    void SetLayer()
    {
        // The player is drawn at sort order 302 in rows 4 to 6 and at 306 in rows 0 to 3.
        if (indexY > 3)
        {
            person.ElementContent.SprteR.sortingOrder = 302;
        }
        else
        {
            person.ElementContent.SprteR.sortingOrder = 306;
        }
    }

    public void ClickDialog()
    {
        isShowingChat = true;
        HCUtils.TimeTween(2, () =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(MonoSingleton<CFGMananger>.Instance.GetDynamicText(647).Item1, PersonDialogPos.position, true, () =>
            {
                isShowingChat = false;
            }, null, 8, 0, ChatOffset.mid);
        }, () => { 
            MonoSingleton<LevelSceneMananger>.Instance.ShowNormalChat_AutoRecycle(MonoSingleton<CFGMananger>.Instance.GetDynamicText(648).Item1, otherDialogPos.position, true, () =>
            {
                isShowingChat = false;
            }, null, 8, 0, ChatOffset.mid);
            HCUtils.TimeTween(2, null, () => {
                ShowDialogPanel();
                oneInit = true;
                HCUtils.Show(obj_Close);
                ArrowShow();
                zhujue.ElementContent.SetBoxState(true);
                muqin.ElementContent.SetBoxState(true);
                bangfei.ElementContent.SetBoxState(true);
                muqin.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(649).Item1);
                bangfei.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(650).Item1);

                HCUtils.Show(skipButton.gameObject);
            });
        });
    }

    void ShowDialogPanel()
    {
        HCUtils.Show(dialogPanel.gameObject);
        dialogPanel.DOFade(1, 1f).SetEase(Ease.OutQuad);
    }

    void CloseDialogPanel()
    {
        dialogPanel.transform.DOLocalMoveY(-500, 0.5f).OnComplete(() => {
            HCUtils.Hide(dialogPanel.gameObject);
        }).SetEase(Ease.InBack);
    }

    void SeeAd()
    {
        // The ad ID is built from the task's achievement ID and the current level; SeeAdCallBack
        // receives the result.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_LWY_TWG.achievementID, LevelSceneMananger.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        // Only a finished ad skips the game; a failed one just logs and leaves the board as it is.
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

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    void SkipGame()
    {
        isOpenAd = false;
        if (skipButton.gameObject.activeSelf)
            HCUtils.Hide(skipButton.gameObject);
        muqin.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(643).Item1);
        bangfei.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(644).Item1);
        // grid[41] is pos[5, 6], the end cell: 41 = 6 × 6 + 5, so x = 5 and y = 6. The task is
        // completed here directly, without going through isGameOver.
        person.transform.position = grid[41].position;
        HCUtils.Hide(arrUp.gameObject);
        HCUtils.Hide(arrDown.gameObject);
        HCUtils.Hide(arrLeft.gameObject);
        HCUtils.Hide(arrRight.gameObject);
        aT_IssueTask_LWY_TWG.CompleteTask(Vector3.zero);
        HCUtils.Hide(dialogPanel.gameObject);
        dialogPanel.transform.localScale = Vector2.zero;
    }
}
