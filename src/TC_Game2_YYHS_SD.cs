/*
 * Grid maze: the marker starts at column 0, row 4 and moves one cell per arrow press. Before each
 * move, the current cell's state code from the level data decides whether that side is closed, and
 * the grid edges (columns 0 to 16, rows 0 to 11) also stop it. Reaching column 16, row 2 plays the
 * success window and completes the task. A finished ad skips straight to that ending with the
 * marker placed on yuhe.
 */
using UnityEngine;

public class TC_Game2_YYHS_SD : BaseGamePanel
{

    public Level_SD_Data level_SD_Data;
    Level_YYHS_SD level_YYHS_SD;
    public AT_IssueTask_YYHS_SD aT_IssueTask_YYHS_SD;
    public RectTransform player;
    public RectTransform yuhe;
    Vector3 startPos;
    /// <summary>
    /// horizontalFloat is used for vertical steps of 39 and verticalFloat for horizontal steps of
    /// 38, in anchored units.
    /// </summary>
    int horizontalFloat = 39;
    int verticalFloat = 38;
    int posX;//x
    int posY;//y


    public UnityEngine.UI.Button skipButton;

    private void Start()
    {
        level_YYHS_SD = level_SD_Data.level_YYHS_SD;
        startPos = player.position;
        posX = 0;
        // Z_UP increases the row and moves the marker up, so rows count from the bottom.
        posY = 4;

    }

    public void Z_UP()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // The cell is read before the bounds test, so posX and posY must already index a valid row
        // and column of the data.
        int needIntercept = level_YYHS_SD.yyhsCFG[posY].state[posX];
        // Codes 2, 5, 6 and 10 close the upward side; 10 also closes the downward side, so a cell
        // with 10 allows only sideways moves.
        if (posY >= 11 || needIntercept == 2 || needIntercept == 5 || needIntercept == 6 || needIntercept == 10)
        {
            return;
        }
        posY += 1;
        player.anchoredPosition = player.anchoredPosition + Vector2.up * horizontalFloat;
        IsGameOver();
    }

    public void Z_DOWN()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        int needIntercept = level_YYHS_SD.yyhsCFG[posY].state[posX];
        if (posY <= 0 || needIntercept == 4 || needIntercept == 7 || needIntercept == 8 || needIntercept == 10)
        {
            return;
        }
        posY -= 1;
        player.anchoredPosition = player.anchoredPosition + Vector2.down * horizontalFloat;
        IsGameOver();


    }

    public void Z_LEFT()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        int needIntercept = level_YYHS_SD.yyhsCFG[posY].state[posX];
        // Left is closed by 1, 5, 7 or 9, so 5 also closes up and 7 also closes down.
        if (posX <= 0 || needIntercept == 1 || needIntercept == 5 || needIntercept == 7 || needIntercept == 9)
        {
            return;
        }
        posX -= 1;
        player.anchoredPosition = player.anchoredPosition + Vector2.left * verticalFloat;
        IsGameOver();


    }

    public void Z_RIGHT()
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        int needIntercept = level_YYHS_SD.yyhsCFG[posY].state[posX];
        if (posX >= 16 || needIntercept == 3 || needIntercept == 6 || needIntercept == 8 || needIntercept == 9)
        {
            return;
        }
        posX += 1;
        player.anchoredPosition = player.anchoredPosition + Vector2.right * verticalFloat;
        IsGameOver();
    }

    private void IsGameOver()
    {
        // The goal cell, checked after every move that succeeds.
        if (posX == 16 && posY == 2)
        {
            //播胜利动效，1s后触发CompleteTask功能         
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => {
                CloseWindow();
                aT_IssueTask_YYHS_SD.CompleteTask();
            });
        }
    }


    /// <summary>
    /// 看广告
    /// </summary>
    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(aT_IssueTask_YYHS_SD.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    /// <summary>
    /// 看广告回调
    /// </summary>
    /// <param name="f"></param>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            //看完广告进行跳过操作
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


    private void SkipGame()
    {
        player.anchoredPosition = yuhe.anchoredPosition;
        HCUtils.Hide(skipButton.gameObject);
        //播胜利动效，1s后触发CompleteTask功能
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => { 
            CloseWindow();
            aT_IssueTask_YYHS_SD.CompleteTask();
        });
    }

}
