/*
 * Route-following panel: an NPC walks ahead along targetPoss2 while the role follows targetPoss
 * one leg at a time. At each corner the player must press the turn button listed in truns to start
 * the role's next leg, and each role arrival starts the NPC's next leg and shows that corner's
 * arrow and the buttons. After the third correct turn the NPC leaves through the door animation,
 * and the role's arrival at the last point completes at_comp's task two seconds later. CloseWindow
 * then hands control to the new-guide flow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using Spine.Unity;

/*
 挽路
 */
public class Game1_JiNian2_TC : BaseGamePanel
{
    public AT_TaskItem_NewGuide npc;
    public AT_TaskItem_NewGuide a_fei;
    public HCUvPlay_Image door_image;
    public List<Button> turn_btns;
    public AT_IssueTask_JNP1 at_comp;
    public Button trigger_btn;

    [Header("挽路上箭头")]
    public Transform[] jiantous;

    /// <summary>
    /// Role corners, leg by leg, in local space; the last one stops short of the NPC's final x of
    /// 250.
    /// </summary>
    Vector3[] targetPoss = new Vector3[]
    {
        new Vector3(242,-170,0),
        new Vector3(-170,-170,0),
        new Vector3(-170,85,0),
        new Vector3(140,85,0)
    };

    Vector3[] targetPoss2 = new Vector3[]
    {
        new Vector3(242,-170,0),
        new Vector3(-170,-170,0),
        new Vector3(-170,85,0),
        new Vector3(250,85,0)
    };

    /// <summary>
    /// Seconds per leg, paired by index with targetPoss; moveTime2s does the same for the NPC's
    /// legs.
    /// </summary>
    float[] moveTimes = new float[]
    {
        3, 4, 3, 6
    };

    float[] moveTime2s = new float[]
    {
        2,4,3,4
    };

    SkeletonAnimation role;
    SkeletonAnimation npc_spine;
    private bool isTiggered;

    /// <summary>
    /// Correct button index for each corner, selected by runIdx, so the answers are 0, 1, 2 in
    /// order.
    /// </summary>
    int[] truns = new int[]
    {
        0,
        1,
        2
    };

    Tween tween;

    void Start()
    {
        for (int i = 0; i < turn_btns.Count; i++)
        {
            int idx = i;
            turn_btns[i].onClick.AddListener(() =>
            {
                ClickTurnOfIndex(idx);
            });
        }

        trigger_btn.onClick.RemoveAllListeners();
        trigger_btn.onClick.AddListener(() =>
        {
            // TriggerGame runs on every press, but isTiggered lets StartGame run only once.
            at_comp.TriggerGame(this);

            if (isTiggered)
                return;

            isTiggered = true;
            StartGame();
        });
        role = a_fei.ElementContent.transform.GetChild(0).GetComponent<SkeletonAnimation>();
        npc_spine = npc.ElementContent.transform.GetChild(0).GetComponent<SkeletonAnimation>();
        ResetAllArrow();
    }

    private bool isCanShowNpcChat;
    private bool isClick;

    private int runIdx;
    private bool isTurn;

    void StartGame()
    {
        runIdx = 0;
        isTurn = false;
        isClick = false;

        npc.transform.localPosition = new Vector3(242, -330);
        a_fei.transform.localPosition = new Vector3(242, -400);

        npc_spine.AnimationName = "daiji";
        role.AnimationName = "daiji";

        a_fei.transform.localScale = new Vector3(30, 30, 30);
        npc.transform.localScale = new Vector3(30, 30, 30);

        // Both start leg 0; the role's one-second delay keeps it behind the NPC.
        NpcMove(targetPoss2[runIdx], moveTime2s[runIdx]);

        // 角色先走
        HCUtils.TimeTween(1, null, () =>
        {
            RoleMove(targetPoss[runIdx], moveTimes[runIdx]);
        });
    }

    void NpcMove(Vector3 targetPos, float moveTime)
    {
        // 向下走
        npc_spine.AnimationName = "zoulu";
        // NpcMove is called with runIdx 1 exactly once per game, so the NPC is mirrored once for
        // the rest of the route.
        if (runIdx == 1)
        {
            Vector3 vec3 = npc.transform.localScale;
            npc.transform.localScale = new Vector3(-vec3.x, vec3.y, vec3.z);
            npc.ElementContent.transform.GetChild(1).localScale = new Vector3(-3, 3, 3);
        }
        npc.transform.DOLocalMove(targetPos, moveTime).OnComplete(() =>
        {
            npc_spine.AnimationName = "daiji";
            // Arrived on the final leg before the last turn was chosen: the click plays the exit.
            if (runIdx <= 2 && targetPos == targetPoss2[targetPoss2.Length - 1])
                isCanShowNpcChat = true;
            // Reached when runIdx is already 3, meaning the last turn was chosen during this leg,
            // so the exit starts here rather than in ClickTurnOfIndex.
            if (runIdx > 2)
            {
                npc.ShowChat("终于能吃螺狮粉了。");
                HCUtils.TimeTween(2, null, () =>
                {
                    npc.HideChat();
                    npc_spine.AnimationName = "zoulu";
                    tween = npc.transform.DOLocalMoveY(120, 1.5f).OnComplete(() =>
                    {
                        npc_spine.AnimationName = "daiji";
                        door_image.PlayUv(() =>
                        {
                            HCUtils.Hide(npc.transform);
                            // Reverses the uvs array in place and replays it so the door animates
                            // back to its first frame; the array stays reversed afterwards.
                            for (int i = 0; i < door_image.uvs.Length; i++)
                            {
                                if (i < door_image.uvs.Length / 2)
                                {
                                    Sprite temp = door_image.uvs[i];
                                    door_image.uvs[i] = door_image.uvs[(door_image.uvs.Length - 1) - i];
                                    door_image.uvs[(door_image.uvs.Length - 1) - i] = temp;
                                }
                            }
                            door_image.endSprite = door_image.startSprite;
                            door_image.PlayUv(null);
                        });
                    });
                });
            }
        });  
    }

    void RoleMove(Vector3 targetPos, float moveTime)
    {
        // 向右走
        role.AnimationName = "zoulu";
        ResetAllArrow();
        a_fei.transform.DOLocalMove(targetPos, moveTime).OnComplete(() =>
        {
            try
            {

                // Starts the NPC's next leg. At runIdx 3, index 4 is past the four legs, and the
                // swallowed throw skips the arrow line too.
                NpcMove(targetPoss2[runIdx + 1], moveTime2s[runIdx + 1]);
                HCUtils.Show(jiantous[runIdx]);
            }
            catch { }
            for (int i = 0; i < turn_btns.Count; i++)
            {
                HCUtils.Show(turn_btns[i].gameObject);
            }
            role.AnimationName = "daiji";



            // runIdx 3 is the last corner: isClick stays false, so the shown buttons ignore
            // presses.
            if (runIdx == 3)
            {
                a_fei.ShowChat("原来是偷偷去吃螺蛳粉了。");
                HCUtils.TimeTween(2, null, () =>
                {
                    at_comp?.CompleteTask(Vector3.zero);
                }) ;
            }
            else
            {
                isClick = true;
            }
        });
    }
    void ClickTurnOfIndex(int idx)
    {
        // isClick is true only while the role stands at a corner, so presses during a walk do
        // nothing.
        if (!isClick)
            return;

        isClick = false;
        a_fei.HideChat();

        if (idx != truns[runIdx])
        {
            a_fei.ShowChat("好像不对哦");
            isClick = true;
            return;
        }

        runIdx++;

        // Both checks are needed: the flag means the NPC already waits at its final point, so this
        // click starts its exit.
        if (isCanShowNpcChat && runIdx > 2)
        {
            npc.ShowChat("终于能吃螺狮粉了。");
            HCUtils.TimeTween(2, null, () =>
            {
                npc.HideChat();
                npc_spine.AnimationName = "zoulu";
                npc.transform.DOLocalMoveY(355, 2).OnComplete(() =>
                {
                    npc_spine.AnimationName = "daiji";
                    door_image.PlayUv(() =>
                    {
                        HCUtils.Hide(npc.transform);
                        for (int i = 0; i < door_image.uvs.Length; i++)
                        {
                            if (i < door_image.uvs.Length / 2)
                            {
                                Sprite temp = door_image.uvs[i];
                                door_image.uvs[i] = door_image.uvs[(door_image.uvs.Length - 1) - i];
                                door_image.uvs[(door_image.uvs.Length - 1) - i] = temp;
                            }
                        }
                        door_image.endSprite = door_image.startSprite;
                        door_image.PlayUv(null);
                    });
                });
            });
        }

        // Mirrors the role once, when runIdx first exceeds 1; isTurn keeps later turns from
        // flipping it back.
        if (runIdx > 1 && !isTurn)
        {
            isTurn = true;
            Vector3 vec3 = a_fei.transform.localScale;
            a_fei.transform.localScale = new Vector3(-vec3.x, vec3.y, vec3.z);
            a_fei.ElementContent.transform.GetChild(1).localScale = new Vector3(-3, 3, 3);
        }

        RoleMove(targetPoss[runIdx], moveTimes[runIdx]);
    }


    public override void  CloseWindow()
    {
        Camera.main.GetComponent<MobileTouchCamera>().ScaleCameTo(1, .2f);
        base.CloseWindow();

        // 开始新手引导
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1)
        {
            MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isFirstEnterNewScene = true;
                if (NewGuideMgr.instance != null)
                {
                    NewGuideMgr.instance.StartGuide(24, () =>
                    {
                        MonoSingleton<SceneTranslation>.Instance.LoadScene("DH");
                    });
                }   
        }
        else
        {
            var navNode = (MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide).left_entry.GetComponent<NewGuideNavNode>();
            navNode.guideName = GuideNavNodeName.NEWSCENE_ENTER;
            NewGuideNavNode.AddNavNodeInDic(navNode.guideName, navNode);
            NewGuideMgr.instance.StartGuide(25);
        }
    }

    /// <summary>
    /// RoleMove calls this before each leg, so arrows and buttons appear only when a corner is
    /// reached.
    /// </summary>
    void ResetAllArrow()
    {
        for (int i = 0; i < jiantous.Length; i++)
        {
            HCUtils.Hide(jiantous[i]);
        }
        for (int i = 0; i < turn_btns.Count; i++)
        {
            HCUtils.Hide(turn_btns[i].gameObject);
        }
    }
}
