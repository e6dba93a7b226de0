/*
 * Runs a sliding-disc puzzle panel. InitPanel shuffles four numbered pieces onto the first four
 * slots and leaves any further slots empty (num -1). A click selects a filled slot, and a click on
 * an empty slot moves the piece there if JuadeIsCanMove links the two slot IDs. After each move
 * FlashIcon lights each of the four indicators whose slot holds its own number, and when all four
 * report isAnswerRight the success window opens and GameOver finishes the bolt task. Watching an
 * ad places the pieces in order and skips straight to success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TC_Game_14PLP_SY : BaseGamePanel
{
    public Sprite[] sprite_Num;
    public TC_Game_14PLP_YuanHuanDi_SY[] yuanhuan;
    public TC_Game_14PLP_IsRightPoint_SY[] icons;
    public AT_Task_14Bolt_SY boltTask;
    /// <summary>
    /// The currently selected slot; null when nothing is selected.
    /// </summary>
    TC_Game_14PLP_YuanHuanDi_SY nowClickYuanHuan;
    public GameObject btn_Adv;
    void GameOver()
    {
        boltTask.Finish();
        CloseWindow();
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
    }
    public override void InitPanel()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        // Pieces 0 to 3 are shuffled; a piece at index i is shown with sprite_Num[i] and carries
        // the number i + 1.
        List<int> Icons = new() { 0, 1, 2, 3 };
        Icons.ShuffleList();
        // Keeps piece 0 out of the first slot, e.g. {0,2,3,1} becomes {2,3,1,0}, so slot 0 never
        // starts holding number 1.
        if (Icons[0] == 0)
        {
            Icons.RemoveAt(0);
            Icons.Add(0);
        }
        for (int i = 0; i < yuanhuan.Length; i++)
        {
            // Only the first four slots get pieces, so yuanhuan needs at least four entries and
            // sprite_Num at least four sprites.
            if (i <= 3)
            {
                yuanhuan[i].InitYuanPan(sprite_Num[Icons[i]], Icons[i] + 1, CLickYuanHuan);
            }
            else
            {
                yuanhuan[i].InitYuanPan(null,-1, CLickYuanHuan);
            }
        }
        FlashIcon();
    }
    public void CLickYuanHuan(TC_Game_14PLP_YuanHuanDi_SY yuanhuan)
    {
        if (nowClickYuanHuan == null)
        {
            // An empty slot cannot be the first pick.
            if (yuanhuan.num == -1)
            {
                return;
            }
            nowClickYuanHuan = yuanhuan;
            nowClickYuanHuan.IsEnlarge(true);
        }
        else
        {
            //点击同一个
            if (nowClickYuanHuan == yuanhuan)
            {
                nowClickYuanHuan.IsEnlarge(false);
                nowClickYuanHuan = null;
            }
            else
            {
                // A second click on an empty slot is a move attempt; on a filled slot the
                // selection switches instead.
                if (yuanhuan.num == -1)
                {
                    //可以移动
                    if (JuadeIsCanMove(nowClickYuanHuan.yuanhuanID, yuanhuan.yuanhuanID))
                    {
                        nowClickYuanHuan.IsEnlarge(false);
                        // num is 1-based, so piece number 3 uses sprite_Num[2]; the source slot is
                        // then emptied with null and -1.
                        yuanhuan.FlashSpriteAndSpriteNum(sprite_Num[nowClickYuanHuan.num - 1], nowClickYuanHuan.num);
                        nowClickYuanHuan.FlashSpriteAndSpriteNum(null, -1);
                        nowClickYuanHuan = null;
                        FlashIcon();
                    }
                    else
                    {
                        Debug.Log("不能过去给个Tips");
                    }
                }
                else
                {
                    nowClickYuanHuan.IsEnlarge(false);
                    nowClickYuanHuan = yuanhuan;
                    nowClickYuanHuan.IsEnlarge(true);
                }
            }
        }
    }
    private void FlashIcon()
    {
        // Only the first four slots have indicators: slot i is right when it holds number i + 1.
        for (int i = 0; i < 4; i++)
        {
            if (yuanhuan[i].num == (i+1))
            {
                icons[i].Show(true);
            }
            else
            {
                icons[i].Show(false);
            }
        }
        if (JudgeIsGameEnd())
        {
            // The ad button is hidden once the puzzle is solved, so it cannot be used after
            // success.
            btn_Adv.Hide();
            LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(GameOver,boltTask.achievementID);
        }
    }
    public void Z_Btnclick_Pass()
    {
        // The button is hidden only when PlayAD reports that it started.
        if(ADMgr.Instance.PlayAD(AdvCallBack, AdType.Passed,HCUtils.ConvertToAbsoluteID(boltTask.achievementID, LevelSceneMananger.Instance.levelID)))
        {
            btn_Adv.Hide();
        }
    }
    void AdvCallBack(bool f)
    {
        if (f)
        {
            // Empties every slot, then places numbers 1 to 4 in slots 0 to 3 and opens the success
            // window directly, without JudgeIsGameEnd.
            for (int i = 0; i < yuanhuan.Length; i++)
            {
                yuanhuan[i].InitYuanPan(null, -1, CLickYuanHuan);
            }
            for (int i = 0; i < 4; i++)
            {
                yuanhuan[i].InitYuanPan(sprite_Num[i], i + 1, CLickYuanHuan);
            }
            for (int i = 0; i < 4; i++)
            {
                icons[i].Show(true);
            }
            LevelCommonEffectMgr.Instance.GetChallangeSucTC_YJTc().OpenWindow(GameOver, boltTask.achievementID);
        }
    }
    private bool JudgeIsGameEnd()
    {
        for (int i = 0; i < 4; i++)
        {
            if (!icons[i].isAnswerRight)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Slot IDs are adjacent when equal or one apart, and IDs 10 and 20 link only to 1 and 5, in
    /// both directions. Examples: 3→4 true, 3→5 false, 1→10 true, 10→2 false, 9→10 false because
    /// moveB 10 accepts only moveA 1.
    /// </summary>
    bool JuadeIsCanMove(int moveA,int moveB)
    {
        switch (moveA)
        {
            case 10:
                {
                    if (moveB == 1)
                    {
                        return true;
                    }
                    break;
                }
            case 20:
                {
                    if (moveB == 5)
                    {
                        return true;
                    }
                    break;
                }
            default:
                {
                    if (moveB == 10)
                    {
                        if (moveA == 1)
                        {
                            return true;
                        }
                    }
                    else if (moveB == 20)
                    {
                        if (moveA == 5)
                        {
                            return true;
                        }
                    }
                    else if (moveA == moveB)
                    {
                        return true;
                    }
                    else
                    {
                        if (moveA == moveB + 1 || moveA == moveB - 1)
                        {
                            return true;
                        }
                    }
                    break;
                }
        }
         return false;
    }
}
public class TC_Game_14PLP_YuanHuanDi_SY : MonoBehaviour
{
    /// <summary>
    /// Found under the child paths quan and quan/img in Awake, so those children must exist in the
    /// prefab.
    /// </summary>
    private Image img_zi;
    private GameObject obj_quan;
    private Button btn_Yuanpan;
    public int yuanhuanID;
    public int num;
    private void Awake()
    {
        img_zi = transform.Find("quan/img").GetComponent<Image>();
        obj_quan = transform.Find("quan").gameObject;
        // 0.95 is the resting scale; IsEnlarge switches between 1.05 while selected and back to
        // 0.95.
        obj_quan.transform.localScale = Vector3.one * 0.95f;
        btn_Yuanpan = transform.GetComponent<Button>();
    }
    public void InitYuanPan(Sprite sprite ,int spritenum,Action<TC_Game_14PLP_YuanHuanDi_SY> clickAction)
    {
        FlashSpriteAndSpriteNum(sprite, spritenum);
        // Adds a listener on every call, passing this slot to the panel's click handler.
        btn_Yuanpan.onClick.AddListener(() =>
        {
            clickAction?.Invoke(this);
        });
    }
    public void FlashSpriteAndSpriteNum(Sprite sprite,int spritenum)
    {
        // A null sprite hides the ring; together with num -1 this marks the slot as empty.
        obj_quan.Show();
        if (sprite == null)
        {
            obj_quan.Hide();
        }
        img_zi.sprite = sprite;
        num = spritenum;
    }
    /// <summary>
    /// 放大和还原
    /// </summary>
    /// <param name="enlarge"></param>
    public void IsEnlarge(bool enlarge)
    {
        if (enlarge)
        {
            obj_quan.transform.localScale = Vector3.one * 1.05f;
        }
        else
        {
            obj_quan.transform.localScale = Vector3.one * 0.95f;
        }
    }
}
