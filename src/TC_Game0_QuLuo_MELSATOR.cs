/*
 * Runs a timed note game with 25 notes under song_parent, grouped into ten rows by indexs. Each
 * note is of type 0 or 1, and the player must press the mussel button for type 0 or the crocodile
 * button for type 1 while the pointer passes the note. TriggerGame wires the buttons and, after a
 * chat bubble and a countdown, calls InitGame. MovePointer then chains two tweens per note and
 * advances row by row. isOk gates all play and is cleared on failure, success or a skip, and each
 * failure offers a retry through InitGame or a give-up that fails the task.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game0_QuLuo_MELSATOR : BaseGamePanel
{
    public Transform pointer;
    public Transform song_parent;
    public AT_TriggerElement crocodile;
    public AT_TaskItem mussel;
    public Transform skip_btn;
    public GameObject wait_obj;
    public Button crocodile_btn;
    public Button mussel_btn;
    /// <summary>
    /// Note type per song_parent child index: 0 is drawn red and answered by the mussel button, and
    /// 1 is drawn green and answered by the crocodile button.
    /// </summary>
    private int[] song_types = new int[] {0,1,0,1,0,
        1,1,0,1,0,
        1,1,0,1,0,
        1,0,1,0,0,
        1,0,1,0,1 };
    private Vector3 initPos = new Vector3(-250, 105);

    /// <summary>
    /// Each inner list holds the child indices of one row; rows have two to four notes and together
    /// cover 0 to 24 once each.
    /// </summary>
    private List<List<int>> indexs = new List<List<int>>()
    {
        new List<int>(){ 0,1},
        new List<int>(){ 2,3,4,5},
        new List<int>(){ 6,7},
        new List<int>(){ 8,9},
        new List<int>(){ 10,11,12},
        new List<int>(){ 13,14,15},
        new List<int>(){ 16,17},
        new List<int>(){ 18,19 },
        new List<int>(){ 20,21},
        new List<int>(){ 22,23,24},
    };

    /// <summary>
    /// One entry per note index: column 0 is where the pointer starts crossing the note and column
    /// 1 is where it ends, in the pointer's local space.
    /// </summary>
    private Vector3[,] moves = new Vector3[,]
    {
        { new Vector3(-225,109,0),new Vector3(-182,117,0)},
        { new Vector3(-146,122,0),new Vector3(-101,131,0)},
        { new Vector3(-164,52,0),new Vector3(-120,60,0)},
        { new Vector3(-95,63,0),new Vector3(-72,68,0)},
        { new Vector3(-40,73,0),new Vector3(4,81,0)},
        { new Vector3(29,84,0),new Vector3(52,87,0)},
        { new Vector3(-224,112,0),new Vector3(-159,124,0)},
        { new Vector3(-136,126,0),new Vector3(-91,136,0)},
        { new Vector3(-102,62,0),new Vector3(-38,73,0)},
        { new Vector3(-14,76,0),new Vector3(51,90,0)},
        { new Vector3(-225,111,0),new Vector3(-158,123,0)},
        { new Vector3(-128,128,0),new Vector3(-62,138,0)},
        { new Vector3(-39,142,0),new Vector3(6,150,0)},
        { new Vector3(-175,50,0),new Vector3(-110,60,0)},
        { new Vector3(-81,65,0),new Vector3(-17,79,0)},
        { new Vector3(7,82,0),new Vector3(49,91,0)},
        { new Vector3(-224,113,0),new Vector3(-180,120,0)},
        { new Vector3(-158,123,0),new Vector3(-94,135,0)},
        { new Vector3(-82,65,0),new Vector3(-38,72,0)},
        { new Vector3(-15,77,0),new Vector3(50,90,0)},
        { new Vector3(-222,113,0),new Vector3(-159,124,0)},
        { new Vector3(-125,130,0),new Vector3(-59,141,0)},
        { new Vector3(-173,50,0),new Vector3(-107,61,0)},
        { new Vector3(-74,67,0),new Vector3(-52,71,0)},
        { new Vector3(-29,75,0),new Vector3(-15,84,0)},
    };

    /// <summary>
    /// current_row indexes indexs and row_idx the note within that row; together they pick the note
    /// the pointer is on.
    /// </summary>
    private int current_row;
    private AT_Issue_QL_MELSATOR taskComp;
    private Tween tween;
    private int row_idx;
    /// <summary>
    /// isSelectSingRole records that the current note was answered; isCanSelectRole is true only
    /// until that answer, so a second press on the same note is treated as a failure.
    /// </summary>
    private bool isSelectSingRole;
    private bool isCanSelectRole;
    private bool isOk;

    public void TriggerGame(AT_Issue_QL_MELSATOR comp)
    {
        taskComp = comp;
        HCUtils.Hide(obj_Close);
        // The 2-second chat and the 4-second countdown are both scheduled now, so the bubble shows
        // before the countdown opens.
        HCUtils.TimeTween(2.0f, null, () =>
        {
            NormalChatModel chatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
            chatModel.chatStrDuringTime = 2.0f;
            chatModel.ShowChat(mussel.ChatPos.position, "好的", (NormalChatModel model) => {
                model.InPool(0.0f);
            }, null, 1, mussel.chatOffset);
        });
        HCUtils.TimeTween(4.0f, null, () =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () =>
            {
                InitGame();
            });
        });
        mussel.ElementContent.SetBoxState(false);
        crocodile.ElementContent.SetBoxState(false);
        HCUtils.Hide(crocodile.TaskIconPos);
        // The argument is compared with the note type in SelectRoleSing.
        mussel_btn.onClick.AddListener(() => 
        {
            SelectRoleSing(0);
        });
        crocodile_btn.onClick.AddListener(() => 
        {
            SelectRoleSing(1);
        });
    }

    /// <summary>
    /// Shows each note of the row and colours it by type; the sprite is left as it is set in the
    /// scene.
    /// </summary>
    private void UpdateSongOfRow(int idx)
    {
        List<int> rows = indexs[idx];
        for (int i = 0; i < rows.Count; i++)
        {
            Transform t = song_parent.GetChild(rows[i]);
            HCUtils.Show(t);
            t.GetComponent<Image>().color = song_types[rows[i]] == 0 ? new Color(202.0f / 255, 66.0f / 255, 66.0f / 255) : new Color(92.0f / 255, 202.0f / 255, 111.0f / 255);
        }
    }

    private void HideSongOfRow(int idx = -1)
    {
        // A negative index hides every child of song_parent rather than a single row.
        if (idx < 0)
        {
            for (int i = 0; i < song_parent.childCount; i++)
            {
                HCUtils.Hide(song_parent.GetChild(i));
            }
        }
        else
        {
            List<int> rows = indexs[idx];
            for (int i = 0; i < rows.Count; i++)
            {
                Transform t = song_parent.GetChild(rows[i]);
                HCUtils.Hide(t);
            }
        }

    }

    private void InitGame()
    {
        // Clears notes left from a previous attempt, then shows the first two rows so the next row
        // is visible ahead; the recolouring in UpdateSongOfRow undoes FailShow's black.
        HideSongOfRow(-1);
        current_row = 0;
        row_idx = 0;
        HCUtils.Show(wait_obj);
        UpdateSongOfRow(0);
        UpdateSongOfRow(1);
        HCUtils.Show(pointer);
        HCUtils.Show(skip_btn);
        isOk = true;
        isCanSelectRole = false;
        // isOk must be set before this call, since MovePointer returns at once when it is false.
        MovePointer();
    }

    private void MovePointer()
    {
        if (!isOk)
        {
            return;
        }
        isSelectSingRole = false;
        isCanSelectRole = true;
        // Both buttons show the sprite of the note the pointer is about to cross.
        mussel_btn.transform.GetChild(1).GetComponent<Image>().sprite = song_parent.GetChild(indexs[current_row][row_idx]).GetComponent<Image>().sprite;
        crocodile_btn.transform.GetChild(1).GetComponent<Image>().sprite = song_parent.GetChild(indexs[current_row][row_idx]).GetComponent<Image>().sprite;
        HCUtils.Show(mussel_btn.transform);
        HCUtils.Show(crocodile_btn.transform);
        List<int> rows = indexs[current_row];
        // At the start of each row the pointer jumps 30 units left of and 5 units below the first
        // note's start, so it slides into the note; within a row it continues from where the
        // previous note ended.
        if (row_idx == 0)
        {
            pointer.localPosition = moves[rows[0],0] - new Vector3(30,5);
        }

        // The first tween reaches the note's start in 1.5 s and the second crosses the note in 2
        // s; a press at any time during either tween answers this note.
        tween = pointer.DOLocalMove(moves[rows[row_idx], 0], 1.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
         {
             // wait_obj covers only the first approach after InitGame.
             if (wait_obj.activeSelf)
             {
                 HCUtils.Hide(wait_obj);
             }
             tween = pointer.DOLocalMove(moves[rows[row_idx], 1], 2f).SetEase(Ease.InOutQuad).OnComplete(()=> 
             {
                 // Reaching the end of the note without an answer fails the game.
                 if (!isSelectSingRole)
                 {
                     tween.Kill();
                     FailShow();
                     HCUtils.Hide(skip_btn);
                     isOk = false;
                     HCUtils.Hide(mussel_btn.transform);
                     HCUtils.Hide(crocodile_btn.transform);
                     MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => 
                     {
                         MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() => 
                         {
                             MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () =>
                             {
                                 InitGame();
                             });
                         }, () => {
                             taskComp.TaskManualFail();
                             HCUtils.Show(obj_Close);
                         },2215 );
                     },2216);
                     return;
                 }
                 // Example: in row 1 (notes 2 to 5), after note 5 row_idx becomes 4, which equals
                 // the row length, so it wraps to 0 and current_row becomes 2.
                 row_idx++;
                 if (row_idx == rows.Count)
                 {
                     row_idx = 0;
                     current_row++;
                     // Finishing all ten rows is a win.
                     if (current_row == indexs.Count)
                     {
                         isOk = false;
                         HCUtils.Hide(skip_btn);
                         MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(new TweenCallback(() => 
                         {
                             taskComp.CompleteTask(Vector3.zero);
                             SuccessGame();
                         }));
                         return;
                     }
                     // Keeps two rows visible, the one being played and the next, and hides the
                     // finished row.
                     if (current_row + 1 < indexs.Count)
                     {
                         UpdateSongOfRow(current_row + 1);
                     }
                     HideSongOfRow(current_row - 1);
                 }
                 // Recursing from OnComplete starts the next note's tweens; the chain stops only
                 // through the returns above or when isOk turns false.
                 MovePointer();
             });
         });
    }

    private void SelectRoleSing(int idx)
    {
        if (!isOk)
        {
            return;
        }

        HCUtils.Hide(mussel_btn.transform);
        HCUtils.Hide(crocodile_btn.transform);

        int songType = song_types[indexs[current_row][row_idx]];

        // A press after this note has already been answered counts as a failure.
        if (!isCanSelectRole)
        {
            HCUtils.Hide(skip_btn);
            isOk = false;
            FailShow();
            tween.Kill();
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () =>
                    {
                        InitGame();
                    });
                }, () => {
                    taskComp.TaskManualFail();
                    HCUtils.Show(obj_Close);
                }, 2215);
            },2216);
        }

        // A match only marks the note as answered; the row advance happens in MovePointer's
        // completion callback.
        if (idx == songType)
        {
            isCanSelectRole = false;
            isSelectSingRole = true;
        }
        else
        {
            FailShow();
            HCUtils.Hide(skip_btn);
            isOk = false;
            tween.Kill();
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0, () =>
                    {
                        InitGame();
                    });
                }, () => {
                    taskComp.TaskManualFail();
                    HCUtils.Show(obj_Close);
                },2215);
            },2216);
        }
    }

    public void OnClickSkipButton()
    {
        // The ad id comes from the task's achievement id and the current level id.
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack,10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            isOk = false;
            // Pausing stops the running tween before it completes, so its callback cannot still
            // fail or advance the game.
            tween.Pause();
            HCUtils.Hide(skip_btn.gameObject);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(new TweenCallback(() => 
            {
                taskComp.CompleteTask(Vector3.zero);
                SuccessGame();
            }), taskComp.achievementID);
        }
    }

    private void FailShow()
    {
        // Blacking out every note signals the failure; UpdateSongOfRow restores the colours on
        // retry.
        for (int i = 0; i < song_parent.childCount; i++)
        {
            song_parent.GetChild(i).GetComponent<Image>().color = new Color(0,0,0);
        }
    }

    private void SuccessGame()
    {
        // On success the crocodile's box and task icon come back and both answer buttons are
        // hidden.
        crocodile.ElementContent.SetBoxState(true);
        HCUtils.Show(crocodile.TaskIconPos);
        HCUtils.Hide(mussel_btn.gameObject);
        HCUtils.Hide(crocodile_btn.gameObject);
    }
}
