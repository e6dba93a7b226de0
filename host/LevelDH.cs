using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The DH scene's parts that its pop-ups and tasks use beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>The hidden-mechanism task of slot 10 has no code of its own; the underground palace pop-up shows its reward.</summary>
    static void DHHiddenTask(Transform world)
    {
        ATBaseMananger at = UnityEngine.Object.FindObjectOfType<ATBaseMananger>();
        at.baseItems[10] = Task(typeof(AT_TaskBase), 10, "DH", world, new Vector3(12, 0, 0));
        UnityEngine.Object.FindObjectOfType<TC_Game4_3_DiGong_DH>().aT_TaskBase_jgsl = at.baseItems[10];
    }

    /// <summary>The seven specialties that DH's second guide (13) collects into the collect box, of the specialty ids 0 to 6.</summary>
    static void DHGuideSpecials(Transform world)
    {
        UnityEngine.Object.FindObjectOfType<LevelSceneMananger_DH>().specials = Enumerable.Range(0, 7).Select(i =>
        {
            CollectElement_Newguide special = Element<CollectElement_Newguide>("guideSpecial" + i, world, new Vector3(-28 + 4 * i, -8, 0));
            (special.collectItemSpecialID, special.collectItemCount) = (i, 1);
            return special;
        }).ToArray();
    }

    /// <summary>
    /// The lamp-god questions: three pages of answers (three, two, two), each answer an image with its text, the later
    /// pages hidden; the fail note starts folded away.
    /// </summary>
    static void WireDengShen(TC_Game6_DengShen_DH ds)
    {
        Image[] Page(string name, int count, Button[] buttons, Action<int> click, bool shown)
        {
            Transform page = Ui(name, ds.main.transform).transform;
            page.gameObject.SetActive(shown);
            for (int i = 0; i < count; i++) { int index = i; buttons[i].onClick.AddListener(() => click(index)); }
            return Enumerable.Range(0, count).Select(i => { Image img = Ui<Image>(name + "_answer" + i, page); Txt("txt", img.transform); return img; }).ToArray();
        }
        ds.first_images = Page("first", 3, ds.first_buttons, ds.Z_ClickFirstButton, true);
        ds.second_images = Page("second", 2, ds.second_buttons, ds.Z_ClickSecondButton, false);
        ds.thirdly_images = Page("thirdly", 2, ds.thirdly_buttons, ds.Z_ClickThirdlyButton, false);
        ds.FailTC.transform.localScale = Vector3.zero;
        OnClick(ds.skipButton.gameObject, ds.OnClickSkipButton, hidden: true);
    }

    /// <summary>The four code dials and the skip button; each dial shows its digit 0 at first.</summary>
    static void SFGXDials(TC_Game5_ShenFanGouXiang_DH sfgx)
    {
        OnClick(sfgx.skipButton.gameObject, sfgx.OnClickSkipButton, hidden: true);
        for (int i = 0; i < 4; i++) { int index = i; sfgx.mima_buttons[i].onClick.AddListener(() => sfgx.Z_ClickMiMa(index)); }
        foreach (GameObject[] digits in new[] { sfgx.nums1, sfgx.nums2, sfgx.nums3, sfgx.nums4 }) for (int i = 1; i < digits.Length; i++) digits[i].SetActive(false);
    }

    /// <summary>The tiles' buttons and the skip button; the tower with its door and the puzzle's own opener (game 3) stand in the level.</summary>
    static void PinTuTiles(TC_Game4_1_PinTu_DH pintu)
    {
        OnClick(pintu.skip_Button.gameObject, pintu.OnClickSkipButton, hidden: true);
        for (int i = 0; i < pintu.pintu_button.Length; i++) { int index = i; pintu.pintu_button[i].onClick.AddListener(() => pintu.ClickPinTu(index)); }
        pintu.fengshata_elementContent = Content("fengshata", null, new Vector3(-30, 9, 0));
        pintu.fengshata_door[0].SetActive(false);
        ElementContent entry = Content("entry_PinTu", null, new Vector3(-30, 12, 0));
        entry.clickEvent = new UnityEngine.Events.UnityEvent();
        entry.clickEvent.AddListener(() => MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3));
    }

    /// <summary>The tower's floor tile and passage button; the opened floor hidden at first.</summary>
    static void FengShaTaFloor(TC_Game4_2_FengShaTa_DH ta)
    {
        ta.tongdao_button.onClick.AddListener(ta.Z_ClickTongDao);
        OnClick(ta.dizhuan[0], ta.Z_ClickDiZhuan);
        ta.dizhuan[1].SetActive(false);
    }

    /// <summary>The second tent's candle and chest buttons; the open chest and its contents hidden at first.</summary>
    static void ZhangPeng2Candle(TC_Game2_ZhangPeng2_DH tent)
    {
        tent.lazhuButton.onClick.AddListener(tent.Z_ClickLaZhu);
        tent.baoxiang_button.onClick.AddListener(tent.Z_OpenBaoXiang);
        tent.baoxiang[1].SetActive(false);
        tent.baoxiang[2].SetActive(false);
    }

    /// <summary>The cave's four lamps, each a button naming itself; they take no tap until the first flash ends.</summary>
    static void ShiKuLamps(TC_Game3_ShiKu_DH shiku)
    {
        for (int i = 0; i < shiku.foxiang_Buttons.Length; i++)
        {
            int index = i;
            shiku.foxiang_Buttons[i].onClick.AddListener(() => shiku.Z_ClickFoXiang(index));
            shiku.foxiang_Buttons[i].interactable = false;
        }
    }

    /// <summary>The first tent's button counts the TY task's one item, which lies on it as its first child.</summary>
    static void TentItem(AT_IssueTask_TY_DH task)
    {
        TC_Game1_ZhangPeng1_DH tent = UnityEngine.Object.FindObjectOfType<TC_Game1_ZhangPeng1_DH>();
        tent.clickBtn.onClick.AddListener(tent.ClickCollectItem);
        task.ATelements[0].transform.SetParent(tent.clickBtn.transform, false);
        task.ATelements[0].transform.SetSiblingIndex(0);
    }

    /// <summary>The palace's six scripture buttons.</summary>
    static void DiGongScriptures(TC_Game4_3_DiGong_DH gong)
    {
        for (int i = 0; i < 6; i++) { int index = i; gong.jingwen_buttons[i].onClick.AddListener(() => gong.Z_ClickJingWen(index)); }
    }
}
