/*
 * Drives the player in the survival round each physics step. It ends the round with a retry prompt
 * when the player falls below local y -500. It lets the player pass up through anything not
 * clearly below it, pushes it upward every 1.3 s, and pulls it down in between. Touching a trigger
 * named bomb shows the exploded sprite and the same prompt. Retrying resets positions, sprites and
 * the timer and replays the countdown; declining plays the failure window and fails the task.
 */
using System.Collections.Generic;
using UnityEngine;

public class TC_WQGJ_Player_SD : MonoBehaviour
{

    public Rigidbody player;
    public Collider playerBox;
    public AT_IssueTask_WQGJ_SD aT_IssueTask_WQGJ_SD;
    public TC_Game3_WQGJ_SD tC_Game3_WQGJ_SD;
    public List<SpriteRenderer> bomb;
    public Sprite bombStartSpr, bombSpr;

    private float timer;

    /// <summary>
    /// Set when a round ends; it halts every check and force below until GameAgain's countdown
    /// finishes.
    /// </summary>
    bool isStop;
    private void FixedUpdate()
    {
        if (isStop)
        {
            return;
        }

         

        if (player.transform.localPosition.y < -500)
        {
            isStop = true;
            tC_Game3_WQGJ_SD.Z_Stop();
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "胜败乃兵家常事， 您要重新来过吗？", -1);
        }

        Collider[] cols;
        // The overlap box has half-size (1, 1, 0) around the player.
        cols = Physics.OverlapBox(transform.position, Vector2.one);
        for (int i = 0; i < cols.Length; i++)
        {

            if (cols[i] == playerBox)
            {
                continue;
            }
            else if (cols[i].name == "bomb")
            {
                continue;
            }

            // A collider counts as below when its local y + 45 is under the player's local y - 15,
            // i.e. more than 60 lower; e.g. player 100 and platform 30 give 75 < 85, so collision
            // stays on. Anything else is ignored so the player can rise through it.
            if (cols[i].transform.localPosition.y +45 < playerBox.transform.localPosition.y-15)
            {
                Physics.IgnoreCollision(playerBox, cols[i], false);
            }
            else
            {
                
                if (cols[i].name == "di")
                {
                    Debug.Log(cols[i].transform.localPosition.y + 45 + "_______" + cols[i].name + "|||||||" + (playerBox.transform.localPosition.y - 15) + "_______" + playerBox.name);

                }
                Debug.Log("忽略————————"+cols[i].name);

                Physics.IgnoreCollision(playerBox, cols[i], true);
            }
        }


        // Every 1.3 s of physics time the player gets an upward force of 180 with a click sound;
        // between pushes it is moved down one unit per second.
        if (timer >= 1.3f)
        {
            timer = 0; 
            Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
            player.AddForce(Vector2.up * 180);
        }
        else
        {
            timer += Time.fixedDeltaTime;
            player.MovePosition(player.position + Vector3.down * Time.fixedDeltaTime);
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "bomb")
        {
            SpriteRenderer spr = other.GetComponent<SpriteRenderer>();
            spr.sprite = bombSpr;
            bomb.Add(spr);

            isStop = true;
            tC_Game3_WQGJ_SD.Z_Stop();
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, CloseGame, "胜败乃兵家常事， 您要重新来过吗？", -1);
        }
    }

    private void CloseGame()
    {
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() => 
        {
            tC_Game3_WQGJ_SD.CloseWindow();
        //播失败动效，1s后触发TaskManualFail功能
        aT_IssueTask_WQGJ_SD.TaskManualFail();
        }, "");
    }

    private void GameAgain()
    {
        //回到开始游戏的位置
        tC_Game3_WQGJ_SD.RefishGame();
        //刷新炸弹上绳子
        for (int i = 0; i < bomb.Count; i++)
        {
            bomb[i].sprite = bombStartSpr;
        }
        bomb.Clear();
        timer = 0;
        MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.35f, () =>
        {
            isStop = false;
            tC_Game3_WQGJ_SD.Z_Play();
        });
    }
}
