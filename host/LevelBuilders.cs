/*
 * Builds, in code, the objects of each city scene and of the prefabs those scenes load, by
 * reflecting over the game's classes. RegisterLevels maps every city code from LevelNameDic to a
 * scene builder and registers builders for LevelCommonRes, the pooled chat bubbles and effects,
 * and the level pop-ups, which LevelCommonRes then pulls by name. Level picks the code's manager,
 * audio, panel and task classes by their names, places them, and hands each to SetFields, which
 * walks serialized fields and creates elements, clickable contents, sprites, own parts and list
 * entries, with list lengths from the tables above. After a class's fields, its entry in Needs
 * adds what it reaches by child index or path. Task sets the shared npcClass and itemClass for the
 * one task being built and restores them afterwards, while partDepth and elementDepth cap how deep
 * filling recurses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The city scenes (LevelNameDic ids 0 and up) and the prefabs they load: "LevelCommonRes" (the level
/// UI, pop-ups, hint effect and pools), the pooled chat bubbles and effects, and the level pop-ups.
/// A city scene holds the level's manager, its achievement manager with its tasks (found by the level
/// code in the class names), each task's NPC, items and reward, the level's mini-game panels, its
/// specialties and audio.
/// </summary>
public static partial class Builders
{
    /// <summary>
    /// GameType searches only this assembly, and SerializedFieldsOf, ListLength and OwnPart stop at
    /// or exclude classes from other assemblies, so fields declared on engine or library base
    /// classes are never walked or filled.
    /// </summary>
    static readonly Assembly GameAssembly = typeof(LevelSceneMananger).Assembly;

    /// <summary>Souvenirs (and so achievement tasks) per city.</summary>
    const int Souvenirs = 15;
    /// <summary>Slots of the collect box.</summary>
    const int CollectSlots = 7;
    /// <summary>Specialty groups (LevelInfoCFG specialID 0..7) and the places of each.</summary>
    const int SpecialtyGroups = 8, SpecialtyPlaces = 3;
    /// <summary>Items (and entries of a task's other lists) per task, unless its code indexes more.</summary>
    const int TaskListLength = 3;

    /// <summary>Tasks whose class name does not carry the level code, by level.</summary>
    static readonly Dictionary<string, string[]> TasksWithoutCode = new Dictionary<string, string[]>
    {
        ["LS"] = new[] { "AT_Issue_FoXiangShouBan", "AT_Issue_GaWuHe", "AT_Issue_SheXiang", "AT_Issue_TianZhu", "AT_Issue_WuZeiJinQi", "AT_Issue_YouSuTong", "AT_Issue_ZangXiang", "AT_Issue_ZhaNangPuLu", "AT_Issue_ZhuoMaDao" },
        ["XZ"] = new[] { "AT_Base_XiZangBiYanHu" },
    };

    /// <summary>Achievement ids that the game's code reads for a task (its own souvenir slot), where the class name has no number.</summary>
    static readonly Dictionary<string, int> KnownAchievementIds = new Dictionary<string, int>
    {
        ["AT_IssueTask_JJLP_BJ"] = 0, ["AT_IssueTask_SHHH_BJ"] = 2, ["AT_IssueTask_LYBB_BJ"] = 9, ["AT_IssueTask_GD_BJ"] = 10, ["AT_IssueTask_ZLYYY_BJ"] = 12,
        ["AT_IssueTask_YH_HGSPB"] = 3, ["AT_IssueTask_YPXD_HGSPB"] = 11,
        ["AT_IssueTask_HGQ_EMS"] = 1, ["AT_IssueTask_ZQY_EMS"] = 14, ["AT_IssueTask_XJJZ_EMS"] = 6,
        ["AT_BaseTask_XS_HGSPB"] = 2,
        ["AT_IssueTask_MGWW_NMG"] = 3, ["AT_IssueTask_BYH_NMG"] = 7, ["AT_IssueTask_BLS_NMG"] = 10,
        ["AT_BaseTask_LSHY_TT"] = 2, ["AT_BaseTask_GHS_TT"] = 6, ["AT_IssueTask_ZZBX_TT"] = 13, ["AT_IssueTask_RCZB_TWG"] = 13, ["AT_IssueTask_LWY_TWG"] = 14,
        ["AT_IssueTask_FC_DALSAVEX"] = 10, ["AT_TaskBase_QCXY_DALSAVEX"] = 14,
        ["AT_TaskBase_ShiKu_DH"] = 2, ["AT_TaskBase_SFGX_DH"] = 12, ["AT_TaskBase_DFZ_DH"] = 14,
        ["AT_IssueTask_BX_DALSAVEX"] = 11, ["AT_IssueTask_NGG_DALSAVEX"] = 6, ["AT_IssueTask_TSC_DALSAVEX"] = 13, ["AT_IssueTask_MDC_DALSAVEX"] = 8, ["AT_IssueTask_FSS_DH"] = 8, ["AT_TaskBase_QL_DH"] = 5,
        ["AT_TaskBase_FHD_FHGZ"] = 2, ["AT_TaskBase_LFHP_FHGZ"] = 11,
        ["AT_TaskBase_SCBGL_HZ"] = 6,
        ["AT_IssueTask_HPJB_YCL"] = 13,
        ["AT_Issue_PHTMX_MELSATOR"] = 1,
    };

    /// <summary>
    /// Slots a level's achievement manager uses whatever is in them (DALSAVEX hides and shows the cloud tasks 10
    /// and 11); filled first from the tasks without a known id.
    /// </summary>
    static readonly Dictionary<string, int[]> SlotsTheManagerNeeds = new Dictionary<string, int[]>
    {
        ["DALSAVEX"] = new[] { 10, 11 },
    };

    /// <summary>Game ids of pop-ups whose task opens them under another number than their name's (the scene's list order).</summary>
    static readonly Dictionary<string, int> PanelIds = new Dictionary<string, int>
    {
        ["TC_Game5_NMB_NX"] = 4,
        ["TC_Game2_ZSH_LN"] = 1, ["TC_Game3_JCB_LN"] = 2, ["TC_Game4_ZXMN_LN"] = 3, ["TC_Game5_ZCFM_LN"] = 4,
    };

    /// <summary>Entries of each of a task's lists (items included) where its code indexes beyond TaskListLength - 1.</summary>
    static readonly Dictionary<string, int> TaskListLengths = new Dictionary<string, int>
    {
        ["AT_IssueTask_DJJB_NX"] = 4, ["AT_IssueTask_KZYHQ_NX"] = 6, ["AT_IssueTask_HD_NMG"] = 10, ["AT_IssueTask_BLS_NMG"] = 7, ["AT_Issue_SheXiang"] = 8, ["AT_IssueTask_ZXSL_NX"] = 2, ["AT_IssueTask_LMKZT_NX"] = 8, ["AT_Issue_RZZS_MELSATOR"] = 5, ["AT_IssueTask_HH_DALSAVEX"] = 4, ["AT_IssueTask_LBJBX_BJ"] = 5,
        ["AT_IssueTask_NGG_DALSAVEX"] = 4, ["AT_IssueTask_XMM_EMS"] = 4, ["AT_IssueTask_CZTH_EMS"] = 4, ["AT_IssueTask_JGJ_EMS"] = 4,
        ["AT_IssueTask_SHLCB_SD"] = 7, ["AT_Task_1_HHLFZ_SY"] = 4,
        ["AT_Task14_ZJYB_TW"] = 5, ["AT_IssueTask_ZJ_TT"] = 4, ["AT_IssueTask_NCCBH_TWG"] = 4, ["AT_IssueTask_NMJ_TWG"] = 4, ["AT_IssueTask_ZNBF_TWG"] = 6, ["AT_IssueTask_JZY_YCL"] = 8, ["AT_IssueTask_XMZX_YCL"] = 4, ["AT_IssueTask_ZZWW_TT"] = 9,
        ["AT_IssueTask_LCP_SH"] = 6, ["AT_IssueTask_MB_SH"] = 5, ["AT_Task_13YuJingPing_SY"] = 6, ["SZ_AT12"] = 24, ["AT_IssueTask_SDQSP_SD"] = 4, ["AT_IssueTask_SHCQ_SH"] = 12, ["AT_IssueTask_OBLEVIO_SH"] = 4,
    };

    /// <summary>Lengths of lists (Class.field) that the class's code indexes or walks in step with a fixed-size array.</summary>
    static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>
    {
        ["TC_Game0_TST_BJ.kongzhong_high"] = 5, ["TC_Game0_TST_BJ.kongzhong_low"] = 5,
        ["TC_Game5_ShenFanGouXiang_DH.nums1"] = 10, ["TC_Game5_ShenFanGouXiang_DH.nums2"] = 10, ["TC_Game5_ShenFanGouXiang_DH.nums3"] = 10, ["TC_Game5_ShenFanGouXiang_DH.nums4"] = 10,
        ["TC_Game4_3_DiGong_DH.jingwen_buttons"] = 6, ["TC_Game4_3_DiGong_DH.jingwen_liang"] = 6, ["TC_Game4_3_DiGong_DH.tieshuiImages"] = 2, ["TC_Game4_3_DiGong_DH.jiguangImages"] = 4,
        ["TC_Game4_2_FengShaTa_DH.dizhuan"] = 2, ["TC_Game4_1_PinTu_DH.fengshata_door"] = 2, ["AT_IssueTask_TY_DH.ATelements"] = 1,
        ["TC_Game6_DengShen_DH.first_buttons"] = 3, ["TC_Game6_DengShen_DH.second_buttons"] = 2, ["TC_Game6_DengShen_DH.thirdly_buttons"] = 2,
        ["TC_Game0_TST_BJ.paopaoBtn_high"] = 5, ["TC_Game0_TST_BJ.paopaoBtn_low"] = 5, ["TC_Game0_TST_BJ.daiding"] = 5, ["TC_Game0_TST_BJ.tiaowan"] = 5,
        ["TC_Game0_TST_BJ.tiaotai_high"] = 5, ["TC_Game0_TST_BJ.tiaotai_low"] = 5, ["TC_Game0_TST_BJ.rushui_high"] = 5, ["TC_Game0_TST_BJ.rushui_low"] = 5,
        ["TC_Game0_TST_BJ.scoreImage"] = 5, ["TC_Game0_TST_BJ.scoreSprites"] = 10, ["TC_Game0_TST_BJ.paopao"] = 2, ["TC_Game0_TST_BJ.tiaotaichufa"] = 2,
        ["AT_IssueTask_FC_DALSAVEX.nineTran"] = 9, ["TC_Game0_GJT_DALSAVEX.sixTran"] = 6, ["TC_Game0_GJT_DALSAVEX.sixButtons"] = 6,
        ["AT_IssueTask_BX_DALSAVEX.taijitu"] = 4, ["AT_IssueTask_BX_DALSAVEX.taijitu2"] = 6,
        ["AT_IssueTask_TBE_HYS.ATelements"] = 7,
        ["AT_IssueTask_HD_NMG.sheep_group"] = 20,
        ["TC_Game6_JMMO_NX.xiantouImg"] = 8, ["TC_Game6_JMMO_NX.blueLines"] = 8, ["TC_Game6_JMMO_NX.greenLines"] = 8, ["TC_Game6_JMMO_NX.yellowLines"] = 8,
        ["TC_Game6_JMMO_NX.redLines"] = 8, ["TC_Game6_JMMO_NX.arms"] = 8, ["TC_Game6_JMMO_NX.legs"] = 8,
        ["TC_Game1_MengGuDao_NMG.pointsSP"] = 2,
        ["TC_Game5_NMB_NX.pos"] = 6, ["TC_Game5_NMB_NX.nums"] = 5, ["TC_Game5_NMB_NX.pos_Sun"] = 3,
        ["TC_Game2_ZhanQi_MELSATOR.ranks_A"] = 5, ["TC_Game2_ZhanQi_MELSATOR.ranks_B"] = 5, ["TC_Game2_ZhanQi_MELSATOR.result_sps"] = 3,
        ["TC_Game3_HeTu_MELSATOR.sprites"] = 12, ["TC_Game4_LongJiao_MELSATOR.tips_sps"] = 5,
        ["AT_Base_XiZangBiYanHu.windowSprites"] = 4, ["AT_Base_XiZangBiYanHu.positions"] = 4,
        ["TC_Game2_TaoTieTuHai_NMG.buttons"] = 5, ["TC_Game2_TaoTieTuHai_NMG.drugBottleSPs"] = 5, ["TC_Game2_TaoTieTuHai_NMG.drug_waterSps"] = 5, ["TC_Game2_TaoTieTuHai_NMG.waterSps"] = 6,
        // HGSPB, HYS, HZ, LN
        ["AT_IssueTask_JC_HGSPB.ATelements"] = 6, ["AT_IssueTask_JC_HGSPB.sprites1"] = 6, ["AT_IssueTask_JC_HGSPB.sprites2"] = 6, ["AT_IssueTask_JC_HGSPB.chats"] = 6,
        ["AT_IssueTask_YPXD_HGSPB.ATelements"] = 7, ["AT_IssueTask_KLNL_HGSPB.ATelements"] = 8,
        ["AT_IssueTask_TBE_HYS.selectedSpr"] = 5, ["AT_IssueTask_TBE_HYS.startSpr"] = 5, ["AT_IssueTask_HTMY_HYS.ATelements"] = 7, ["AT_IssueTask_BJSMX_HYS.ATelements"] = 5,
        ["AT_IssueTask_SMYP_HYS.ATelements"] = 6, ["AT_IssueTask_KSTT_HYS.ATelements"] = 6, ["AT_IssueTask_KSTT_HYS.lightIma"] = 5, ["AT_IssueTask_KSTT_HYS.unLightIma"] = 5,
        ["AT_IssueTask_MZLT_HYS.ATelements"] = 5, ["AT_IssueTask_ADLSC_HYS.ATelements"] = 11,
        ["AT_IssueTask_WNZL_HZ.ATelements"] = 4, ["AT_IssueTask_DJJS_HZ.ATelements"] = 4, ["AT_TaskBase_LZJB_HZ.ATelements"] = 2,
        ["AT_IssueTask_LFTMX_HZ.ATelements"] = 8, ["AT_IssueTask_LFTMX_HZ.pos"] = 13, ["AT_IssueTask_HHYK_HZ.ATelements"] = 5, ["AT_IssueTask_HHYK_HZ.pos"] = 5,
        ["AT_IssueTask_XYYD_LN.ATelements"] = 12, ["AT_IssueTask_SMGS_LN.ATelements"] = 7,
        ["AT_IssueTask_DJJB_NX.ATelements"] = 9, ["AT_IssueTask_HLPY_NX.ATelements"] = 7, ["AT_IssueTask_TYQP_NX.ATelements"] = 9,
        ["TC_Game0_FNTK_HZ.lineImgs"] = 8, ["TC_Game0_FNTK_HZ.breakLineSprites"] = 8,
        ["TC_Game1_DJJ_HZ.nums"] = 50,
        ["TC_Game4_3_SCBGL_HZ.linePos"] = 12, ["TC_Game4_2_SecondTc_SCBGL_HZ.slots"] = 6, ["TC_Game4_4_SCBGL_HZ.bainiangzi"] = 2,
        ["TC_Game4_4_SecondTc_SCBGL_HZ.guangxiao"] = 10, ["TC_Game4_4_SecondTc_SCBGL_HZ.buttonImgZero"] = 2, ["TC_Game4_4_SecondTc_SCBGL_HZ.buttonImgOne"] = 2,
        ["TC_Game4_4_SecondTc_SCBGL_HZ.buttonImgTwo"] = 4, ["TC_Game4_4_SecondTc_SCBGL_HZ.buttonImgThree"] = 2,
        ["AT_IssueTask_PD_SD.man"] = 4, ["AT_IssueTask_PD_SD.woMan"] = 4,
        ["TC_Game3_SHYD_SH.btnSpr"] = 5,
        ["TC_Game1_SHRX_SH.btns"] = 10, ["TC_Game3_SHYD_SH.splitWater"] = 0, ["AT_Task_11BangZiGu_SY.tudui"] = 4,
        ["TC_Game5_FLTT_SD.tong"] = 3, ["TC_Game1_CHDHL_SD.lights"] = 10,
        ["SZ_TC_05.RotateModules"] = 3, ["SZ_TC_05.startIndex"] = 3, ["SZ_TC_05.currectIndex"] = 3,
        ["SZ_TC_07_ChooseNumberPanel.buttons"] = 4, ["SZ_TC_07_ChooseNumberPanel.touristValues"] = 4, ["SZ_TC_07_ChooseNumberPanel.chooseValuesSp"] = 10,
        ["AT_TaskItem_JDHCB_SH.btns"] = 2, ["TC_Game_14PLP_SY.yuanhuan"] = 7,
        ["TC_Game0_YLYMP_SH.btns"] = 6, ["TC_Game0_YLYMP_SH.figureSpr"] = 10,
        ["TC_Game3_LWY_TWG.grid"] = 42, ["TC_Game2_L2_TWG.btns"] = 5, ["TC_Game2_L3_TWG.notes"] = 10,
        ["AT_IssueTask_YKZ_FHGZ.youke"] = 10, ["AT_IssueTask_YKZ_FHGZ.elementContents"] = 5, ["AT_IssueTask_YKZ_FHGZ.maomaoTranPos"] = 5, ["AT_IssueTask_XBY_FHGZ.feiyaPos"] = 4,
        ["TC_Game3_LP_HZ.hulu"] = 5, ["TC_Game2_BQLJS_HZ.sprites"] = 6, ["TC_Game2_BQLJS_HZ.yuancailiao_Tiantong"] = 6, ["TC_Game3_JCB_LN.blood"] = 4, ["TC_Game4_ZXMN_LN.btns"] = 6, ["TC_Game4_ZXMN_LN.colors"] = 6, ["TC_Game3_GuiCui_HGSPB.sprites"] = 10,
        ["AT_TaskBase_LFHP_FHGZ.jianPath_0"] = 6, ["AT_TaskBase_LFHP_FHGZ.jianPath_1"] = 6, ["AT_TaskBase_LFHP_FHGZ.jianPath_2"] = 6,
        ["SZ_TC_03._fontSprite"] = 16,
        ["TC_Game4_5_SCBGL_HZ.fivePersonImgs"] = 5,
        ["AT_issueTask_HAY_YCL.ATelements"] = 4,
        ["TC_Game2_JSZ_YN.passwords"] = 5, ["TC_Game2_JSZ_YN.letters"] = 8, ["TC_Game2_JSZ_YN.buttonImgs"] = 5,
        ["TC_Game3_BZX_YN.lights"] = 16, ["TC_Game3_BZX_YN.falls"] = 16,
        ["TC_Game4_TD_YN.colors"] = 5, ["TC_Game4_TD_YN.colors1"] = 5, ["TC_Game4_TD_YN.colors2"] = 5,
        ["TC_Game4_TD_YN.towers"] = 2, ["TC_Game4_TD_YN.colorImgs"] = 3, ["TC_Game4_TD_YN.towerBtns"] = 3,
        ["AT_Task11_QCLLZ_WELVORIO.huaState"] = 5, ["AT_Task6_OXJYD_TW.obj_ATs"] = 4, ["AT_Task4_GYHL_TW.obj_Num"] = 16, ["AT_IssueTask_HPJB_YCL.imaCai"] = 8,
        ["AT_IssueTask_JZY_YCL.frameSpr"] = 9, ["AT_IssueTask_JZY_YCL.aT_ClickBubble"] = 2,
        ["AT_IssueTask_ZZTG_TT.mans"] = 4, ["AT_Task12_MSHX_WELVORIO.triggers"] = 4,
        ["AT_Task14_BirdFly_WELVORIO.pos"] = 4, ["AT_Task14_BirdFly_WELVORIO.time"] = 4,
        ["AT_Game2_GHS_TT.stones"] = 6, ["AT_Game1_DMCH_TT.point_btns"] = 18, ["AT_Game1_DMCH_TT.tranform_lines"] = 28,
        ["AT_IssueTask_SGAJG_SD.ATelements"] = 5,
        ["AT_IssueTask_SHHH_BJ.ATelements"] = 6, ["AT_IssueTask_SHHH_BJ.huo_small"] = 6,
        ["Game0_JQMD_GD.answer"] = 6, ["Game0_JQMD_GD.sprites"] = 10, ["Game1_DWQJD_GD.xPos"] = 6, ["Game1_DWQJD_GD.yPos"] = 6,
        ["Game2_WYJMX_GD.image_Items"] = 8, ["Game2_WYJMX_GD.sprite_Qiu"] = 8, ["Game2_WYJMX_GD.balls"] = 2,
        ["SZ_TC_02_ChooseValueModule.valueShowTexs"] = 5, ["SZ_TC_02_ChooseValueModule.addVlaueButtons"] = 5, ["SZ_TC_02_ChooseValueModule.slowValueButtons"] = 5,
        // lists of what the player has done, empty in the scene (a line already cut, the platforms' lighting order)
        ["TC_Game0_FNTK_HZ.alreadyClick"] = 0, ["TC_Game3_BZX_YN.orderList"] = 0,
        // the third floor's crystal buttons and order marks are on its crystals (host/LevelHZ.cs)
        ["TC_Game4_3_SCBGL_HZ.caystalButton"] = 0, ["TC_Game4_3_SCBGL_HZ.tCSup"] = 0,
    };

    /// <summary>Fields (Class.field) that hold what the player has picked while playing: the scenes leave them empty.</summary>
    static readonly string[] EmptyFields = { "TC_Game5_FLTT_SD.lastClick", "AT_IssueTask_PD_SD.lastItem" };

    /// <summary>What a class finds by child index or path (transform.GetChild / Find) beyond its fields, set as its scene would.</summary>
    static readonly Dictionary<string, Action<Component>> Needs = new Dictionary<string, Action<Component>>
    {
        ["TC_Game_14PLP_YuanHuanDi_SY"] = c => { Path(c, "quan/img", typeof(Image)); Have(c, typeof(Image), typeof(Button)); },
        ["TC_Game_14PLP_IsRightPoint_SY"] = c => { Path(c, "Right"); Path(c, "Mistake"); },
        ["TC_Game_1HHLFZ_Xiang_SY"] = c => { Path(c, "btn_Click", typeof(Image), typeof(Button)); Path(c, "xian", typeof(Image)); Path(c, "xian/huo", typeof(Image)); },
        ["TC_Game3_XiaoMengGuBao_NMG"] = XiaoMengGuBao_NMG,
        ["AT_IssueTask_ALSTR_NMG"] = c =>
        {
            // Each item's MainObj gets at least three children, the third (index 2) carrying a
            // SkeletonAnimation, and the item's own object an Animation. ATelements is already
            // populated here because Needs runs at the end of SetFields, which BuildTask calls
            // only after making the items.
            foreach (AT_TaskItem item in ((AT_TaskBase)c).ATelements)
            {
                Kids(item.MainObj.transform, 3);
                // GetChild(2) exists only because Kids has just ensured three children; with these
                // two lines swapped, an item built with fewer children would throw.
                Have(item.MainObj.transform.GetChild(2), typeof(Spine.Unity.SkeletonAnimation));
                Have(item, typeof(Animation));
            }
        },
        ["TC_Game2_YYHS_SD"] = c => YyhsMaze((TC_Game2_YYHS_SD)c),
        ["AT_IssueTask_YYHS_SD"] = c => OpensPanel(((AT_IssueTask_YYHS_SD)c).elementContent, 2),
        ["AT_IssueTask_JDJZ_SD"] = c => JdjzTask((AT_IssueTask_JDJZ_SD)c),
        ["TC_Game0_JDJZ_SD"] = c => JdjzTiles((TC_Game0_JDJZ_SD)c),
        ["AT_IssueTask_FLTT_SD"] = c => FlttTask((AT_IssueTask_FLTT_SD)c),
        ["TC_Game5_FLTT_SD"] = c => FlttPails((TC_Game5_FLTT_SD)c),
        ["AT_IssueTask_SGAJG_SD"] = c => SgajgDonkey((AT_IssueTask_SGAJG_SD)c),
        ["AT_IssueTask_PD_SD"] = c => PdCouples((AT_IssueTask_PD_SD)c),
        ["TC_Game1_CHDHL_SD"] = c => ChdhlDial((TC_Game1_CHDHL_SD)c),
        ["AT_IssueTask_SHLCB_SD"] = c => ShlcbProps((AT_IssueTask_SHLCB_SD)c),
        ["AT_IssueTask_WQGJ_SD"] = c => ((AT_IssueTask_WQGJ_SD)c).winTrigger = WinTrigger((AT_IssueTask)c, 3),
        ["AT_Task_11_TuDui_SY"] = c => Content("顶", c.transform, Vector3.zero),
        ["AT_IssueTask_JDHCB_SH"] = c => JdhcbBubbles((AT_IssueTask_JDHCB_SH)c),
        // clips with events, triggers (host/Level<CODE>.cs)
        ["AT_IssueTask_MZJZ_HGSPB"] = MZJZ_HGSPB, ["AT_IssueTask_JMJZ_HGSPB"] = JMJZ_HGSPB, ["AT_Issue_WuZeiJinQi"] = WZJQTrain_LS,
        ["TC_Game1_ZX_LS"] = ZX_LS, ["TC_Game3_SHYD_SH"] = c => ShydWater((TC_Game3_SHYD_SH)c),
        ["AT_Task_4_LJ_Sy"] = c => ((AT_Task_4_LJ_Sy)c).gameID = 4,
        ["AT_Task_14Bolt_SY"] = c => ((AT_Task_14Bolt_SY)c).gameID = 14,
        ["TC_Game_14PLP_SY"] = c => PlpBoard((TC_Game_14PLP_SY)c),
        ["TC_Game_4LJ_SY"] = c => PillarRunButtons((TC_Game_4LJ_SY)c),
        // the codes the skips by ad set (SZ_TC_07_ChooseNumberPanel, SZ_TC_02_ChooseValuePanel.OnViewAdCompleted)
        ["SZ_AT07"] = c => ((SZ_AT07)c).currectVlaue = "6837",
        ["SZ_AT02"] = c => ((SZ_AT02)c).ChooseValuePanel.itemVlaue = "23468",
        ["SZ_AT_01"] = c => SzAt01Bubbles((SZ_AT_01)c),
        // the photo task's mother turns every two seconds
        ["SZ_AT04"] = c => ((SZ_AT04)c)._timespace = 2,
        // the treasure dig plays its frames once
        ["SZ_AT06"] = c => { ((SZ_AT06)c).UvPlaySprite.loops = 1; ((SZ_AT06)c).UvPlaySprite.isAwakePlay = false; },
        // three linked dials of six steps of 60°, from 0,0,0 to 1,2,1
        ["SZ_TC_05"] = c => { ((SZ_TC_05)c).perRotateVlaue = 60; ((SZ_TC_05)c).startIndex = new[] { 0, 0, 0 }; ((SZ_TC_05)c).currectIndex = new[] { 1, 2, 1 }; },
        ["AT_IssueTask_HD_NMG"] = c =>
        {
            // Same pattern as the entry above, with four children per item: Needs runs after
            // BuildTask has made ATelements, so the loop sees every item.
            foreach (AT_TaskItem item in ((AT_TaskBase)c).ATelements)
            {
                Kids(item.MainObj.transform, 4);
                // Index 3 is the fourth child, which Kids has just guaranteed; Kids must stay
                // before this line.
                Have(item.MainObj.transform.GetChild(3), typeof(Spine.Unity.SkeletonAnimation));
            }
        },
        // HGSPB, HYS, HZ, LN (host/Level<CODE>.cs)
        ["TC_Game0_XiangShui_HGSPB"] = XiangShui_HGSPB, ["TC_Game2_AnShunLaRan_HGSPB"] = AnShunLaRan_HGSPB,
        ["AT_IssueTask_JC_HGSPB"] = JC_HGSPB, ["AT_IssueTask_YPXD_HGSPB"] = YPXD_HGSPB, ["AT_IssueTask_KLNL_HGSPB"] = KLNL_HGSPB,
        ["AT_IssueTask_HTMY_HYS"] = HTMY_HYS, ["AT_IssueTask_TBE_HYS"] = TBE_HYS, ["TC_Game4_TBE_HYS"] = TBEPanel_HYS,
        ["TC_Game0_FNTK_HZ"] = FNTK_HZ, ["TC_Game1_DJJ_HZ"] = DJJ_HZ, ["TC_Game2_BQLJS_HZ"] = BQLJS_HZ, ["TC_Game3_LP_HZ"] = LP_HZ,
        ["AT_IssueTask_WNZL_HZ"] = WNZL_HZ, ["AT_TaskBase_SCBGL_HZ"] = SCBGL_HZ, ["AT_IssueTask_LFTMX_HZ"] = LFTMX_HZ,
        ["TC_Game4_1_SCBGL_HZ"] = SCBGL1_HZ, ["TC_Game4_2_SCBGL_HZ"] = SCBGL2_HZ, ["TC_Game4_3_SCBGL_HZ"] = SCBGL3_HZ, ["TC_Game4_4_SCBGL_HZ"] = SCBGL4_HZ,
        ["TC_Game4_5_SCBGL_HZ"] = SCBGL5_HZ, ["AT_TaskBase_LZJB_HZ"] = LZJB_HZ,
        ["TC_Game2_ZSH_LN"] = ZSH_LN, ["TC_Game3_JCB_LN"] = JCB_LN, ["TC_Game4_ZXMN_LN"] = ZXMN_LN, ["TC_Game5_ZCFM_LN"] = ZCFM_LN,
        ["AT_IssueTask_SMGS_LN"] = SMGS_LN, ["AT_IsuueTask_LSDLB_LN"] = LSDLB_LN,
        ["TC_Game1_YinHua_HGSPB"] = c => { foreach (var b in ((TC_Game1_YinHua_HGSPB)c).fire_button) Kids(b.transform, 1); },
        ["SZ_TC_05_RotateModule"] = c => { Kids(c.transform, 3, typeof(Image)); Have(c, typeof(Image), typeof(Button)); },
        // the river's 64 cells (8 by 8, row by row from the top) and its right path, from the top row (the boat's end) down to the bottom row
        ["SZ_TC_03"] = c => { ((SZ_TC_03)c).startStr = string.Concat(Enumerable.Range(0, 64).Select(i => i % 6)); ((SZ_TC_03)c)._currectArr = new List<int> { 3, 11, 19, 20, 28, 36, 44, 43, 51, 59 }; },
        ["SZ_TC_03_ClickModule"] = c => { Have(c, typeof(Image), typeof(Button)); Kids(c.transform, 3); for (int i = 0; i < 3; i++) Kids(c.transform.GetChild(i), 1, typeof(Image)); },
        ["AT_IssueTask_YKZ_FHGZ"] = c =>
        {
            var task = (AT_IssueTask_YKZ_FHGZ)c;
            // Both objects sit at x 1.5 and negative y below the task, so they cannot share a
            // place with the column at x 0 that BuildTask's Placer climbs from y 3, nor with the
            // NPC at the origin or the reward at (0, -3). YKZTourists runs only after both fields
            // are assigned.
            task.paopao = Content("paopao", c.transform, new Vector3(1.5f, -3, 0)).transform;
            task.maomao = Element<ChatElement>("maomao", c.transform, new Vector3(1.5f, -6, 0)).transform;
            YKZTourists(task);
        },
        ["AT_IssueTask_FC_DALSAVEX"] = c => FCTiles((AT_IssueTask_FC_DALSAVEX)c),
        ["AT_TaskBase_LFHP_FHGZ"] = c => { foreach (Transform t in ((AT_TaskBase_LFHP_FHGZ)c).jian) Have(t, typeof(ElementContent)); },
        ["TC_Game2_JSZ_YN"] = c => JSZ_YN((TC_Game2_JSZ_YN)c), ["TC_Game3_BZX_YN"] = c => BZX_YN((TC_Game3_BZX_YN)c), ["TC_Game4_TD_YN"] = c => TD_YN((TC_Game4_TD_YN)c),
        ["AT_IssueTask_ZJ_TT"] = c => { var dogs = ((AT_IssueTask_ZJ_TT)c).otherDogs = Child("otherDogs", c.transform, new Vector3(-1.5f, 3, 0)).transform; Element<AT_TaskItem_TT>("dog", dogs, Vector3.zero).chatStr = NpcLine; },
        ["AT_IssueTask_ZZBX_TT"] = c => { var t = (AT_IssueTask_ZZBX_TT)c; t.othertapes.ForEach(o => o.chatStr = NpcLine); t.tapes.ForEach(o => o.gameObject.SetActive(false)); },
        ["AT_IssueTask_ZNBF_TWG"] = c => { var items = ((AT_TaskBase)c).ATelements; for (int i = 0; i < items.Count; i++) { ((AT_TaskItem_ZNBF_TWG)items[i]).index = i; items[i].chatStr = NpcLine; } },
        ["TC_Game3_LWY_TWG"] = c => LWY_TWG((TC_Game3_LWY_TWG)c), ["AT_IssueTask_RCZB_TWG"] = c => RCZB_TWG((AT_IssueTask_RCZB_TWG)c),
        ["AT_IssueTask_LWY_TWG"] = c => Door("door", c, 4), ["TC_Game1_CiZuan_TWG"] = c => CiZuan_TWG((TC_Game1_CiZuan_TWG)c),
        ["AT_IssueTask_THYW_TWG"] = c => THYW_TWG((AT_IssueTask_THYW_TWG)c), ["TC_Game2_L1_TWG"] = c => L1_TWG((TC_Game2_L1_TWG)c), ["TC_Game2_L3_TWG"] = c => L3_TWG((TC_Game2_L3_TWG)c),
        ["AT_Game1_DMCH_TT"] = c => { foreach (Button b in ((AT_Game1_DMCH_TT)c).point_btns) Kids(b.transform, 1); },
        ["AT_IssueTask_ZZTG_TT"] = c => { var t = (AT_IssueTask_ZZTG_TT)c; t.mans.Concat(t.womans).ToList().ForEach(b => b.chatStr = NpcLine); },
        ["AT_IssueTask_YLP_TWG"] = c => { var t = (AT_IssueTask_YLP_TWG)c; t.aT_TaskItem_YLP_TWGs = t.ATelements.Cast<AT_TaskItem_YLP_TWG>().ToList(); },
        ["AT_TaskBase_GX_TWG"] = c => { var t = (AT_TaskBase_GX_TWG)c; t.prop = t.finishElement; t.endTime = 3; },
        ["AT_Task14_BirdFly_WELVORIO"] = c => { foreach (Transform perch in ((AT_Task14_BirdFly_WELVORIO)c).pos) perch.SetParent(c.transform.parent, true); },
        ["AT_IssueTask_MB_TT"] = c => (((AT_IssueTask_MB_TT)c).biandan = Child("biandan", c.transform, new Vector3(0, -1, 0)).transform).gameObject.SetActive(false),
        ["AT_Task6_OXJYD_TW"] = c => { foreach (GameObject g in ((AT_Task6_OXJYD_TW)c).obj_ATs) g.SetActive(false); },
        ["AT_IssueTask_YZ_YCL"] = c => YZ_YCL((AT_IssueTask_YZ_YCL)c),
        ["AT_IssueTask_JZY_YCL"] = c => JZY_YCL((AT_IssueTask_JZY_YCL)c), ["AT_IssueTask_XMZX_YCL"] = c => ((AT_IssueTask_XMZX_YCL)c).moveAllCount = 5,
        ["AT_IssueTask_HPJB_YCL"] = c => HPJB_YCL((AT_IssueTask_HPJB_YCL)c),
        // NMG, NX, LS, XZ, MELSATOR (host/Level<CODE>.cs)
        ["TC_Game2_TaoTieTuHai_NMG"] = TaoTieTuHai_NMG, ["TC_Game1_MengGuDao_NMG"] = MengGuDao_NMG, ["TC_Game0_KongLongDan_NMG"] = KongLongDan_NMG,
        ["AT_IssueTask_XMGB_NMG"] = XMGB_NMG, ["AT_IssueTask_BYH_NMG"] = BYH_NMG, ["AT_IssueTask_MGWW_NMG"] = MGWW_NMG, ["AT_IssueTask_MGW_NMG"] = MGW_NMG, ["AT_IssueTask_BTJZ_NMG"] = BTJZ_NMG,
        ["AT_IssueTask_KZYHQ_NX"] = KZYHQ_NX, ["AT_IssueTask_TYQP_NX"] = TYQP_NX, ["TC_Game5_NMB_NX"] = NMB_NX, ["TC_Game6_JMMO_NX"] = JMMO_NX,
        ["TC_Game0_FXSB_LS"] = FXSB_LS, ["TC_Game2_YST_LS"] = YST_LS, ["TC_Game3_WZJQ_LS"] = WZJQ_LS, ["AT_Issue_GaWuHe"] = GaWuHe_LS, ["AT_Issue_TianZhu"] = TianZhu_LS,
        ["AT_Base_XiZangBiYanHu"] = XiZangBiYanHu_XZ,
        ["TC_Game3_HeTu_MELSATOR"] = HeTu_MELSATOR, ["TC_Game4_LongJiao_MELSATOR"] = LongJiao_MELSATOR, ["TC_Game0_QuLuo_MELSATOR"] = QuLuo_MELSATOR, ["TC_Game2_ZhanQi_MELSATOR"] = ZhanQi_MELSATOR,
        ["AT_Issue_SGXR_MELSATOR"] = SGXR_MELSATOR, ["AT_Issue_BS_MELSATOR"] = BS_MELSATOR, ["AT_Issue_RZZS_MELSATOR"] = RZZS_MELSATOR, ["AT_Issue_LJJLH_MELSATOR"] = LJJLH_MELSATOR,
        ["Game0_Answer_JQMD_GD"] = c => ((Game0_Answer_JQMD_GD)c).btn_Click = Btn("btn_Click", c.transform),
        ["Game2_Ball_WYJMX_GD"] = c => ((Game2_Ball_WYJMX_GD)c).btn_Ball = Btn("btn_Ball", c.transform),
        ["Game1_Point_DWQJD_GD"] = c => { var p = (Game1_Point_DWQJD_GD)c; p.btn_Click = Btn("btn_Click", c.transform); p.rect_Pos = (RectTransform)p.btn_Click.transform; },
        // the skip buttons of the pop-ups, wired to their handlers as in the scenes
        ["Game0_JQMD_GD"] = c => OnClick(((Game0_JQMD_GD)c).obj_Skip, ((Game0_JQMD_GD)c).Z_BtnClick_Skip),
        ["Game1_DWQJD_GD"] = c => OnClick(((Game1_DWQJD_GD)c).skipBtn, ((Game1_DWQJD_GD)c).Z_BtnCLick_SkipGame),
        ["TC_Game0_TST_BJ"] = c => WireTST((TC_Game0_TST_BJ)c),
        ["AT_IssueTask_ZLYYY_BJ"] = c => PanelEntry(c, "entry_NC", 1),
        // the decoys (three ducks, four fake scissors) say a line when tapped (a chat element's box is on only with a line)
        ["AT_IssueTask_XBY_FHGZ"] = c => { foreach (AT_TaskItem_XBY_FHGZ duck in ((AT_IssueTask_XBY_FHGZ)c).yazi) duck.chatStr = NpcLine; },
        ["AT_IssueTask_BX_DALSAVEX"] = c => BXBuckets((AT_IssueTask_BX_DALSAVEX)c),
        ["AT_IssueTask_NGG_DALSAVEX"] = c => NGGStanding((AT_IssueTask_NGG_DALSAVEX)c),
        ["AT_IssueTask_WMZJD_BJ"] = c => { foreach (AT_TaskItem fake in ((AT_IssueTask_WMZJD_BJ)c).fadeScissor) fake.chatStr = NpcLine; },
        ["TC_Game5_ShenFanGouXiang_DH"] = c => SFGXDials((TC_Game5_ShenFanGouXiang_DH)c),
        ["TC_Game4_1_PinTu_DH"] = c => PinTuTiles((TC_Game4_1_PinTu_DH)c),
        ["TC_Game4_2_FengShaTa_DH"] = c => FengShaTaFloor((TC_Game4_2_FengShaTa_DH)c),
        ["TC_Game6_DengShen_DH"] = c => WireDengShen((TC_Game6_DengShen_DH)c),
        // the dark lattice slides within its own frame
        ["AT_IssueTask_FJQB_EMS"] = c => ((AT_IssueTask_FJQB_EMS)c).lattice = Child("lattice", Child("latticeFrame", c.transform, new Vector3(1.5f, 0, 0)).transform, Vector3.zero).transform,
        // the cat hiding in an item is its third child
        ["AT_IssueTask_JGJ_EMS"] = c => { foreach (AT_TaskItem item in ((AT_TaskBase)c).ATelements) Kids(item.MainObj.transform, 3); },
        ["AT_IssueTask_LHD_EMS"] = c => LHDLamps((AT_IssueTask_LHD_EMS)c),
        // the waiter carrying the teapot: its pictures without and with tea
        ["AT_IssueTask_CZTH_EMS"] = c => { var czth = (AT_IssueTask_CZTH_EMS)c; czth.aniObj = Child("aniObj", c.transform, new Vector3(1.5f, 0, 0)).transform; Kids(czth.aniObj, 2); },
        ["TC_Game2_ZhangPeng2_DH"] = c => ZhangPeng2Candle((TC_Game2_ZhangPeng2_DH)c),
        ["AT_TaskBase_FHD_FHGZ"] = c => FHDDial((AT_TaskBase_FHD_FHGZ)c),
        ["TC_Game4_3_DiGong_DH"] = c => DiGongScriptures((TC_Game4_3_DiGong_DH)c),
        ["TC_Game3_ShiKu_DH"] = c => ShiKuLamps((TC_Game3_ShiKu_DH)c), ["AT_IssueTask_TY_DH"] = c => TentItem((AT_IssueTask_TY_DH)c),
        ["TC_Game1_NC_BJ"] = c => OnClick(((TC_Game1_NC_BJ)c).skipButton.gameObject, ((TC_Game1_NC_BJ)c).OnClickSkipButton, hidden: true),
        ["TC_Game0_GJT_DALSAVEX"] = c => GJTPlates((TC_Game0_GJT_DALSAVEX)c),
        ["TC_Game2_TSC_DALSAVEX"] = c => OnClick(((TC_Game2_TSC_DALSAVEX)c).skipButton.gameObject, ((TC_Game2_TSC_DALSAVEX)c).OnClickSkipButton, hidden: true),
    };

    /// <summary>The object at that path below the component (made where missing), with the given components.</summary>
    static Transform Path(Component c, string path, params Type[] components)
    {
        // Each part of the path is looked up among the current object's children and created there
        // when absent. Intermediate objects are created the same way as the last one: through Ui
        // when any requested component is a UnityEngine.UI type, else as a plain Child at the
        // parent's origin. Only the final object receives the components. For "quan/img" with
        // Image, a missing quan and a missing img both go through Ui, and img alone gets the
        // Image.
        Transform t = c.transform;
        foreach (string part in path.Split('/'))
            t = t.Find(part) ?? (IsUi(components) ? Ui(part, t) : Child(part, t, Vector3.zero)).transform;
        Have(t, components);
        return t;
    }

    /// <summary>
    /// True when any requested type lives in the UnityEngine.UI namespace, such as Image or Button;
    /// an empty list or engine types like SpriteRenderer give false, which sends callers to Child
    /// instead.
    /// </summary>
    static bool IsUi(Type[] components) => components.Any(t => t.Namespace == "UnityEngine.UI");

    static void Have(Component c, params Type[] components)
    {
        // A component is added only when GetComponent finds none of that type (a subclass counts),
        // so running a Needs entry twice on the same object adds nothing twice. It acts on the
        // component's whole GameObject, so Have(item, typeof(Animation)) puts the Animation on the
        // item's own object, not on a child.
        foreach (Type t in components) if (c.GetComponent(t) == null) c.gameObject.AddComponent(t);
    }

    /// <summary>At least count children below t, with the given components.</summary>
    static void Kids(Transform t, int count, params Type[] components)
    {
        // Children are named by the count at the moment of creation: with one existing child and
        // three requested, "child1" and "child2" are added. Existing children are kept and extras
        // are never removed, so count is a minimum, not an exact size.
        while (t.childCount < count)
        {
            if (IsUi(components)) Ui("child" + t.childCount, t);
            else Child("child" + t.childCount, t, Vector3.zero);
        }
        // The components go on the first count children, including any that were already there;
        // children beyond count are left untouched.
        for (int i = 0; i < count; i++) Have(t.GetChild(i), components);
    }

    /// <summary>
    /// Registers a builder per city code, the LevelCommonRes builder, and builders for every pooled
    /// bubble, effect and level pop-up, keyed by the names the scenes and LevelCommonRes ask for.
    /// </summary>
    static void RegisterLevels()
    {
        // One scene per city id from 0 up to Cities - 1, keyed by the code LevelNameDic gives that
        // id.
        for (int id = 0; id < Cities; id++)
        {
            // code is declared inside the loop body, so each lambda captures its own code;
            // capturing the loop counter instead would leave every scene builder reading the
            // counter's final value.
            string code = LevelNameDic.LevleNameDictionary[id];
            StandIn.Scenes[code] = () => Level(code);
        }
        // LevelCommonRes asks StandIn.Prefab for the pop-up and pool prefabs by the names
        // registered further down in this method, so building it needs those later registrations
        // in place.
        StandIn.Prefabs["LevelCommonRes"] = LevelCommonRes;
        // SetFields skips any Class.field listed in StandIn.EmptyFields, so merging this table
        // keeps the two picked-item fields empty in every scene built afterwards.
        StandIn.EmptyFields.UnionWith(EmptyFields);

        // pooled chat bubbles and effects
        StandIn.Prefabs["NormalChatModel"] = () =>
        {
            // ChatBubble has already made main/img_di and main/img_jiantou with their Images,
            // which is what lets these two Find paths resolve.
            NormalChatModel m = ChatBubble<NormalChatModel>("NormalChatModel");
            m.img_di = m.transform.Find("main/img_di").GetComponent<Image>();
            m.img_jiantou = m.transform.Find("main/img_jiantou").GetComponent<Image>();
            // Three sprites each, loaded as chat_di_0 to chat_di_2 and chat_jiantou_0 to
            // chat_jiantou_2.
            m.sprite_Di = Sprites("chat_di", 3);
            m.sprite_Jiantou = Sprites("chat_jiantou", 3);
            return m.gameObject;
        };
        StandIn.Prefabs["ATTriggerChatModel"] = () => ChatBubble<ATTriggerChatModel>("ATTriggerChatModel").gameObject;
        StandIn.Prefabs["ATCountShowChatModel"] = () => ChatBubble<ATCountShowChatModel>("ATCountShowChatModel").gameObject;
        StandIn.Prefabs["ATTaskRewardModel"] = () =>
        {
            // The reward bubble starts from the same layout as the other bubbles and is then
            // rearranged below.
            ATTaskRewardModel m = ChatBubble<ATTaskRewardModel>("ATTaskRewardModel");
            Transform di = m.transform.Find("main/img_di");
            // The arrow is moved under img_di with worldPositionStays false, so it keeps its local
            // values relative to the new parent instead of its world place.
            m.transform.Find("main/img_jiantou").SetParent(di, false);
            // Contain sits inside img_di and holds the txt_name text and a "di" image with
            // ATParent inside it.
            Transform contain = Ui("Contain", di).transform;
            Txt("txt_name", contain);
            Ui("ATParent", Ui("di", contain, typeof(Image)).transform);
            return m.gameObject;
        };
        StandIn.Prefabs["ATFoundEffect"] = () =>
        {
            // The effect's class is on the root, so Pool can read it as the prefab's
            // PoolCaCheElement.
            ATFoundEffect e = Add("ATFoundEffect", null, typeof(ATFoundEffect)).GetComponent<ATFoundEffect>();
            e.uvTran = Add("uv", e.transform, typeof(SpriteRenderer)).transform;
            // uvSR is read from the uv child, so uvTran must be assigned first; uvs holds five
            // frames, found_uv_0 to found_uv_4.
            e.uvSR = e.uvTran.GetComponent<SpriteRenderer>();
            e.uvs = Sprites("found_uv", 5);
            return e.gameObject;
        };
        StandIn.Prefabs["ATShowNameModel"] = () =>
        {
            // The name model is a UI object whose only child is its text.
            ATShowNameModel m = Ui<ATShowNameModel>("ATShowNameModel", null);
            m.text = Txt("text", m.transform);
            return m.gameObject;
        };
        StandIn.Prefabs["GhostEffectModel"] = () =>
        {
            // img_Content is the ghost model's single image child.
            GhostEffectModel m = Ui<GhostEffectModel>("GhostEffectModel", null);
            m.img_Content = Ui<Image>("img_Content", m.transform);
            return m.gameObject;
        };

        // the level pop-ups that LevelCommonEffectMgr makes on first use
        StandIn.Prefabs["SouvenirGotTC"] = () => Popup<SouvenirGotTC>("SouvenirGotTC", tc =>
        {
            // mainObj is made first because the shade and close button are placed under it; both
            // are wired to the same CloseWindw.
            tc.mainObj = Ui("mainObj", tc.transform);
            tc.shadeObj = On("shadeObj", tc.mainObj.transform, tc.CloseWindw);
            tc.closeButtonObj = On("closeButtonObj", tc.mainObj.transform, tc.CloseWindw);
            // Runs after the hand-set fields, so SetFields finds them non-null and leaves them;
            // the remaining serialized fields get one-entry lists and, with engineParts, plain
            // objects or engine components under mainObj.
            SetFields(tc, typeof(MonoBehaviour), 1, tc.mainObj.transform, new Placer(Vector3.zero), engineParts: true);
        });
        StandIn.Prefabs["CountTimeStartTC"] = () => Popup<CountTimeStartTC>("CountTimeStartTC", tc =>
        {
            Transform main = Ui("mainObj", tc.transform).transform;
            // Four count images, count0 to count3, all under one mainObj that no field keeps.
            tc.trans_Count = Enumerable.Range(0, 4).Select(i => Ui<Image>("count" + i, main)).ToArray();
        });
        // Only the mainObj/show/zis chain is built, with a CanvasGroup on zis; no field of this
        // pop-up is assigned here.
        StandIn.Prefabs["ChallangeSucTC"] = () => Popup<ChallangeSucTC>("ChallangeSucTC", tc =>
            Ui("zis", Ui("show", Ui("mainObj", tc.transform).transform).transform, typeof(CanvasGroup)));
        StandIn.Prefabs["ChallangeFailTC"] = () => Popup<ChallangeFailTC>("ChallangeFailTC", tc =>
        {
            Transform main = Ui("mainObj", tc.transform).transform;
            // show is created inline and not kept; shibai under it carries the CanvasGroup.
            Ui("shibai", Ui("show", main).transform, typeof(CanvasGroup));
            tc.txt_reason = Txt("txt_reason", main);
            // The close area is wired to CloseWindw and stored in obj_ClickClose.
            tc.obj_ClickClose = On("obj_ClickClose", main, tc.CloseWindw);
        });
        StandIn.Prefabs["SignInWareHouseTC"] = () => Popup<SignInWareHouseTC>("SignInWareHouseTC", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform);
            // One item per collect slot, seven in all, each with a _sourceImg image holding a txt
            // text.
            tc.items = Enumerable.Range(0, CollectSlots).Select(i =>
            {
                SignInWareHouseItem item = Ui<SignInWareHouseItem>("item" + i, tc.main.transform);
                Txt("txt", Ui("_sourceImg", item.transform, typeof(Image)).transform);
                return item;
            }).ToList();
            // btn_GiveUp and btn_AD are wired to their handlers but stored in no field.
            On("btn_GiveUp", tc.main.transform, tc.CloseWindow);
            On("btn_AD", tc.main.transform, tc.Z_Btnclick_ClickAD);
            // The success pop-up is built as a child of this pop-up, with its own zhezhao, main
            // and back-home button.
            tc.sucTC = Ui<SignInSucTC>("SignInSucTC", tc.transform);
            tc.sucTC.zhezhao = Ui("zhezhao", tc.sucTC.transform, typeof(Image));
            tc.sucTC.main = Ui("main", tc.sucTC.transform);
            On("btn_BackHome", tc.sucTC.main.transform, tc.sucTC.Z_BtnClick_BackHome);
        });
        StandIn.Prefabs["SettlementResultTC"] = () => Popup<SettlementResultTC>("SettlementResultTC", tc =>
        {
            Transform show = Ui("obj_Show", tc.transform).transform;
            tc.obj_Show = show.gameObject;
            // Seven result items, each with a background image, a source image and, on that image,
            // the new mark and the count and gold texts.
            tc.itemList = Enumerable.Range(0, CollectSlots).Select(i =>
            {
                SettlementResultItem item = Ui<SettlementResultItem>("item" + i, show);
                Ui("bgAchieve", item.transform, typeof(Image));
                Transform source = Ui("img_Source", item.transform, typeof(Image)).transform;
                Ui("img_New", source, typeof(Image));
                Txt("txt_Count", source);
                Txt("txt_GoldInfo", source);
                return item;
            }).ToList();
            // btn_Get is wired but not stored.
            On("btn_Get", show, tc.Z_BtnClick_Get);
        });
        StandIn.Prefabs["PreFinishGameISSureTC"] = () => Popup<PreFinishGameISSureTC>("PreFinishGameISSureTC", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform);
            tc.txt_Get = Txt("txt_Get", tc.main.transform);
            // obj_Get and obj_Sure both call Z_BtnCLick_ShouHuo; obj_Back and btn_Close both close
            // the window.
            tc.obj_Get = On("obj_Get", tc.main.transform, tc.Z_BtnCLick_ShouHuo);
            tc.obj_Sure = On("obj_Sure", tc.main.transform, tc.Z_BtnCLick_ShouHuo);
            tc.obj_Back = On("obj_Back", tc.main.transform, tc.Z_BtnClick_CloseWindow);
            On("btn_Close", tc.main.transform, tc.Z_BtnClick_CloseWindow);
        });
        StandIn.Prefabs["PreFinishGame_SouIsNotGet_IssueTC"] = () => Popup<PreFinishGame_SouIsNotGet_IssueTC>("PreFinishGame_SouIsNotGet_IssueTC", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform, typeof(CanvasGroup));
            // group is the CanvasGroup requested on main by the line before, read back from that
            // object.
            tc.group = tc.main.GetComponent<CanvasGroup>();
            On("btn_Sure", tc.main.transform, tc.Z_BtnCLick_ShouHuo);
            On("btn_Close", tc.main.transform, tc.Z_BtnClick_CloseWindow);
        });
        StandIn.Prefabs["FailIsAddTimeTC"] = () => Popup<FailIsAddTimeTC>("FailIsAddTimeTC", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform);
            tc.img_HeadIcon = Ui<Image>("img_HeadIcon", tc.main.transform);
            tc.obj_Suc = Ui("obj_Suc", tc.main.transform);
            tc.obj_Fail = Ui("obj_Fail", tc.main.transform);
            // Both buttons sit under obj_Fail, so they are shown only while that part is active;
            // obj_Suc gets no button.
            On("btn_SeeAdv", tc.obj_Fail.transform, tc.ClickSeeAdv);
            On("btn_Close", tc.obj_Fail.transform, tc.Z_BtnClick_CloseWindow);
        });
        // The shade itself is the close button: a tap anywhere on it closes SucTellTC.
        StandIn.Prefabs["SucTellTC"] = () => Popup<SucTellTC>("SucTellTC", tc => tc.zhezhao = On("zhezhao", tc.transform, tc.CloseWindow));
        StandIn.Prefabs["GameAgainTC"] = () => Popup<GameAgainTC>("GameAgainTC", tc =>
        {
            tc.main = Ui("main", tc.transform);
            // All three buttons are both stored and wired, each to its own handler.
            tc.obj_Ad = On("obj_Ad", tc.main.transform, tc.Z_Btnclick_ClickAD);
            tc.obj_Close = On("obj_Close", tc.main.transform, tc.Z_BtnClick_CLoseWindow);
            tc.obj_GuideAd = On("obj_GuideAd", tc.main.transform, tc.Z_BtnLCick_NewGuide);
        });
        StandIn.Prefabs["HandBookTC_Level"] = () => Popup<HandBookTC_Level>("HandBookTC_Level", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform);
            tc.txt_Title = Txt("txt_Title", tc.main.transform);
            tc.txt_FootInfo = Txt("txt_FootInfo", tc.main.transform);
            // Eight specialty tiles and fifteen souvenir tiles; Tile is given "target" and
            // "kuangdi/target" respectively as the sub-path of each.
            tc.specialItem = Enumerable.Range(0, SpecialtyGroups).Select(i => Tile<HandBook_CollectItem>("special" + i, tc.main.transform, "target")).ToList();
            tc.souvenirItem = Enumerable.Range(0, Souvenirs).Select(i => Tile<HandBook_SouItem>("souvenir" + i, tc.main.transform, "kuangdi/target")).ToList();
            On("btn_Close", tc.main.transform, tc.CloseWindow);
        });
        StandIn.Prefabs["CollectInfoTC_Level"] = () => Popup<CollectInfoTC_Level>("CollectInfoTC_Level", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform, typeof(CanvasGroup));
            // canvansGroup is read back from main, which the previous call made with a
            // CanvasGroup.
            tc.canvansGroup = tc.main.GetComponent<CanvasGroup>();
            tc.txt_Title = Txt("txt_Title", tc.main.transform);
            tc.obj_Close = On("obj_Close", tc.main.transform, tc.Z_BtnClick_CLoseWindow);
        });
        StandIn.Prefabs["SouInfoTC_Level"] = () => Popup<SouInfoTC_Level>("SouInfoTC_Level", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform, typeof(CanvasGroup));
            tc.canvansGroup = tc.main.GetComponent<CanvasGroup>();
            tc.obj_Close = On("obj_Close", tc.main.transform, tc.Z_BtnClick_CLoseWindow);
            // As with SouvenirGotTC, the fields set above are skipped and the rest are filled with
            // one-entry lists under main.
            SetFields(tc, typeof(MonoBehaviour), 1, tc.main.transform, new Placer(Vector3.zero), engineParts: true);
        });
        StandIn.Prefabs["RecommCountIsAddTC"] = () => Popup<RecommCountIsAddTC>("RecommCountIsAddTC", tc =>
        {
            tc.zhezhao = Ui("zhezhao", tc.transform, typeof(Image));
            tc.main = Ui("main", tc.transform, typeof(CanvasGroup));
            tc.canvansGroup = tc.main.GetComponent<CanvasGroup>();
            // The ad button is wired but not stored; obj_Close keeps the close button.
            On("btn_SeeAdv", tc.main.transform, tc.Z_BtnClick_SeeAdv);
            tc.obj_Close = On("obj_Close", tc.main.transform, tc.CloseWindow);
        });
    }

    /// <summary>A button of a pop-up, its click wired to the pop-up's method as the prefab's button would be.</summary>
    static GameObject On(string name, Transform parent, UnityEngine.Events.UnityAction action)
    {
        // Returns the GameObject because the pop-ups' button fields are GameObjects; the listener
        // stays on the Button component.
        Button b = Btn(name, parent);
        b.onClick.AddListener(action);
        return b.gameObject;
    }

    /// <summary>
    /// Loads name_0 to name_{count-1}; the array has count entries, with null wherever Resources
    /// has no such sprite. Sprites("jiantou", 2) loads jiantou_0 and jiantou_1.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => Resources.Load<Sprite>(name + "_" + i)).ToArray();

    /// <summary>A pooled bubble: main (CanvasGroup) with img_di holding txt_content, and img_jiantou.</summary>
    static T ChatBubble<T>(string name) where T : Component
    {
        // The model class is on the bubble's root object, which is what Pool later reads as its
        // PoolCaCheElement.
        T model = Ui<T>(name, null);
        // main carries the CanvasGroup; txt_content lives inside img_di and img_jiantou is
        // img_di's sibling, an arrangement the reward bubble's builder changes afterwards.
        GameObject main = Ui("main", model.transform, typeof(CanvasGroup));
        GameObject di = Ui("img_di", main.transform, typeof(Image));
        Txt("txt_content", di.transform);
        Ui("img_jiantou", main.transform, typeof(Image));
        return model;
    }

    /// <summary>A level pop-up: a full-screen UI object with its class; the rest a scene file would hold is left to the fill step.</summary>
    static GameObject Popup<T>(string name, Action<T> build) where T : Component
    {
        // build may be null, in which case only the object with its class is made.
        T tc = Ui<T>(name, null);
        build?.Invoke(tc);
        return tc.gameObject;
    }

    // ------------------------------------------------------------------ LevelCommonRes

    /// <summary>
    /// The level's common prefab. Child 0 (UI canvas): the back button with its confirm panel, the collect box
    /// and the recommend box. Child 1 (pop-up canvas): LevelCommonEffectMgr, parent of the pop-ups. Then the
    /// hint effect and the pools.
    /// </summary>
    static GameObject LevelCommonRes()
    {
        GameObject root = Add("LevelCommonRes", null);
        // These two canvases are the first objects made under root, which is what gives them child
        // indices 0 and 1; anything added under root before them would shift those indices.
        GameObject ui = Ui("Canvas_LevelUI", root.transform, typeof(Canvas), typeof(GraphicRaycaster));
        GameObject tcCanvas = Ui("Canvas_LevelTC", root.transform, typeof(Canvas), typeof(GraphicRaycaster));
        ((RectTransform)ui.transform).sizeDelta = ((RectTransform)tcCanvas.transform).sizeDelta = new Vector2(1080, 1920);

        // back: a confirm panel whose yes button goes back to the hall
        Button back = Btn("btn_Back", ui.transform);
        // The confirm panel lives on the UI canvas and starts with both zhezhao and main hidden;
        // the back button only opens it, btn_Sure goes home and btn_Close closes it again.
        SingIn_SureBackTC sureBack = Ui<SingIn_SureBackTC>("SureBackTC", ui.transform);
        sureBack.zhezhao = Ui("zhezhao", sureBack.transform, typeof(Image));
        sureBack.main = Ui("main", sureBack.transform, typeof(Image));
        sureBack.zhezhao.SetActive(false);
        sureBack.main.SetActive(false);
        Btn("btn_Sure", sureBack.main.transform).onClick.AddListener(sureBack.Z_BtnClick_BackHome);
        Btn("btn_Close", sureBack.main.transform).onClick.AddListener(sureBack.Z_BtnClick_CloseWindow);
        back.onClick.AddListener(sureBack.OpenWindow);

        // recommend box and collect box
        RecommendBox recommend = Ui<RecommendBox>("RecommendBox", ui.transform);
        // The recommend box's button, count text and specialty image are made as its children and
        // stored directly.
        recommend.btn_Find = Btn("btn_Find", recommend.transform);
        recommend.txt_Count = Txt("txt_Count", recommend.transform);
        recommend.img_Special = Ui<Image>("img_Special", recommend.transform);

        PassCollectBox box = Ui<PassCollectBox>("PassCollectBox", ui.transform);
        // These four box fields are passed to Set by name rather than assigned directly; both
        // rects come from the objects just made.
        Set(box, "Rect_this", (RectTransform)box.transform);
        Set(box, "rect_RecommendBox", (RectTransform)recommend.transform);
        Button arrow = Btn("btn_BackPack", box.transform);
        // The arrow button toggles the box's moving state and also serves as the box's
        // Trans_Button.
        arrow.onClick.AddListener(box.Z_Btnclick_CnageMovingState);
        box.Trans_Button = arrow.transform;
        box.Img_JianTou = Ui<Image>("img_JianTou", arrow.transform);
        box.img_TuJian = Ui<Image>("img_TuJian", box.transform);
        Button handBook = Btn("btn_HandBook", box.img_TuJian.transform);
        // OpenHandBook is added to the hand-book button's own object and its method wired to that
        // button's click.
        handBook.onClick.AddListener(handBook.gameObject.AddComponent<OpenHandBook>().Z_BtnCick_OpenHandBook);
        box.Sprite_JianTou = Sprites("jiantou", 2);
        Btn("btn_PreFinish", box.transform).onClick.AddListener(box.Z_BtnCLick_IsPreFinishGame);
        Transform slots = Ui("items", box.transform).transform;
        var items = new List<PassCollectItem>();
        var targets = new List<Transform>();
        // Each slot i gets an item and a target, made alternately under "items", so items[i] and
        // targetPos[i] always describe the same slot; seven of each.
        for (int i = 0; i < CollectSlots; i++)
        {
            items.Add(CollectSlot(i, slots));
            targets.Add(Ui("target" + i, slots).transform);
        }
        // The list and the array are handed over only after the loop, so both hold all seven
        // entries.
        Set(box, "items", items);
        Set(box, "targetPos", targets.ToArray());

        // pop-ups
        LevelCommonEffectMgr effects = tcCanvas.AddComponent<LevelCommonEffectMgr>();
        // Each pop-up field takes the prefab registered under the same name in RegisterLevels.
        effects.souvenirGotTC_YJPref = StandIn.Prefab("SouvenirGotTC");
        effects.countTimeStartTC_YJPref = StandIn.Prefab("CountTimeStartTC");
        effects.challangeSucTC_YJPref = StandIn.Prefab("ChallangeSucTC");
        effects.challangeFailTC_YJPref = StandIn.Prefab("ChallangeFailTC");
        effects.signInWareHouseTC_YJPref = StandIn.Prefab("SignInWareHouseTC");
        effects.settlementResultTC_YJPref = StandIn.Prefab("SettlementResultTC");
        effects.preFinishGameISSure_YJPref = StandIn.Prefab("PreFinishGameISSureTC");
        effects.preFinishGame_SouIsNotGet_IssueTC_YJPref = StandIn.Prefab("PreFinishGame_SouIsNotGet_IssueTC");
        effects.failIsAddTimeTC_Pref = StandIn.Prefab("FailIsAddTimeTC");
        effects.sucTellTC_Pref = StandIn.Prefab("SucTellTC");
        effects.gameAgainTC_Pref = StandIn.Prefab("GameAgainTC");
        effects.handBookTC_Level_Pref = StandIn.Prefab("HandBookTC_Level");
        effects.collectInfoTC_Level_Pref = StandIn.Prefab("CollectInfoTC_Level");
        effects.souInfoTC_Level_Pref = StandIn.Prefab("SouInfoTC_Level");
        effects.recommCountIsAddTC_Pref = StandIn.Prefab("RecommCountIsAddTC");

        // hint effect: a shade with a mask hole
        HelpFind help = Add("HelpFind", root.transform, typeof(HelpFind)).GetComponent<HelpFind>();
        // The mask and the shade are siblings under main; sprite_Mode takes helpfind_mode_0 and
        // helpfind_mode_1.
        GameObject helpMain = Add("main", help.transform);
        Add("mask", helpMain.transform, typeof(SpriteMask));
        Add("shade", helpMain.transform, typeof(SpriteRenderer));
        help.sprite_Mode = Sprites("helpfind_mode", 2);

        // pools
        PoolManager pools = Add("PoolManager", root.transform, typeof(PoolManager)).GetComponent<PoolManager>();
        // Each pool gets the bubble or effect prefab of that name through Pool.
        pools.chatModel = Pool("NormalChatModel");
        pools.aTTriggerChatModel = Pool("ATTriggerChatModel");
        pools.aTCountShowChatModel = Pool("ATCountShowChatModel");
        pools.aTRewardModel = Pool("ATTaskRewardModel");
        pools.atFindEffect = Pool("ATFoundEffect");
        pools.atShowNameEffect = Pool("ATShowNameModel");
        pools.ghostModel = Pool("GhostEffectModel");
        return root;
    }

    /// <summary>
    /// prefab is the PoolCaCheElement on the prefab's root object, so each pooled builder must put
    /// a class of that kind on its root; GetComponent gives null otherwise.
    /// </summary>
    static PoolCaCheObj Pool(string prefab) => new PoolCaCheObj { prefab = StandIn.Prefab(prefab).GetComponent<PoolCaCheElement>() };

    /// <summary>A collect box slot: main with its button, the specialty part and the task (achievement) part.</summary>
    static PassCollectItem CollectSlot(int index, Transform parent)
    {
        // A slot has two views under main: obj_CollectModel for a specialty and obj_JMModel for a
        // task.
        PassCollectItem item = Ui<PassCollectItem>("item" + index, parent);
        Transform main = Ui("main", item.transform).transform;
        Btn("btn", main);
        // The specialty view holds the normal image, its count text and a title image with the
        // title text inside.
        item.obj_CollectModel = Ui("obj_CollectModel", main);
        item.img_Normal = Ui<Image>("img_Normal", item.obj_CollectModel.transform);
        item.txt_NormalCount = Txt("txt_NormalCount", item.obj_CollectModel.transform);
        item.img_TitleDi = Ui<Image>("img_TitleDi", item.obj_CollectModel.transform);
        item.txt_Title = Txt("txt_Title", item.img_TitleDi.transform);
        item.obj_JMModel = Ui("obj_JMModel", main);
        Transform jm = item.obj_JMModel.transform;
        item.img_achieveDi_Normal = Ui<RectTransform>("img_achieveDi_Normal", jm);
        item.img_achieveDi_Get = Ui("img_achieveDi_Get", jm, typeof(Image));
        item.img_shadow = Ui<Image>("img_shadow", jm);
        item.img_shadowFillAmount = Ui<Image>("img_shadowFillAmount", jm);
        item.img_AT = Ui<Image>("img_AT", jm);
        item.img_IssueHead = Ui<Image>("img_IssueHead", jm);
        item.rect_Times = Ui<RectTransform>("rect_Times", jm);
        item.txt_Time = Txt("txt_Time", item.rect_Times);
        // Three colour images share rect_Times with the time text.
        item.obj_Colors = Enumerable.Range(0, 3).Select(i => Ui<Image>("color" + i, item.rect_Times)).ToArray();
        item.txt_Count = Txt("txt_Count", jm);
        item.obj_waitGet = Ui("obj_waitGet", jm, typeof(Image));
        item.effect = Ui<GhostEffect_UGUI>("effect", main);
        // The ghost effect is its own parent transform and takes img_Normal's transform as the
        // image it follows.
        item.effect.trans_Parent = item.effect.transform;
        item.effect.img_Trans = item.img_Normal.transform;
        // ease is a straight line from (0, 0) to (1, 1).
        item.ease = AnimationCurve.Linear(0, 0, 1, 1);
        return item;
    }

    // ------------------------------------------------------------------ a city

    static Type GameType(string name) => GameAssembly.GetType(name, false, false);

    /// <summary>
    /// Tries each name prefix plus the code in the order given and takes the first concrete
    /// subclass of baseType; if none exists the base class itself is used. For code BJ and the
    /// level manager, LevelSceneMananger_BJ is tried before LevelSceneMgr_BJ. GameType matches
    /// case-sensitively and returns null instead of throwing.
    /// </summary>
    static Type LevelType(Type baseType, string code, params string[] names) =>
        names.Select(n => GameType(n + code)).FirstOrDefault(t => t != null && baseType.IsAssignableFrom(t) && !t.IsAbstract) ?? baseType;

    /// <summary>The level's achievement task classes: deriving from AT_TaskBase, the level code ending the name (or starting it, SZ_AT…).</summary>
    static List<Type> LevelTasks(string code)
    {
        // extra stays null when the code has no entry in TasksWithoutCode, which the filter below
        // guards against.
        TasksWithoutCode.TryGetValue(code, out string[] extra);
        // Keeps concrete, non-generic task classes whose name ends with "_" plus the code in any
        // case, starts with the code plus "_AT", or is listed for the code. AT_IssueTask_JJLP_BJ
        // matches BJ by its ending, SZ_AT12 matches SZ by its start. The ordinal sort fixes the
        // order, which decides which class keeps a contested slot in SlotTypes and which classes
        // fill free slots first.
        return GameAssembly.GetTypes()
            .Where(t => typeof(AT_TaskBase).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType)
            .Where(t => t.Name.EndsWith("_" + code, StringComparison.OrdinalIgnoreCase) || t.Name.StartsWith(code + "_AT", StringComparison.Ordinal)
                || (extra != null && extra.Contains(t.Name)))
            .OrderBy(t => t.Name, StringComparer.Ordinal).ToList();
    }

    /// <summary>The two world-space canvases of a level's chats.</summary>
    static void WorldCanvases()
    {
        // Both canvases are root objects rendered in world space at a hundredth of unit scale.
        foreach (string canvasName in new[] { "Canvas_Game_World_200", "Canvas_Game_World_400" })
        {
            GameObject c = Ui(canvasName, null, typeof(Canvas));
            c.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            c.transform.localScale = Vector3.one * 0.01f;
        }
    }

    /// <summary>A city: camera, tips, the two world chat canvases, the level's managers, its mini-game panels, specialties and tasks.</summary>
    static void Level(string code)
    {
        Camera();
        Tips();
        WorldCanvases();

        // the level's manager, with its chat managers beside it
        Type levelType = LevelType(typeof(LevelSceneMananger), code, "LevelSceneMananger_", "LevelSceneMgr_");
        // The level's manager class and both chat managers share one object.
        Add("LevelSceneMananger", null, levelType, typeof(ChatMananger), typeof(ChatElementMananger));

        // The audio source class is picked by the same prefix lookup as the manager.
        AudioWithClips(LevelType(typeof(AudioDataSource), code, "AudioDataSource_"));

        // mini-game panels of the level, by game id
        SceneGamePanelMananger panels = GameCanvas<SceneGamePanelMananger>();
        // GamePanels places each panel at its game id; LevelPanelOrder then receives that list
        // along with the code.
        panels.games = GamePanels(code, panels.transform);
        LevelPanelOrder(code, panels.games);

        // specialties: a group per specialty id, a few places each
        CollectManangerNew collect = Add("CollectManangerNew", null, typeof(CollectManangerNew)).GetComponent<CollectManangerNew>();
        // One sprite per specialty group, named code_specialty_0 to code_specialty_7.
        collect.collectSprite = Enumerable.Range(0, SpecialtyGroups).Select(i => Resources.Load<Sprite>(code + "_specialty_" + i)).ToArray();
        collect.groups = new CollectItemGroup[SpecialtyGroups];
        for (int g = 0; g < SpecialtyGroups; g++)
        {
            CollectItemGroup group = Add("group" + g, collect.transform, typeof(CollectItemGroup)).GetComponent<CollectItemGroup>();
            group.itemGroups = new List<CollectElement>();
            for (int i = 0; i < SpecialtyPlaces; i++)
                group.itemGroups.Add(Element<CollectElement>($"specialty{g}_{i}", group.transform, new Vector3(-30 + 8 * g + 2.5f * i, -14, 0)));
            collect.groups[g] = group;
        }

        // the level's characters (their lines are the level's chat texts by element id) and decorations
        GameObject people = Add("People", null);
        // Characters 0 to 2 stand at x -30, -26 and -22 on y -20; their ElementID equals their
        // index.
        for (int i = 0; i < Characters; i++)
            Element<ChatElement>("person" + i, people.transform, new Vector3(-30 + 4 * i, -20, 0)).ElementID = i;
        // Decorations continue on their own row, six units below the characters.
        Decorations(Add("Decorations", null).transform);

        // achievements: the manager and a task per souvenir slot
        Type atType = LevelType(typeof(ATBaseMananger), code, "ATBaseMananger_", "ATBaseManager_", "ATMananger_", "ATBaseMgr_");
        // The achievement manager class is looked up under four prefixes with the code, else
        // ATBaseMananger itself.
        ATBaseMananger at = Add("ATBaseMananger", null, atType).GetComponent<ATBaseMananger>();
        // Fifteen souvenir and head sprites, named code_sou_i and code_head_i.
        at.sprite_Achieve = Enumerable.Range(0, Souvenirs).Select(i => Resources.Load<Sprite>(code + "_sou_" + i)).ToArray();
        at.sprite_HeadIcon = Enumerable.Range(0, Souvenirs).Select(i => Resources.Load<Sprite>(code + "_head_" + i)).ToArray();
        // isAcieveFinish starts all false and baseItems all null, each with one entry per souvenir
        // slot, so a task's achievement id indexes both.
        at.isAcieveFinish = Enumerable.Repeat(false, Souvenirs).ToList();
        at.baseItems = Enumerable.Repeat<AT_TaskBase>(null, Souvenirs).ToList();

        // SlotTypes gives one class or null per slot.
        Type[] slots = SlotTypes(code, LevelTasks(code));
        GameObject world = Add("Level_" + code, null);
        for (int id = 0; id < Souvenirs; id++)
        {
            // An empty slot leaves its baseItems entry null.
            if (slots[id] == null) continue;
            // Tasks stand 4 units apart on y 0: slot 0 at x -28, slot 14 at x 28.
            at.baseItems[id] = Task(slots[id], id, code, world.transform, new Vector3(-28 + 4 * id, 0, 0));
        }
        // what the level's own achievement manager names (NX: the two alternative triggers)
        SetFields(at, typeof(ATBaseMananger), 2, world.transform, new Placer(new Vector3(-32, 0, 0)));
        // Level-specific parts run last, after the manager's fields and every task exist.
        if (LevelParts.TryGetValue(code, out Action<Transform> parts)) parts(world.transform);
    }

    /// <summary>Characters per level, with chat ids 0 and up; the talking decoration has the next id.</summary>
    const int Characters = 3;

    /// <summary>Decorations a tap plays (a talking figure with an animation, an armature, a spine figure, a cloud, snow, a window) and ambient ones (a walker, a hopper, a floating sign, a lamp).</summary>
    static void Decorations(Transform parent)
    {
        // n is shared by every call of Next.
        int n = 0;
        // Each call moves one step right: the first decoration at (-30, -26), the second at (-26,
        // -26), and so on, so the order of the Next calls decides the positions.
        Vector3 Next() => new Vector3(-30 + 4 * n++, -26, 0);

        ChatElement figure = Element<ChatElement>("deco_Figure", parent, Next());
        // The figure takes the id after the characters' 0 to Characters - 1, which is 3.
        figure.ElementID = Characters;
        ClickPlayAnim playAnim = figure.gameObject.AddComponent<ClickPlayAnim>();
        playAnim.element = figure;
        playAnim.anim = Add("armature", figure.transform, typeof(DragonBones.UnityArmatureComponent)).GetComponent<DragonBones.UnityArmatureComponent>();
        (playAnim.time, playAnim.playName, playAnim.stopName) = (2, "play", "idle");
        // Clicked adds the decoration's handler to its content's click event.
        Clicked(figure.ElementContent, playAnim.Z_Click);

        ElementContent dragon = Content("deco_Armature", parent, Next());
        PlayDragonBones bones = dragon.gameObject.AddComponent<PlayDragonBones>();
        bones.obj = Add("armature", dragon.transform, typeof(DragonBones.UnityArmatureComponent)).GetComponent<DragonBones.UnityArmatureComponent>();
        bones.time = 2;
        // The armature's PlayContoller is wired to the content's click event, the same way as the
        // figure.
        Clicked(dragon, bones.PlayContoller);

        ElementContent spine = Content("deco_Spine", parent, Next());
        PlaySpineAnim spineAnim = spine.gameObject.AddComponent<PlaySpineAnim>();
        spineAnim.skeletonAnimation = Add("skeleton", spine.transform, typeof(Spine.Unity.SkeletonAnimation)).GetComponent<Spine.Unity.SkeletonAnimation>();
        (spineAnim.playTime, spineAnim.playName, spineAnim.endName) = (2, "play", "idle");
        // The spine decoration's Z_ClickSpine is wired to the content's click event in the same
        // way.
        Clicked(spine, spineAnim.Z_ClickSpine);

        ElementContent cloudBox = Content("deco_Cloud", parent, Next());
        // The cloud gets ClickToMove with a one-unit time and two-unit distance but no Clicked
        // wiring.
        ClickToMove cloud = cloudBox.gameObject.AddComponent<ClickToMove>();
        cloud.cloud = Add("cloud", cloudBox.transform, typeof(SpriteRenderer)).transform;
        (cloud.moveTime, cloud.moveDistance) = (1, 2);

        ElementContent snow = Content("deco_Snow", parent, Next());
        Add("xuehua", snow.transform, typeof(ParticleSystem));
        // The snow decoration only carries ClickXue and a particle child; nothing is wired through
        // Clicked.
        snow.gameObject.AddComponent<ClickXue>();

        ElementContent window = Content("deco_Window", parent, Next());
        Add("frame", window.transform, typeof(SpriteRenderer));
        Add("window", window.transform, typeof(SpriteRenderer));
        // The window decoration carries a frame and a window renderer and ClickOpenWindow; nothing
        // is wired through Clicked.
        window.gameObject.AddComponent<ClickOpenWindow>();

        GameObject walker = Add("deco_Walker", parent, typeof(SpriteRenderer));
        walker.transform.localPosition = Next();
        PersonMove move = walker.AddComponent<PersonMove>();
        // path0 is at the walker's place and path1 four units to its right; both are siblings
        // under parent, not children of the walker, so they stay fixed while it moves.
        move.paths = new[] { Vector3.zero, new Vector3(4, 0, 0) }.Select((p, i) => { Transform t = Add("path" + i, parent).transform; t.localPosition = walker.transform.localPosition + p; return t; }).ToArray();

        // ambient ones: a hopper, a floating sign and a flickering lamp
        JumpController jumper = Add("deco_Jumper", parent, typeof(JumpController)).GetComponent<JumpController>();
        jumper.transform.localPosition = Next();
        jumper.mainObj = Add("main", jumper.transform, typeof(SpriteRenderer));
        jumper.shadow = Add("shadow", jumper.transform, typeof(SpriteRenderer));
        jumper.sprite_shadow = jumper.shadow.GetComponent<SpriteRenderer>();
        // The floating sign and the lamp take no Next place.
        Add("deco_Float", parent, typeof(SpriteRenderer), typeof(P_FloatAni)).GetComponent<P_FloatAni>()._yOffset = 0.2f;
        HCUvPlay_Sprite lamp = Add("deco_Lamp", parent, typeof(SpriteRenderer), typeof(HCUvPlay_Sprite)).GetComponent<HCUvPlay_Sprite>();
        // The lamp cycles three frames, lamp_0 to lamp_2.
        lamp.uvs = Sprites("lamp", 3);
    }

    /// <summary>The content's click event (set in the scene) calls the decoration.</summary>
    static void Clicked(ElementContent content, UnityEngine.Events.UnityAction action)
    {
        // Creates the event when the content has none, so AddListener has something to add to;
        // listeners already there are kept.
        content.clickEvent ??= new UnityEngine.Events.UnityEvent();
        content.clickEvent.AddListener(action);
    }

    static Type[] SlotTypes(string code, List<Type> tasks)
    {
        // One class or null per souvenir slot; rest holds classes still waiting for one.
        var slots = new Type[Souvenirs];
        var rest = new List<Type>();
        foreach (Type t in tasks)
        {
            // A number right after AT_Task, AT_Task_, SZ_AT or SZ_AT_ is the slot:
            // AT_Task_13YuJingPing_SY gives 13, AT_Task14_ZJYB_TW gives 14, SZ_AT12 gives 12.
            // AT_TaskBase_… does not match because no digit follows.
            Match m = Regex.Match(t.Name, @"^(?:AT_Task_?|SZ_AT_?)(\d+)");
            // Without a number the class is looked up in KnownAchievementIds; failing that, the id
            // is -1.
            int id = m.Success ? int.Parse(m.Groups[1].Value) : KnownAchievementIds.TryGetValue(t.Name, out int known) ? known : -1;
            // An id outside 0 to 14, or a slot already taken, sends the class to rest; since tasks
            // arrive sorted by name, the first class by name keeps a contested slot.
            if (id >= 0 && id < Souvenirs && slots[id] == null) slots[id] = t;
            else rest.Add(t);
        }
        // Slots the level's manager uses are filled from rest before any other, so DALSAVEX's 10
        // and 11 get tasks even while lower slots are free.
        if (SlotsTheManagerNeeds.TryGetValue(code, out int[] needed))
            foreach (int id in needed)
                if (slots[id] == null && rest.Count > 0) { slots[id] = rest[0]; rest.RemoveAt(0); }
        // Remaining classes go into the lowest free slots in turn: with slot 2 taken by number and
        // two unnumbered classes, those land in 0 and 1.
        for (int id = 0; id < Souvenirs && rest.Count > 0; id++)
            if (slots[id] == null) { slots[id] = rest[0]; rest.RemoveAt(0); }
        // Classes still left once all fifteen slots are full are only logged; no task is built for
        // them.
        if (rest.Count > 0) Debug.LogWarning($"[Builders] {code}: no souvenir slot left for {string.Join(", ", rest.Select(t => t.Name))}");
        return slots;
    }

    /// <summary>The scene's AudioDataSource (of the given class), each clip loaded by its field's name.</summary>
    static void AudioWithClips(Type type)
    {
        // The audio source class can be a level subclass, so the clip fields are read from its
        // runtime type.
        AudioDataSource audio = Add("AudioDataSource", null, type).GetComponent<AudioDataSource>();
        // Every public AudioClip field gets the clip named after the field from Resources, or null
        // where there is none.
        foreach (FieldInfo f in audio.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            f.SetValue(audio, Resources.Load<AudioClip>(f.Name));
    }

    /// <summary>The mini-game canvas with its panel manager (of the given class) and the manager's backdrop.</summary>
    static T GameCanvas<T>() where T : SceneGamePanelMananger
    {
        // A 1080 by 1920 canvas holds the panel manager, whose backdrop gameZheZhao is its child.
        GameObject gameCanvas = Ui("Canvas_Game", null, typeof(Canvas), typeof(GraphicRaycaster));
        ((RectTransform)gameCanvas.transform).sizeDelta = new Vector2(1080, 1920);
        T panels = Ui<T>("SceneGamePanelMananger", gameCanvas.transform);
        panels.gameZheZhao = Ui("gameZheZhao", panels.transform, typeof(Image));
        return panels;
    }

    /// <summary>
    /// The level's mini-game pop-ups (BaseGamePanel classes of the level), at their game id (the number in the
    /// name, TC_Game3_… → 3); a second panel of the same number (TC_Game4_2_…) goes after the numbered ones.
    /// </summary>
    static List<BaseGamePanel> GamePanels(string code, Transform parent)
    {
        // Concrete BaseGamePanel subclasses whose name ends with "_" plus the code in any case, or
        // starts with the code plus "_TC_", in ordinal name order.
        var types = GameAssembly.GetTypes()
            .Where(t => typeof(BaseGamePanel).IsAssignableFrom(t) && t != typeof(BaseGamePanel) && !t.IsAbstract)
            .Where(t => t.Name.EndsWith("_" + code, StringComparison.OrdinalIgnoreCase) || t.Name.StartsWith(code + "_TC_", StringComparison.Ordinal))
            .OrderBy(t => t.Name, StringComparer.Ordinal).ToList();
        // games is indexed by game id; later holds panels with no id or with an id already taken.
        var games = new List<BaseGamePanel>();
        var later = new List<Type>();
        foreach (Type t in types)
        {
            // The number follows TC_Game, TC_Game_, an upper-case prefix plus _TC_, Game or
            // AT_Game: TC_Game3_JCB_LN gives 3, TC_Game_14PLP_SY gives 14, SZ_TC_05 gives 5,
            // Game0_JQMD_GD gives 0.
            Match m = Regex.Match(t.Name, @"^(?:TC_Game_?|[A-Z]+_TC_|(?:AT_)?Game)(\d+)");
            // The || is grouped before the conditional, so a PanelIds entry wins, then
            // GamePanelIds, then the number in the name; TC_Game5_NMB_NX goes to 4 rather than 5.
            int id = PanelIds.TryGetValue(t.Name, out int known) || GamePanelIds.TryGetValue(t.Name, out known) ? known : m.Success ? int.Parse(m.Groups[1].Value) : -1;
            // Classes with no id at all go to the end.
            if (id < 0) { later.Add(t); continue; }
            while (games.Count <= id) games.Add(null);
            // The first class at an id keeps it: TC_Game4_1_PinTu_DH sorts before
            // TC_Game4_2_FengShaTa_DH, so 4_1 takes index 4 and 4_2 is appended after the numbered
            // panels.
            if (games[id] == null) games[id] = GamePanel(t, parent);
            else later.Add(t);
        }
        // Panels in later are built in the order they were met and follow the highest id.
        games.AddRange(later.Select(t => GamePanel(t, parent)));
        return games;
    }

    /// <summary>A mini-game pop-up: its class on a UI object with main, zhezhao and the close button; its lists get a few entries.</summary>
    static BaseGamePanel GamePanel(Type type, Transform parent)
    {
        // The panel object is named after its class and carries it.
        BaseGamePanel panel = (BaseGamePanel)Ui(type.Name, parent, type).GetComponent(type);
        panel.zhezhao = Ui("zhezhao", panel.transform, typeof(Image));
        panel.main = Ui("main", panel.transform, typeof(Image));
        Button close = Btn("btn_Close", panel.main.transform);
        // The close button calls CloseWindow and is also stored as obj_Close.
        close.onClick.AddListener(panel.CloseWindow);
        panel.obj_Close = close.gameObject;
        // The ad-skip button: the panel's skip listener (OnClickSkipButton, Z_BtnClick_Skip…) on its skip field's object.
        MethodInfo skip = type.GetMethods().FirstOrDefault(m => m.GetParameters().Length == 0 && m.DeclaringType != typeof(BaseGamePanel)
            && Regex.IsMatch(m.Name, "^(OnClick|Z_).*Skip", RegexOptions.IgnoreCase));
        // skip is the first public parameterless method not declared on BaseGamePanel whose name
        // starts with OnClick or Z_ and later contains Skip, in any case; without such a method no
        // skip button is made.
        if (skip != null)
        {
            // The field is the first one of any visibility whose name contains "skip", that is
            // still null, and whose type is GameObject, Transform or Button; with none, the button
            // is made but kept in no field.
            FieldInfo field = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(f => f.Name.IndexOf("skip", StringComparison.OrdinalIgnoreCase) >= 0 && f.GetValue(panel) == null
                    && (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform) || f.FieldType == typeof(Button)));
            Button skipButton = Btn("btn_Skip", panel.main.transform);
            // Invoke passes no arguments, which matches the parameterless filter on the method.
            if (type != typeof(TC_Game1_SHRX_SH)) skipButton.onClick.AddListener(() => skip.Invoke(panel, null));  // SHRX wires its own
            // The button is stored in the form the field's type takes: its GameObject, its
            // Transform or the Button itself.
            field?.SetValue(panel, field.FieldType == typeof(GameObject) ? skipButton.gameObject : field.FieldType == typeof(Transform) ? skipButton.transform : skipButton);
        }
        // Fills only fields below BaseGamePanel, four entries per list unless ListLengths says
        // otherwise, with engine components allowed; the skip field set above is non-null and so
        // left alone.
        SetFields(panel, typeof(BaseGamePanel), GamePanelListLength, panel.main.transform, new Placer(Vector3.zero), engineParts: true);
        return panel;
    }

    /// <summary>Entries of a mini-game pop-up's lists (four lamps, four buttons…).</summary>
    const int GamePanelListLength = 4;

    // ------------------------------------------------------------------ tasks and their objects

    /// <summary>
    /// A task: its object in the level with, below it, its NPC (triggerEle, of the level's trigger class where
    /// there is one), its items (ATelements, of the task's or the level's item class), its reward (finishElement)
    /// and whatever else its serialized fields name (elements, clickable contents, lists), at distinct places.
    /// </summary>
    static AT_TaskBase Task(Type type, int id, string code, Transform world, Vector3 position)
    {
        // The task object carries its class and stands at its slot's place under the level's world
        // object.
        GameObject go = Add(type.Name, world, type);
        go.transform.localPosition = position;
        AT_TaskBase task = (AT_TaskBase)go.GetComponent(type);
        task.achievementID = id;
        task.taskName = type.Name;
        // middle is the task's own short name, used to try element classes named for the task
        // before the level's.
        string middle = MiddleName(type.Name, code);
        // A TaskListLengths entry replaces the default of three for every list of this task.
        int length = TaskListLengths.TryGetValue(type.Name, out int n) ? n : TaskListLength;

        // AT_IssueTask_HH_DALSAVEX tries AT_TriggerElement_HH_DALSAVEX, then
        // AT_TriggerElement_DALSAVEX, then the base class; items follow the same order with
        // AT_TaskItem_.
        npcClass = ElementClass(typeof(AT_TriggerElement), "AT_TriggerElement_", middle, code);
        itemClass = ElementClass(typeof(AT_TaskItem), "AT_TaskItem_", middle, code);
        // finally restores the base classes even if building throws, so no later Element call,
        // inside or outside a task, uses this task's classes.
        try { BuildTask(task, length, go.transform); }
        finally { npcClass = typeof(AT_TriggerElement); itemClass = typeof(AT_TaskItem); }
        return task;
    }

    /// <summary>The level's (or the task's) NPC and item classes, for the task being built.</summary>
    static Type npcClass = typeof(AT_TriggerElement), itemClass = typeof(AT_TaskItem);

    static void BuildTask(AT_TaskBase task, int length, Transform go)
    {
        // place is shared by the items and by SetFields, so the other filled fields continue the
        // items' column.
        Type type = task.GetType();
        var place = new Placer(Vector3.zero);
        // Only issue tasks get an NPC, and only when the field is still empty; it stands at the
        // task's origin.
        if (task is AT_IssueTask issue && issue.triggerEle == null)
            issue.triggerEle = (AT_TriggerElement)Element(npcClass, "npc", go, Vector3.zero);
        // The reward stands 3 units below the task's origin, clear of the column that climbs from
        // y 3.
        if (task.finishElement == null)
            task.finishElement = Element<AT_CollectElement>("reward", go, new Vector3(0, -3, 0));
        // Items are made only when the list is null or empty. Their count comes from ListLength,
        // where a ListLengths entry for ATelements beats length: AT_IssueTask_DJJB_NX gets nine
        // items though its other lists get four. Items take places (0, 3), (0, 6), (0, 9) and so
        // on.
        if (task.ATelements == null || task.ATelements.Count == 0)
            task.ATelements = Enumerable.Range(0, ListLength(type, "ATelements", length)).Select(i => (AT_TaskItem)Element(itemClass, "item" + i, go, place.Next())).ToList();
        // ele_Trigger gets the NPC's clickable content, else the first item's; with no NPC and no
        // items it is not set.
        if (task is AT_IssueTask withNpc && withNpc.triggerEle != null) Set(task, "ele_Trigger", withNpc.triggerEle.ElementContent);
        else if (task.ATelements.Count > 0) Set(task, "ele_Trigger", task.ATelements[0].ElementContent);
        // Runs after the items, so SetFields sees ATelements filled and leaves it; the task's
        // Needs entry then runs at the end of SetFields.
        SetFields(task, typeof(MonoBehaviour), length, go, place);
    }

    /// <summary>What an NPC says when tapped with no task to give (the scenes' own lines are not in src/Data).</summary>
    const string NpcLine = "……";

    /// <summary>Hands out places going up a column, 3 units apart, from a start.</summary>
    class Placer
    {
        /// <summary>
        /// start is fixed; only the counter moves.
        /// </summary>
        readonly Vector3 start;
        /// <summary>
        /// next starts at 1, so the first place is 3 units above start and start itself stays free
        /// for the NPC.
        /// </summary>
        int next = 1;
        public Placer(Vector3 start) { this.start = start; }
        /// <summary>
        /// Placer(new Vector3(1.5f, 0, 0)) gives (1.5, 3, 0), then (1.5, 6, 0), and so on; a Placer
        /// passed between calls keeps climbing.
        /// </summary>
        public Vector3 Next() => start + new Vector3(0, 3 * next++, 0);
    }

    /// <summary>"AT_IssueTask_HH_DALSAVEX" → "HH".</summary>
    static string MiddleName(string typeName, string code)
    {
        // Skips a first word, an optional second word and an optional number, then captures what
        // stands before "_" plus the code at the end, ignoring case: AT_Task_13YuJingPing_SY gives
        // YuJingPing, AT_IssueTask_HH_DALSAVEX gives HH. The code is placed into the pattern as it
        // is.
        Match m = Regex.Match(typeName, @"^[A-Za-z]+_(?:[A-Za-z]+_)?(?:\d+_?)?([A-Za-z0-9]+)_" + code + "$", RegexOptions.IgnoreCase);
        // Empty when the name does not fit, as with SZ_AT12; ElementClass then tries a name with a
        // doubled underscore first and goes on to the level's class.
        return m.Success ? m.Groups[1].Value : "";
    }

    /// <summary>The element class for a task: Prefix+Middle_Code, else Prefix+Code, else the base class.</summary>
    static Type ElementClass(Type baseType, string prefix, string middle, string code)
    {
        // The task's own class is tried before the level's.
        foreach (string name in new[] { prefix + middle + "_" + code, prefix + code })
        {
            Type t = GameType(name);
            // A name counts only when it is a concrete subclass of the base class.
            if (t != null && baseType.IsAssignableFrom(t) && !t.IsAbstract) return t;
        }
        return baseType;
    }

    /// <summary>
    /// What a scene file gives a component beyond the fill step: elements (with their main/content/chatPos
    /// children) for element fields, clickable contents for ElementContent fields, named blank sprites and clips,
    /// and a few entries in each list or array.
    /// </summary>
    static void SetFields(Component owner, Type declaredBelow, int length, Transform parent, Placer place, bool engineParts = false)
    {
        // Fields come subclass first and stop at declaredBelow.
        foreach (FieldInfo f in SerializedFieldsOf(owner.GetType(), declaredBelow))
        {
            // Keyed by the declaring class, so an entry for a base class's field applies to all of
            // its subclasses.
            if (StandIn.EmptyFields.Contains(f.DeclaringType.Name + "." + f.Name)) continue;
            object value = f.GetValue(owner);
            Type t = f.FieldType;
            // Unity's != treats an unassigned or destroyed object as null, so such fields are
            // filled. Any other non-null value, including every boxed number or bool, makes the
            // field kept as it is, so value-type fields are never changed here.
            if (value is UnityEngine.Object uo ? uo != null : value != null)
            {
                // Set values are kept except empty lists and arrays, which are refilled; a list
                // that already holds entries is left alone.
                if (!(value is IList existing) || existing.Count > 0) continue;
            }
            // The order of checks decides the value: element fields get a full element,
            // ElementContent a clickable content, sprites and clips a resource of the field's
            // name, own parts a child with the component, engine objects only when engineParts is
            // on. A field whose type is abstract matches no branch and stays empty.
            if (typeof(IElmement).IsAssignableFrom(t) && !t.IsAbstract)
                f.SetValue(owner, Element(t, f.Name, parent, place.Next()));
            else if (t == typeof(ElementContent))
                f.SetValue(owner, Content(f.Name, parent, place.Next()));
            else if (t == typeof(Sprite) || t == typeof(AudioClip))
                f.SetValue(owner, Blank(t, f.Name));
            else if (OwnPart(t))
                f.SetValue(owner, Part(t, f.Name, parent, place.Next()));
            else if (engineParts && (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t.Assembly != GameAssembly && !t.IsAbstract)))
                f.SetValue(owner, Entry(t, f.Name, 0, parent, place));
            else if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                // e is the element type of the array or of the List.
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                // Count from ListLengths for this class or a base, else length:
                // TC_Game0_TST_BJ.paopaoBtn_high and paopaoBtn_low both get five Buttons,
                // paopaoBtn_high0 to paopaoBtn_high4 and the same for low, which WireTST relies on
                // since it walks the first and indexes the second with the same i.
                int n = ListLength(owner.GetType(), f.Name, length);
                var entries = new List<object>();
                for (int i = 0; i < n; i++)
                {
                    object entry = Entry(e, f.Name + i, i, parent, place);
                    // One entry that Entry cannot make drops the whole list, and the field keeps
                    // its old value.
                    if (entry == null) { entries = null; break; }
                    entries.Add(entry);
                }
                if (entries == null) continue;
                IList list;
                // The array is created with the exact element type so the field accepts it; a List
                // is created from the field's own type. With a length of 0 the field gets an
                // empty, non-null array or list, as TC_Game3_SHYD_SH.splitWater does.
                if (t.IsArray) { var a = Array.CreateInstance(e, entries.Count); for (int i = 0; i < entries.Count; i++) a.SetValue(entries[i], i); list = a; }
                else { list = (IList)Activator.CreateInstance(t); foreach (object o in entries) list.Add(o); }
                f.SetValue(owner, list);
            }
        }
        // Needs runs after the fields, so its entries can read the lists and elements just made;
        // it is keyed by the runtime class's exact name, so a subclass does not inherit its base's
        // entry.
        if (Needs.TryGetValue(owner.GetType().Name, out Action<Component> need)) need(owner);
    }

    /// <summary>Length of a list field: the table's entry for Class.field (or a base class's), else the given length.</summary>
    static int ListLength(Type owner, string field, int length)
    {
        // Walks from the class through its game-assembly bases; the first class with an entry
        // wins, so an entry for a subclass overrides one for its base.
        for (Type t = owner; t != null && t.Assembly == GameAssembly; t = t.BaseType)
            if (ListLengths.TryGetValue(t.Name + "." + field, out int n)) return n;
        // No class in the chain has an entry: the caller's length stands.
        return length;
    }

    /// <summary>
    /// A game component a scene gives each owner its own of (a sprite player, a bird, a sub-part of a pop-up), as
    /// opposed to the scene's managers, tasks and pop-ups, which the fill step finds.
    /// </summary>
    static bool OwnPart(Type t) =>
        typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == GameAssembly && !t.IsAbstract
        && !typeof(IElmement).IsAssignableFrom(t) && !typeof(AT_TaskBase).IsAssignableFrom(t) && !typeof(BaseGamePanel).IsAssignableFrom(t)
        && !typeof(ElementContent).IsAssignableFrom(t) && !IsSingleton(t)
        && !new[] { "Mananger", "Manager", "Mgr", "DataSource" }.Any(w => t.Name.Contains(w));

    /// <summary>
    /// Used by OwnPart to keep singletons out of the per-owner parts.
    /// </summary>
    static bool IsSingleton(Type t)
    {
        // Any MonoSingleton<> anywhere in the base chain marks the class as a singleton.
        for (Type b = t; b != null; b = b.BaseType)
            if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(MonoSingleton<>)) return true;
        return false;
    }

    /// <summary>
    /// Nesting depth of Part calls that are filling a part's fields.
    /// </summary>
    static int partDepth;

    /// <summary>An own part: a child carrying the component, its own lists and parts set the same way (two levels deep).</summary>
    static Component Part(Type t, string name, Transform parent, Vector3 position)
    {
        // The part is a child at the given place carrying the component.
        Component c = Child(name, parent, position).AddComponent(t);
        // Fields are filled only at depths 0 and 1, so parts whose fields name further parts, even
        // of their own class, end two levels down as bare components.
        if (partDepth < 2)
        {
            partDepth++;
            // The part gets its own Placer from its origin and lists of TaskListLength; finally
            // keeps the depth right if filling throws.
            try { SetFields(c, typeof(MonoBehaviour), TaskListLength, c.transform, new Placer(Vector3.zero)); }
            finally { partDepth--; }
        }
        return c;
    }

    /// <summary>
    /// Loads by the field's name; null where Resources has no such asset.
    /// </summary>
    static UnityEngine.Object Blank(Type t, string name) =>
        t == typeof(Sprite) ? Resources.Load<Sprite>(name) : (UnityEngine.Object)Resources.Load<AudioClip>(name);

    /// <summary>One entry of a list: an element, a content, a part, a blank child (GameObject, Transform, engine component), a
    /// sprite, or a value (a text of its name, a number or an x position of its index).</summary>
    static object Entry(Type e, string name, int index, Transform parent, Placer place)
    {
        // An abstract element type gives null, which makes SetFields drop the whole list.
        if (typeof(IElmement).IsAssignableFrom(e)) return e.IsAbstract ? null : Element(e, name, parent, place.Next());
        if (e == typeof(ElementContent)) return Content(name, parent, place.Next());
        if (e == typeof(Sprite) || e == typeof(AudioClip)) return Blank(e, name);
        // A string entry is its own name, such as "nums0"; ints and floats are the index, and
        // vectors put entry i at x i.
        if (e == typeof(string)) return name;
        if (e == typeof(int)) return index;
        if (e == typeof(float)) return (float)index;
        if (e == typeof(Vector3)) return new Vector3(index, 0, 0);
        if (e == typeof(Vector2)) return new Vector2(index, 0);
        // Other structs, such as bool or Color, take their default value.
        if (e.IsValueType) return Activator.CreateInstance(e);
        // GameObject and Transform entries get a placed child; RectTransform and Button entries
        // are made through Ui and Btn without a place.
        if (e == typeof(GameObject)) return Child(name, parent, place.Next());
        if (e == typeof(Transform)) return Child(name, parent, place.Next()).transform;
        if (e == typeof(RectTransform)) return Ui(name, parent).transform;
        if (e == typeof(Button)) return Btn(name, parent);
        if (OwnPart(e)) return Part(e, name, parent, place.Next());
        // Engine components get a placed child carrying them; any other type gives null, which
        // drops the list.
        if (typeof(Component).IsAssignableFrom(e) && !e.IsAbstract && e.Assembly != GameAssembly)
            return Child(name, parent, place.Next()).AddComponent(e);
        return null;
    }

    static GameObject Child(string name, Transform parent, Vector3 position)
    {
        // Under a RectTransform parent the child goes through Ui, otherwise through Add; the
        // position is set afterwards in both cases.
        GameObject go = parent is RectTransform ? Ui(name, parent) : Add(name, parent);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>Serialized fields, as Unity would see them, of a game class, declared below the given class.</summary>
    static IEnumerable<FieldInfo> SerializedFieldsOf(Type type, Type declaredBelow)
    {
        // The walk starts at the runtime class and stops at declaredBelow, at MonoBehaviour or at
        // the first class outside the game assembly, so fields of declaredBelow and above are not
        // yielded. DeclaredOnly yields each class's own fields once, the subclass's before its
        // base's; public or [SerializeField] fields pass, readonly and [NonSerialized] ones do
        // not.
        for (Type t = type; t != null && t != declaredBelow && t != typeof(MonoBehaviour) && t.Assembly == GameAssembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
                    yield return f;
    }

    /// <summary>A clickable world object: BoxCollider2D, SpriteRenderer (a blank sprite of its name) and ElementContent.</summary>
    static ElementContent Content(string name, Transform parent, Vector3 localPosition)
    {
        // The BoxCollider2D lets the object take clicks through 2D physics; the sprite is loaded
        // by the object's name and may be null.
        GameObject go = Add(name, parent, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(ElementContent));
        go.transform.localPosition = localPosition;
        go.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(name);
        return go.GetComponent<ElementContent>();
    }

    /// <summary>
    /// Nesting depth of element filling; elements made while an element's fields are filled see 1.
    /// </summary>
    static int elementDepth;

    /// <summary>
    /// Casts the result of the non-generic builder, so T must be the built class or one of its
    /// bases.
    /// </summary>
    static T Element<T>(string name, Transform parent, Vector3 localPosition) where T : IElmement =>
        (T)Element(typeof(T), name, parent, localPosition);

    /// <summary>
    /// A level element (IElmement): its class on the object, "main" with the clickable "content" and "chatPos";
    /// an NPC (AT_TriggerElement) also gets its task icon above the head, with the T/E/Q/W marks.
    /// </summary>
    static IElmement Element(Type type, string name, Transform parent, Vector3 localPosition)
    {
        // a task's NPCs and items are of the level's (or the task's) classes where it has them
        if (type == typeof(AT_TriggerElement)) type = npcClass;
        else if (type == typeof(AT_TaskItem)) type = itemClass;
        // The object carries the element class, after any swap to the task's NPC or item class.
        GameObject go = Add(name, parent, type);
        go.transform.localPosition = localPosition;
        GameObject main = Add("main", go.transform);
        // The content's sprite is loaded by the element's name, replacing the one Content loaded
        // by the name "content".
        Content("content", main.transform, Vector3.zero).GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(name);
        // chatPos is 0.8 above main's origin.
        Add("chatPos", main.transform).transform.localPosition = new Vector3(0, 0.8f, 0);
        var element = (IElmement)go.GetComponent(type);
        // The first class in the list that the type derives from is its framework class; the
        // interface at the end catches any other element.
        Type framework = new[] { typeof(AT_TriggerElement), typeof(AT_TaskItem), typeof(AT_CollectElement), typeof(CollectElement), typeof(ChatElement), typeof(IElmement) }
            .First(b => b.IsAssignableFrom(type));
        // A class that adds fields to its framework class has them filled, but only for an element
        // made at depth 0; elements made during that filling are built without their fields and
        // only run their Needs entry. Either branch runs the class's Needs entry once, in the
        // first case at the end of SetFields.
        if (type != framework && elementDepth == 0)
        {
            elementDepth++;
            // Added fields are placed up a column from x 1.5, beside main; finally keeps the depth
            // right if filling throws.
            try { SetFields(element, framework, TaskListLength, go.transform, new Placer(new Vector3(1.5f, 0, 0))); }
            finally { elementDepth--; }
        }
        else if (Needs.TryGetValue(type.Name, out Action<Component> need)) need(element);
        // Every NPC gets a line and a task icon with four marks.
        if (element is AT_TriggerElement npc)
        {
            npc.chatStr = NpcLine;
            // TaskIconPos is 1.3 above main's origin, higher than chatPos at 0.8.
            npc.TaskIconPos = Add("TaskIconPos", main.transform).transform;
            npc.TaskIconPos.localPosition = new Vector3(0, 1.3f, 0);
            ElementContent icon = Content("icon", npc.TaskIconPos, Vector3.zero);
            // The icon is drawn at half size.
            icon.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            // Each mark is a child of the icon with a sprite loaded by the mark's name.
            GameObject Mark(string mark)
            {
                GameObject m = Add(mark, icon.transform, typeof(SpriteRenderer));
                m.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(mark);
                return m;
            }
            // The four marks are made in T, E, Q, W order, each under the same icon.
            npc.TMark = Mark("TMark");
            npc.EMark = Mark("EMark");
            npc.QMark = Mark("QMark");
            npc.WMark = Mark("WMark");
        }
        return element;
    }
}
