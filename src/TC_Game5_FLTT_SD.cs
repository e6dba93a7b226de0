/*
 * Runs a bucket-pouring puzzle on a game panel. Three buckets start with 5, 0 and 6 units and hold
 * at most 10, 5 and 6. A first click lifts a non-empty bucket, a second click on it lowers it
 * again, and a click on another bucket pours into that one. A pour updates values and the level
 * arrows at once. A timed tween then shows the stream with every bucket locked, returns the poured
 * bucket to rest, unlocks clicks and checks whether the first bucket holds 8. Reaching 8 opens the
 * success window and completes the linked task, and watching an ad skips to the same ending.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game5_FLTT_SD : BaseGamePanel
{
    /// <summary>
    /// Slot of the selected bucket, taken from its name. It stays set after deselection, and the
    /// pour's tween callbacks read it again.
    /// </summary>
    private int lastIndex = -1;
    /// <summary>
    /// Rest positions in tong order, used to put a poured bucket back. tong must be ordered tong1,
    /// tong2, tong3 to match the name-based slots.
    /// </summary>
    private List<Vector3> startPos = new List<Vector3>();
    /// <summary>
    /// Current fill of each slot; the capacities are fixed in ClickTong as 10, 5 and 6.
    /// </summary>
    private List<int> values = new List<int>();

    public Transform lastClick;//上一次点击的物体
    public ElementContent[] tong;
    public Transform[] arrow;
    public GameObject[] liu;
    public GameObject[] shui;
    public Transform[] endPos;

    public AT_IssueTask_FLTT_SD aT_IssueTask;

    public BoxCollider2D winTrigger;
    public Button skipButton;

    void Start()
    {
        for (int i = 0; i < tong.Length; i++)
        {
            int temp = i;
            startPos.Add(tong[temp].transform.localPosition);
        }
        values.Add(5);
        values.Add(0);
        values.Add(6);
    }

    public void ClickTong(Transform thisTrans)
    {
        #region 视频打点
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        #endregion

        if (lastClick == null)
        {

            // The slot comes from the GameObject name, so values, arrow, liu and endPos must share
            // the order tong1, tong2, tong3.
            switch (thisTrans.name)
            {
                case "tong1":
                    lastIndex = 0;
                    break;
                case "tong2":
                    lastIndex = 1;
                    break;
                case "tong3":
                    lastIndex = 2;
                    break;
                default:
                    break;
            }
            // An empty bucket cannot be picked, so nothing is lifted.
            if (values[lastIndex] == 0)
            {
                return;
            }
            thisTrans.DOLocalMoveY(thisTrans.localPosition.y + 15, 0.1f);
            lastClick = thisTrans;

        }
        else if (lastClick == thisTrans)
        {
            thisTrans.DOLocalMoveY(thisTrans.localPosition.y - 15, 0.1f);
            lastClick = null;
        }
        else
        {
            int temp = 0;
            switch (thisTrans.name)
            {
                case "tong1":
                    // A full target is refused before anything moves, which leaves the source
                    // lifted and still selected.
                    if (values[0] >= 10)
                    {
                        return;
                    }
                    #region 位置重置
                    // Moves the source bucket to the target's pour position and tilt.
                    lastClick.localPosition = endPos[0].localPosition;
                    lastClick.rotation = endPos[0].rotation;
                    #endregion
                    temp = values[0];
                    // For example, pouring tong3 (6) into tong1 (5) gives 11, which exceeds 10, so
                    // tong1 becomes 10 and tong3 keeps 1; both arrows move by 0.219 times the 5
                    // units poured.
                    values[0] += values[lastIndex];
                    if (values[0] > 10)
                    {
                        values[lastIndex] = values[0] - 10;
                        values[0] = 10;
                    }
                    else
                    {
                        values[lastIndex] = 0;
                    }
                    arrow[0].DOLocalMoveY(0.219f * (values[0] - temp) + arrow[0].localPosition.y, 0.2f);
                    arrow[lastIndex].DOLocalMoveY(arrow[lastIndex].localPosition.y - 0.219f * (values[0] - temp), 0.2f);
                    break;
                case "tong2":
                    if (values[1] >= 5)
                    {
                        return;
                    }
                    #region 位置重置
                    lastClick.localPosition = endPos[1].localPosition;
                    lastClick.rotation = endPos[1].rotation;
                    #endregion
                    temp = values[1];
                    values[1] += values[lastIndex];
                    if (values[1] > 5)
                    {
                        values[lastIndex] = values[1] - 5;
                        values[1] = 5;
                    }
                    else
                    {
                        values[lastIndex] = 0;
                    }
                    arrow[1].DOLocalMoveY(0.219f * (values[1] - temp) + arrow[1].localPosition.y, 0.2f);
                    arrow[lastIndex].DOLocalMoveY(arrow[lastIndex].localPosition.y - 0.219f * (values[1] - temp), 0.2f);
                    break;
                case "tong3":
                    if (values[2] >= 6)
                    {
                        return;
                    }
                    #region 位置重置
                    lastClick.localPosition = endPos[2].localPosition;
                    lastClick.rotation = endPos[2].rotation;
                    #endregion
                    temp = values[2];
                    values[2] += values[lastIndex];
                    if (values[2] > 6)
                    {
                        values[lastIndex] = values[2] - 6;
                        values[2] = 6;
                    }
                    else
                    {
                        values[lastIndex] = 0;
                    }
                    arrow[2].DOLocalMoveY(0.219f * (values[2] - temp) + arrow[2].localPosition.y, 0.2f);
                    arrow[lastIndex].DOLocalMoveY(arrow[lastIndex].localPosition.y - 0.219f * (values[2] - temp), 0.2f);
                    break;
                default:
                    break;
            }
            // One callback shows the source's stream and locks every bucket. The other returns the
            // source to rest, hides the stream, clears the selection, unlocks clicks and checks
            // for a win.
            HCUtils.TimeTween(2, () =>
             {
                 HCUtils.Show(liu[lastIndex]);
                 //禁用点击
                 for (int i = 0; i < tong.Length; i++)
                 {
                     tong[i].SetBoxState(false);
                 }
             }, () =>
             {
                 lastClick.localPosition = startPos[lastIndex];
                 // The rest rotation is taken as zero rather than saved the way the position is.
                 lastClick.rotation = Quaternion.Euler(Vector3.zero);
                 HCUtils.Hide(liu[lastIndex]);
                 lastClick = null;
                 //开启点击
                 for (int i = 0; i < tong.Length; i++)
                 {
                     tong[i].SetBoxState(true);
                 }

                 IsGameOver();


             });
        }
    }

    private void IsGameOver()
    {
        // Only the first bucket is checked, and it must hold exactly 8.
        if (values[0] == 8)
        {
            winTrigger.enabled = false;
            LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
             {
                 CloseWindow();
                 aT_IssueTask.CompleteTask(Vector3.zero);

             });
        }
    }

    private void SeeAd()
    {
        ADMgr.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask.achievementID, LevelSceneMananger.Instance.levelID));
    }

    void SeeAdCallBack(bool f)
    {
        // Only a successful ad view skips the puzzle; a failed one just logs.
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
        // Sets the arrows straight to fixed heights without changing values, then ends the same
        // way as a win.
        arrow[0].DOLocalMoveY(0.54f, 0.2f);
        arrow[1].DOLocalMoveY(0.116f, 0.2f);
        arrow[2].DOLocalMoveY(-0.696f, 0.2f);
        HCUtils.Hide(skipButton.gameObject);
        LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
        {
            CloseWindow();
            aT_IssueTask.CompleteTask(Vector3.zero);

        });
    }

}
