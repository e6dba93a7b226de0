/*
 * Runs a three-jump timing game. The first click on triggerEle shows its chat and, after a 3s
 * wait, starts a pointer sliding back and forth; each later click stops the pointer and jumps
 * along a prebuilt three-point path. If the pointer's local x is at or below that of
 * zhizhen_Tran[2], the jump lands on the next movePos. Otherwise it follows a fall path to
 * fallPos, and FallWater opens the fail windows, where GameAgain restarts from the first jump.
 * After three good jumps finishElement appears, and TaskGot later turns the click into a plain
 * chat line.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskBase_FHD_FHGZ : AT_TaskBase
{
    [Space(20)]
    public ChatElement_FHD_FHGZ triggerEle;
    public Transform zhizhen;
    public Transform[] zhizhen_Tran;
    public Transform[] movePos;
    public Transform[] midPos;
    public Transform[] fallPos;
    public GameObject[] zhedang_zhuzi;
    public Sprite fallSprite;
    public Sprite startSprite;
    public Transform fallPerson;

    /// <summary>
    /// Landing paths: jump i runs from the previous landing (startPos for the first jump) through
    /// midPos[i] to movePos[i].
    /// </summary>
    private Vector3[] path0;
    private Vector3[] path1;
    private Vector3[] path2;
    private Vector3 startPos;
    
    /// <summary>
    /// Fall paths share each jump's start and midpoint but end at fallPos[i].
    /// </summary>
    private Vector3[] pathFall0;
    private Vector3[] pathFall1;
    private Vector3[] pathFall2;
    
    /// <summary>
    /// Counts trigger clicks. A value of 1 is the intro click; anything higher is a jump.
    /// </summary>
    private int clickTimes;
    private Tween tween;
    /// <summary>
    /// Number of good jumps so far, which is also the index of the next path.
    /// </summary>
    private int jumpTimes;
    
    private void Start()
    {
        startPos = triggerEle.transform.position;
        
        path0 = new Vector3[]
        {
            startPos,
            midPos[0].position,
            movePos[0].position,
        };
        
        path1 = new Vector3[]
        {
            movePos[0].position,
            midPos[1].position,
            movePos[1].position,
        };
        
        path2 = new Vector3[]
        {
            movePos[1].position,
            midPos[2].position,
            movePos[2].position,
        };

        pathFall0 = new Vector3[]
        {
            startPos,
            midPos[0].position,
            fallPos[0].position,
        };
        
        pathFall1 = new Vector3[]
        {
            movePos[0].position,
            midPos[1].position,
            fallPos[1].position,
        };
        
        pathFall2 = new Vector3[]
        {
            movePos[1].position,
            midPos[2].position,
            fallPos[2].position,
        };
        
        // Loops forever as a yoyo between the pointer's current local x and zhizhen_Tran[1]'s,
        // taking 2s each way after a 0.3s delay. It stays paused until StartTiao plays it.
        tween = zhizhen.DOLocalMoveX(zhizhen_Tran[1].localPosition.x, 2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(0.3f);
        tween.Pause();
        
        triggerEle.ElementContent.SetL_ClickAction(() =>
        {
            clickTimes ++;
            if (clickTimes == 1)
            {
                // Clicks stay off through the chat and the 3s wait, so no jump can start early.
                triggerEle.ElementContent.SetBoxState(false);
                triggerEle.ShowChat();
                StartTiao();
                return;
            }
            
            if (clickTimes > 1)
            {
                // Pausing freezes the pointer, so MovePeople reads its position at the moment of
                // the click.
                tween.Pause();
                MovePeople(jumpTimes);
            }
        });
    }

    private void StartTiao()
    {
        // Waits 3s, then shows the pointer's parent, runs the pointer and reopens clicks.
        HCUtils.TimeTween(3f,null,()=>
        {
            zhizhen.parent.gameObject.Show();
            tween.Play();
            triggerEle.ElementContent.SetBoxState(true);
        });
    }

    private void MovePeople(int index)
    {
        // An index of 3 or more does nothing, so clicks after the third good jump have no effect.
        if (index < 3)
        {
            // A smaller local x wins. With a threshold of 0.5, a pointer at 0.2 lands and one at
            // 0.7 falls.
            if (zhizhen.localPosition.x <= zhizhen_Tran[2].localPosition.x)
            {
                triggerEle.ElementContent.SetBoxState(false);
                if (index == 0)
                {
                    triggerEle.transform.DOPath(path0,0.3f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        triggerEle.ElementContent.SetBoxState(true);
                    });
                }
                else if (index == 1)
                {
                    triggerEle.transform.DOPath(path1,0.3f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        triggerEle.ElementContent.SetBoxState(true);
                    });
                }
                else if (index == 2)                
                {
                    triggerEle.transform.DOPath(path2,0.4f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        triggerEle.ElementContent.SetBoxState(true);
                    });
                }
                
                // Counted immediately, so the delayed check below already sees the new total.
                jumpTimes++;
                HCUtils.TimeTween(0.3f,null,()=>
                {
                    if (jumpTimes < 3)
                    {
                        tween.Play();
                    }
                    else
                    {
                        zhizhen.parent.gameObject.Hide();
                        triggerEle.ElementContent.SetBoxState(false);
                        finishElement.Show();
                    }
                    triggerEle.ElementContent.SetBoxState(true);
                });
            }
            else
            {
                // Shows the blocker for this jump. This needs at least three entries, and
                // GameAgain hides them all.
                zhedang_zhuzi[index].Show();
                triggerEle.ElementContent.SetBoxState(false);
                if (index == 0)
                {
                    triggerEle.transform.DOPath(pathFall0,0.3f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        FallWater(index);
                    });
                }
                else if (index == 1)
                {
                    triggerEle.transform.DOPath(pathFall1,0.3f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        FallWater(index);
                    });
                }
                else if (index == 2)                
                {
                    triggerEle.transform.DOPath(pathFall2,0.4f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        FallWater(index);
                    });
                }
            }
        }
    }

    private void FallWater(int index)
    {
        // Swaps in the fall sprite at full opacity and hides the first child; GameAgain undoes all
        // three changes.
        triggerEle.ElementContent.SprteR.sprite = fallSprite;
        triggerEle.ElementContent.SprteR.color = new Color(1, 1, 1, 1);
        triggerEle.ElementContent.transform.GetChild(0).gameObject.Hide(); 
        tween.Pause();
        zhizhen.parent.gameObject.Hide();
        // When entry 2 of the achievement info is already complete, no fail window opens and the
        // fallen figure is placed straight away.
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[2])
        {
            triggerEle.gameObject.Hide();
            fallPerson.localScale = Vector3.one * 0.45f;
            fallPerson.transform.position = fallPos[index].position;
        }
        else
        {
            // 1027 and 1026 are passed as given. The second window offers GameAgain or ending the
            // task, and ending places the fallen figure the same way.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                //玩家点击回到过去
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(GameAgain, () =>
                {//玩家点击结束游戏
                    TaskManualFail();
                    triggerEle.gameObject.Hide();
                    fallPerson.localScale = Vector3.one * 0.45f;
                    fallPerson.transform.position = fallPos[index].position;
                },1026,achievementID);//玩家点击回到过去
                
            },1027,achievementID);//loading窗口
        }
    }

    /// <summary>
    /// clickTimes becomes 1 so the next click counts as a jump rather than the intro, and jumpTimes
    /// becomes 0 so that jump uses path0. The pointer resumes from wherever it was paused.
    /// </summary>
    private void GameAgain()
    {
        triggerEle.transform.position = startPos;
        zhizhen.parent.gameObject.Show();
        tween.Play();
        clickTimes = 1;
        jumpTimes = 0;

        for (int i = 0; i < zhedang_zhuzi.Length; i++)
        {
            zhedang_zhuzi[i].gameObject.Hide();
        }
        
        triggerEle.ElementContent.SetBoxState(true);
        triggerEle.ElementContent.SprteR.sprite = startSprite;
        triggerEle.ElementContent.transform.GetChild(0).gameObject.Show();
        // An alpha of 0.003921569 is 1/255, which leaves the sprite nearly invisible while the
        // first child shows again.
        triggerEle.ElementContent.SprteR.color = new Color(1, 1, 1, 0.003921569f);
    }
    
    public override void TaskGot()
    {
        base.TaskGot();
        // Replaces the jump handler, so further clicks only show dynamic text 1028.
        triggerEle.ElementContent.SetL_ClickAction(() =>
        {
            triggerEle.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1028).Item1);
        });
    }
}
