/*
 * Moves one food item down its column while the game runs and judges it once it reaches the catch
 * band. The food is caught only if its column is the game's current column. It must also match the
 * current progress step. Steps 4 and 5 accept foods 4 and 5 in either order, and fourthlyIndex
 * records which came first.
 */
using UnityEngine;
using DG.Tweening;

public class TC_Drop_BQLJS_HZ : MonoBehaviour
{
    /// <summary>
    /// 下降速度
    /// </summary>
    public float speed = 10;
    /// <summary>
    /// 食物类型
    /// </summary>
    public int foodType = -1;

    /// <summary>
    /// Taken from the parent in Start; the game state is reached through the manager's game
    /// reference.
    /// </summary>
    TC_DropMgr_BQLJS_HZ tC_DropMgr_BQLJS_HZ;

    [HideInInspector]
    public bool isOnlyOne = true;

    private void Start()
    {
        tC_DropMgr_BQLJS_HZ = transform.parent.GetComponent<TC_DropMgr_BQLJS_HZ>();
    }

    private void Update()
    {
        if (tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.isStartGame)
        {
            Drop();
        }
    }

    private void Drop()
    {
        // Below local y -600 the item has fallen past the catch band, so it is hidden and returned
        // to the column origin to be respawned.
        if (transform.localPosition.y > -600)
        {
            transform.Translate(Vector2.down * Time.deltaTime * speed);
        }
        else
        {
            HCUtils.Hide(transform);
            transform.localPosition = Vector3.zero;
        }

        // The catch band is y strictly between -586 and -558, just above the -600 reset. isOnlyOne
        // is set by the manager at spawn and cleared here, so one fall is judged at most once.
        if (tC_DropMgr_BQLJS_HZ.posIndex == tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.currentIndex &&
            transform.localPosition.y < -558 && transform.localPosition.y > -586 && isOnlyOne)
        {
            // A caught item disappears and goes back to the origin whether the catch succeeds or
            // fails.
            isOnlyOne = false;
            HCUtils.Hide(transform);
            transform.localPosition = Vector3.zero;
            //第四个和第五个可以换位置
            if (tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.progressIndex == 4)
            {

                if (foodType == 4)
                {
                    tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.ShowAppointTianTong(4);//显示指定顺序的甜筒

                    tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.fourthlyIndex = 4;//优先选择操作第四个食物，然后操作第五个食物
                }
                else if (foodType == 5)
                {
                    tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.ShowAppointTianTong(5);//显示指定顺序的甜筒

                    tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.fourthlyIndex = 5;//优先选择操作第五个食物，然后操作第四个食物

                }
                else
                {
                    //该任务失败了
                    tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.GameFail();
                }

                // The return skips the general check below, where food 5 would fail against
                // progressIndex 4.
                return;
            }
            else if (tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.progressIndex == 5)
            {
                //判断是第四个还是第五个，判断食物

                if (tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.fourthlyIndex == 4)
                {
                    if (foodType != 5)
                    {
                        tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.GameFail();
                    }
                    else
                        tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.ShowAppointTianTong(5);//显示指定顺序的甜筒
                }
                else if (tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.fourthlyIndex == 5)
                {
                    if (foodType != 4)
                    {
                        tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.GameFail();
                    }
                    else
                        tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.ShowAppointTianTong(4);//显示指定顺序的甜筒
                }

                return;
            }

            // Every other step needs an exact match: at step 2 only food type 2 passes, plays the
            // iceCream sound and shows the next cone.
            if (foodType == tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.progressIndex)
            {
                MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("iceCream");
                tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.ShowTianTong();
            }
            else
            {
                //该任务失败了
                tC_DropMgr_BQLJS_HZ.tC_Game2_BQLJS_HZ.GameFail();
            }
        }
    }
}
