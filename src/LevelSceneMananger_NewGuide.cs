/*
 * Level manager for the guide scene. Awake registers the singleton, stills the camera and loads
 * the shared LevelCommonRes prefab asynchronously, finishing level setup only when that load
 * succeeds. Start runs the scene's entry guide, and other methods start panel guides, reveal the
 * two entry hints and the DH button. A hall component opens game panel 0 or 1 and starts the
 * matching guide, and a panel manager masks the scene while a game window opens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.ResourceManagement.AsyncOperations;

public class LevelMananger_NewGuide : LevelSceneMananger
{
    public Transform leftFinger;
    public Transform rightFinger;

    public ElementContent left_entry;
    public ElementContent right_entry;
    public Transform think_obj1;
    public Transform think_obj2;
    public Transform go_DH_btn;

    protected override void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A second instance only logs an error; instance keeps pointing at the first.
            Debug.LogError("Get a second instance of this class" + GetType());
        }

        levelID = LevelNameDic.GetNowCityID(0);


        MobileTouchCamera touchCamera = Camera.main.GetComponent<MobileTouchCamera>();
        touchCamera.CamFollowFactor = 0;
        touchCamera.mouseScrollFactor = 0;

        _levlecommonObjHander = LoadAssetService.LoadPerfab("LevelCommonRes");
        // Everything that needs the common canvases, including panel, task and audio setup, waits
        // here; on a failed load none of it runs.
        _levlecommonObjHander.Completed += (AsyncOperationHandle<GameObject> handle) =>
        {
            if (_levlecommonObjHander.Status == AsyncOperationStatus.Succeeded)
            {
                var canvas = GameObject.Instantiate<GameObject>(_levlecommonObjHander.Result);
                canvas.transform.GetChild(0).GetComponent<Canvas>().worldCamera = Camera.main;
                canvas.transform.GetChild(1).GetComponent<Canvas>().worldCamera = Camera.main;
                // Setting x to -2000 moves the back button, recommend box and collect box out of
                // view without disabling them.
                HCUtils.SetLocalPositionX(canvas.transform.GetChild(0).Find("btn_Back"), -2000);
                GamePanelMgr.Init(isTestTC);
                HCUtils.SetLocalPositionX(RecommendBoxMgr.GetComponent<RectTransform>(), -2000);
                HCUtils.SetLocalPositionX(CollectBox.GetComponent<RectTransform>(), -2000);
                AtMgr.InitTask();
                AudioSource.Init();

                MonoSingleton<StatisticsMgr>.Instance.SetEvent("ditu_in", levelID.ToString());

                PlayLevelBg();
            }
        };
    }



    protected override void Start()
    {
        base.Start();
        StartNewSceneGuide();
    }

    /// <summary>
    /// 进入新场景时的引导
    /// </summary>
    void StartNewSceneGuide()
    {
        // The route panel's CloseWindow sets isFirstEnterNewScene, so guide 0 runs only until that
        // happens.
        if (NewGuideMgr.instance!=null && !MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isFirstEnterNewScene)
        {
            NewGuideMgr.instance.StartGuide(0);
        }
    }

    public void StartTCGuide(bool isGame0)
    {
        // Guide 20 goes with game 0 and guide 22 with game 1; without a NewGuideMgr nothing
        // starts.
        if (NewGuideMgr.instance == null)
        {
            return;
        }
        if (isGame0)
        {
            NewGuideMgr.instance?.StartGuide(20);
        }
        else
        {
            NewGuideMgr.instance?.StartGuide(22);
        }
    }

    public void ShowThinkObject()
    {
        // Each think object scales in only while its base guide is unfinished, and its entry box
        // and finger appear when the tween ends. think_obj1 uses x -0.8, so it shows mirrored.
        if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase1)
            think_obj1.DOScale(new Vector3(-.8f, .8f, .8f), .5f).OnComplete(() =>
            {
                left_entry.SetBoxState(true);
                HCUtils.Show(leftFinger);
            });
        if (!MonoSingleton<DataManager>.instance.localSaveStruct.NewGuideDataAsset.isCompleteNewGuideBase2)
            think_obj2.DOScale(new Vector3(.8f, .8f, .8f), .5f).OnComplete(() =>
            {
                right_entry.SetBoxState(true);
                HCUtils.Show(rightFinger);
            });
    }

    public void ShowGoDHButton()
    {
        HCUtils.Show(go_DH_btn);
    }
}

public class NewGuideSceneHall : MonoBehaviour
{
    public ElementContent entry_game0;
    public ElementContent entry_game1;
    void Start()
    {
        // The as-cast yields null if the scene manager is not a LevelMananger_NewGuide.
        LevelMananger_NewGuide levelcomp = MonoSingleton<LevelSceneMananger>.Instance as LevelMananger_NewGuide;
        entry_game0.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(0);
            levelcomp.StartTCGuide(true);
        });
        entry_game1.SetL_ClickAction(() =>
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
            levelcomp.StartTCGuide(false);
        });
    }
}

public class SceneGamePanelMananger_NewGuide : SceneGamePanelMananger
{
    public override void OpenGame(int gameID)
    {
        // The mask stays up until OpenGameWindow calls back.
        HCUtils.Show(gameZheZhao);
        GetGame(gameID).OpenGameWindow(() =>
        {
            HCUtils.Hide(gameZheZhao);
        });
    }
}
