using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The new-player guide: its manager with the guide screen and the guide data (the steps of each guide from
/// Data/NewGuideData.json, as the prefab holds them; their texts come from the localization), placed in the
/// launch scene and kept across scenes; and the tutorial scene, which a save that has not finished it
/// (NewGuideDataAsset.isFirstEnterNewScene) enters from the launch, as the launch's gameScene.
/// </summary>
public static partial class Builders
{
    /// <summary>
    /// The build with the new-player guide: set by the host's start; Register clears it, so a test starts in the
    /// hall with no guide unless it sets it.
    /// </summary>
    public static bool NewPlayerGuide;

    public const string TutorialScene = "NewGuide";

    static void RegisterGuide()
    {
        NewPlayerGuide = false;
        StandIn.Scenes[TutorialScene] = Tutorial;
        // the first level's specialties wait for its guides (NewGuideCollectControl beside its CollectManangerNew)
        System.Action dh = StandIn.Scenes[LevelNameDic.LevleNameDictionary[0]];
        StandIn.Scenes[LevelNameDic.LevleNameDictionary[0]] = () =>
        {
            dh();
            Object.FindObjectOfType<CollectManangerNew>().gameObject.AddComponent<NewGuideCollectControl>();
        };
        Needs["Game0_JiNian1_TC"] = c => { foreach (Transform t in ((Game0_JiNian1_TC)c).programmers) Kids(t, 3, typeof(Image)); };
        Needs["AT_TaskItem_NewGuide"] = c =>
        {
            Transform content = ((AT_TaskItem)c).ElementContent.transform;
            Kids(content, 2);
            Have(content.GetChild(0), typeof(Spine.Unity.SkeletonAnimation));
        };
    }

    /// <summary>
    /// The scene the launch enters: the hall; with the guide build, the guide manager and the save (which the
    /// tutorial reads from its start) are placed, and a save that has not finished the tutorial enters the tutorial.
    /// </summary>
    static string GuideAndFirstScene()
    {
        if (!NewPlayerGuide) return LevelNameDic.LevleNameDictionary[-1];
        GuideManager();
        Add("DataManager", null, typeof(DataManager));
        string save = PlayerPrefs.GetString("LocalSaveStruct", "");
        bool done = save != "" && JsonConversion.JsonToClass<LocalSaveStruct>(save).NewGuideDataAsset.isFirstEnterNewScene;
        return done ? LevelNameDic.LevleNameDictionary[-1] : TutorialScene;
    }

    class GuideNavJson
    {
        public int navId;
        public List<NewGuideNavData> navDataList;
    }

    /// <summary>
    /// The guide's root: a screen canvas with the guide screen (Guide/guideUI: mask, finger, circle, text box with
    /// the speaker's head, gesture hints, black screen, phone messages) and GuideData with a nav per guide.
    /// </summary>
    static void GuideManager()
    {
        GameObject root = Ui("NewGuideMgr", null, typeof(Canvas), typeof(GraphicRaycaster), typeof(NewGuideMgr));
        ((RectTransform)root.transform).sizeDelta = new Vector2(1080, 1920);
        NewGuideUI ui = Ui<NewGuideUI>("guideUI", Ui("Guide", root.transform).transform);
        Have(ui, typeof(Image));
        ui.main = Ui("main", ui.transform, typeof(Image));
        ui.finger = Ui("finger", ui.transform, typeof(Image)).transform;
        ui.yuan = Ui("yuan", ui.transform, typeof(Image));
        ui.contentBox = Ui("contentBox", ui.transform, typeof(Image));
        ui.img_Icon = Ui<Image>("img_Icon", ui.contentBox.transform);
        ui.txt_Content = Txt("txt_Content", ui.contentBox.transform);
        ui.icons = Sprites("guide_head", 6);
        ui.scaleFinger = Ui("scaleFinger", ui.transform, typeof(Image));
        ui.narrowFinger = Ui("narrowFinger", ui.transform, typeof(Image));
        ui.blackScreen = Ui("blackScreen", ui.transform, typeof(Image));
        ui.phoneMessage = Ui("phoneMessage", ui.transform, typeof(NewGuidePhoneMessage));
        Transform messages = Ui("content", ui.phoneMessage.transform).transform;
        ui.phoneMessage.GetComponent<NewGuidePhoneMessage>().content = messages;
        Kids(messages, 3, typeof(Image));
        foreach (Transform m in messages) m.gameObject.SetActive(false);

        Transform data = Add("GuideData", root.transform, typeof(NewGuideData)).transform;
        string json = File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Data", "NewGuideData.json"));
        foreach (GuideNavJson nav in JsonConvert.DeserializeObject<Dictionary<string, List<GuideNavJson>>>(json)["navs"])
        {
            NewGuideNav n = Add("nav" + nav.navId, data, typeof(NewGuideNav)).GetComponent<NewGuideNav>();
            n.navId = nav.navId;
            n.navDataList = nav.navDataList;
        }
    }

    /// <summary>
    /// The tutorial scene: its manager (LevelMananger_NewGuide), the two thought bubbles with their entries and
    /// finger hints, the button to the shop, the two mini-game panels and the two tasks they play, the scene's
    /// entry handler (NewGuideSceneHall) and the guide's nodes on the entries and the button.
    /// </summary>
    static void Tutorial()
    {
        Camera();
        Tips();
        WorldCanvases();
        LevelMananger_NewGuide level = Add("LevelSceneMananger", null, typeof(LevelMananger_NewGuide), typeof(ChatMananger), typeof(ChatElementMananger))
            .GetComponent<LevelMananger_NewGuide>();
        AudioWithClips(typeof(AudioDataSource));

        SceneGamePanelMananger panels = GameCanvas<SceneGamePanelMananger_NewGuide>();
        panels.games = new List<BaseGamePanel> { GamePanel(typeof(Game0_JiNian1_TC), panels.transform), GamePanel(typeof(Game1_JiNian2_TC), panels.transform) };
        level.go_DH_btn = Btn("go_DH_btn", panels.transform.parent, "前往店铺").transform;
        Node(level.go_DH_btn, GuideNavNodeName.NEWSCENE_GO_DH, NewGuideType.UiGuide);
        level.go_DH_btn.gameObject.SetActive(false);

        ATBaseMananger at = Add("ATBaseMananger", null, typeof(ATBaseMgr_NewGuide)).GetComponent<ATBaseMananger>();
        at.sprite_Achieve = Enumerable.Range(0, 2).Select(i => Resources.Load<Sprite>(TutorialScene + "_sou_" + i)).ToArray();
        at.sprite_HeadIcon = Enumerable.Range(0, 2).Select(i => Resources.Load<Sprite>(TutorialScene + "_head_" + i)).ToArray();
        at.isAcieveFinish = new List<bool> { false, false };
        Transform world = Add("Level_" + TutorialScene, null).transform;
        Node(world, GuideNavNodeName.NEWSCENE_SHOW, NewGuideType.TouchGuide);
        AT_IssueTask_JNP0 task0 = (AT_IssueTask_JNP0)Task(typeof(AT_IssueTask_JNP0), 0, TutorialScene, world, new Vector3(-6, 4, 0));
        AT_IssueTask_JNP1 task1 = (AT_IssueTask_JNP1)Task(typeof(AT_IssueTask_JNP1), 1, TutorialScene, world, new Vector3(6, 4, 0));
        task0.getMoney = task1.getMoney = 100;
        at.baseItems = new List<AT_TaskBase> { task0, task1 };

        // the thought bubbles start folded (scale 0); the entries take no touch until guide 0 shows them
        level.think_obj1 = Child("think_obj1", world, new Vector3(-4, 0, 0)).transform;
        level.think_obj2 = Child("think_obj2", world, new Vector3(4, 0, 0)).transform;
        level.think_obj1.localScale = level.think_obj2.localScale = Vector3.zero;
        level.left_entry = Content("left_entry", world, new Vector3(-4, 0, 0));
        level.right_entry = Content("right_entry", world, new Vector3(4, 0, 0));
        level.left_entry.GetComponent<BoxCollider2D>().enabled = level.right_entry.GetComponent<BoxCollider2D>().enabled = false;
        Node(level.left_entry.transform, GuideNavNodeName.NEWSCENE_PUBLISHER1, NewGuideType.TouchGuide);
        Node(level.right_entry.transform, GuideNavNodeName.NEWSCENE_PUBLISHER2, NewGuideType.TouchGuide);
        level.leftFinger = Child("leftFinger", world, new Vector3(-4, -1, 0)).transform;
        level.rightFinger = Child("rightFinger", world, new Vector3(4, -1, 0)).transform;
        level.leftFinger.gameObject.SetActive(false);
        level.rightFinger.gameObject.SetActive(false);

        NewGuideSceneHall hall = Add("NewGuideSceneHall", null, typeof(NewGuideSceneHall)).GetComponent<NewGuideSceneHall>();
        hall.entry_game0 = level.left_entry;
        hall.entry_game1 = level.right_entry;
    }

    /// <summary>A guide node on an object, as the scene names it.</summary>
    static void Node(Transform t, GuideNavNodeName name, NewGuideType type)
    {
        NewGuideNavNode node = t.gameObject.AddComponent<NewGuideNavNode>();
        node.guideName = name;
        node.guideType = type;
    }
}
