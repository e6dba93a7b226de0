/*
 * Runs a note-chaining puzzle in which each clicked note must share an index or a colour with the
 * previous one. Once a link is accepted, the earlier note is hidden. SetNoteClick keeps the chain
 * end in lastNote and the number of accepted notes in count, and completes the task when count
 * reaches 10. A broken link opens the fail window, whose retry calls GameAgain to show every note
 * again. SetNote shows the parent object that holds the notes.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-note data read by the panel: index and color decide whether two notes link, and isTrue marks
/// a note that joined a chain.
/// </summary>
public class TC_Game2_L3_Note_TWG : MonoBehaviour
{
    public int index;
    public string color;
    public bool isTrue = false;
    public string effectAudioClipName;
}

public class TC_Game2_L3_TWG : BaseGamePanel
{
    public AT_IssueTask_RCZB_TWG aT_IssueTask_RCZB_TWG;

    public GameObject notePar;

    public TC_Game2_L3_Note_TWG[] notes;

    public AT_ClickDoor13_TWG aT_ClickDoor13_TWG;

    public Button skipButton;

    private bool isPropShow;

    int count = 0;
    /// <summary>
    /// Last accepted note of the current chain, or null when a new chain starts.
    /// </summary>
    TC_Game2_L3_Note_TWG lastNote = null;

    public void SetNote()
    {
        HCUtils.Show(notePar);
    }

    public void SetNoteClick(TC_Game2_L3_Note_TWG thisNote)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // Clicking the same note again is ignored, though the click sound has already played.
        if (lastNote == thisNote)
        {
            return;
        }
        // Every new click counts, including the first of a chain; a mismatched click is taken back below.
        count++;
        thisNote.transform.DOScale(2.5f, 0.5f).SetEase(Ease.OutBack);

        if (lastNote == null)
        {
            lastNote = thisNote;
            return;
        }
        else
        {
            // Example: a note with index 2 and "red" links to one with index 2 and "blue", or to
            // one with index 5 and "red", but not to one with index 5 and "blue".
            if (lastNote.index == thisNote.index || lastNote.color == thisNote.color)
            {
                lastNote.isTrue = true;
                thisNote.isTrue = true;
                // The earlier note is hidden so it cannot be clicked again, and the new note
                // becomes the end of the chain.
                HCUtils.Hide(lastNote.gameObject);
                lastNote = thisNote;
            }
            else
            {
                if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
                HCUtils.TimeTween(0.3f, null,
                    () =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                    {
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, 638, aT_IssueTask_RCZB_TWG.achievementID);
                    }, 639, aT_IssueTask_RCZB_TWG.achievementID);
                    });

                // After a mismatch the chain restarts from nothing; count drops the mismatched
                // click and keeps the rest until GameAgain.
                lastNote = null;
                count--;
                return;
            }
        }

        // This check runs only after a link, so a first click never completes the game. With count
        // starting at 0, the tenth note of an unbroken chain finishes it.
        if (count == 10)
        {
            for (int i = 0; i < notes.Length; i++)
            {
                HCUtils.Hide(notes[i].gameObject);
            }
            if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
            aT_IssueTask_RCZB_TWG.CompleteTask(Vector3.zero);
        }

    }
    void GameAgain()
    {
        // lastNote needs no reset here because the fail path that leads to GameAgain has already
        // set it to null.
        count = 0;
        for (int i = 0; i < notes.Length; i++)
        {
            var n = notes[i];
            n.isTrue = false;
            // Notes return at once (duration 0) to scale 2 from the 2.5 applied on click.
            n.transform.DOScale(2, 0);
            HCUtils.Show(n.gameObject);
        }
        HCUtils.Show(skipButton.gameObject);
    }

    private void CloseGame()
    {
        // Every note is hidden before the task is marked as manually failed.
        for (int i = 0; i < notes.Length; i++)
        {
            HCUtils.Hide(notes[i].gameObject);
        }
        aT_IssueTask_RCZB_TWG.TaskManualFail();
    }

    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);

        if (aT_IssueTask_RCZB_TWG.isTrigger[2])
        {
            HCUtils.TimeTween(0.35f, null, () => { HCUtils.Show(skipButton.gameObject); });
        }
    }

    public override void CloseWindow()
    {
        if (obj_Close != null) HCUtils.Hide(obj_Close);
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
         {
             HCUtils.Hide(zhezhao);
             HCUtils.Hide(main);
             closeAc?.Invoke();
             MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
             aT_ClickDoor13_TWG.openIndex = 3;
         });

        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
    }

    public void Z_MoveLevel(int index)
    {
        aT_IssueTask_RCZB_TWG.finishElement.Hide();
        aT_IssueTask_RCZB_TWG.finishElement.ElementContent.SetL_ClickAction(aT_IssueTask_RCZB_TWG.TaskGot);
        aT_IssueTask_RCZB_TWG.finishElement.SetLocalPositionZ(-5);
        aT_IssueTask_RCZB_TWG.ChangeATElementState(false);
        aT_IssueTask_RCZB_TWG.triggerEle_TWG[this.gameID + index - 1].Init_Chat(false, "");
        CloseWindow();
        HCUtils.TimeTween(0.5f, null, () => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(this.gameID + index); });
    }

    void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_RCZB_TWG.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID, true));
    }

    void SeeAdCallBack(bool f)
    {
        // A failed ad leaves the game unchanged.
        if (f)
        {
            SkipGame();
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }

    void SkipGame()
    {
        // Skipping hides all notes and completes the task without any chain.
        if (skipButton.gameObject.activeSelf) HCUtils.Hide(skipButton.gameObject);
        for (int i = 0; i < notes.Length; i++)
        {
            HCUtils.Hide(notes[i].gameObject);
        }
        aT_IssueTask_RCZB_TWG.CompleteTask(Vector3.zero);
    }
}
