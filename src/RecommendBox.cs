using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The recommend box beside the collect box: it shows a specialty still to find, and its find
/// button points the camera at one (a limited number of times per level; an ad adds more).
/// </summary>
public class RecommendBox : MonoBehaviour
{
    [InspectorAddTileAndStyleAttribute("寻找按钮", "")]
    public Button btn_Find;
    [InspectorAddTileAndStyleAttribute("剩余次数", "")]
    public Text txt_Count;
    [InspectorAddTileAndStyleAttribute("推荐特产图标", "")]
    public Image img_Special;
    [InspectorAddTileAndStyleAttribute("初始寻找次数", "")]
    public int defaultTipsCount = 3;
    [InspectorAddTileAndStyleAttribute("看广告增加次数", "")]
    public int adAddCount = 3;

    private CollectElement recommendElement;

    public void Init()
    {
        LevelDataAsset levelData = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        // The first level ever played gives the starting count.
        if (!levelData.GetIsShowRecommend())
        {
            levelData.SetIsShowRecommend(true);
            levelData.SetRecommendTipsCount(defaultTipsCount);
        }
        btn_Find.onClick.RemoveAllListeners();
        btn_Find.onClick.AddListener(Z_BtnClick_Find);
        FlashRecommend();
    }

    /// <summary>
    /// A specialty was collected: the recommendation moves on once it has left the scene.
    /// </summary>
    public void ReciveSpecialItem(int specialID, int count)
    {
        Debug.Log("收集特产:" + specialID + " x" + count);
        HCUtils.TimeTween(0.1f, null, FlashRecommend);
    }

    /// <summary>
    /// Points the camera at the recommended specialty; with no finds left it offers the ad.
    /// </summary>
    public void Z_BtnClick_Find()
    {
        Singleton<AudioSourceManager>.Instance.PlaClickAudioClip();
        FlashRecommend();
        if (recommendElement == null)
        {
            return;
        }
        LevelDataAsset levelData = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        if (levelData.GetRecommendTipsCount() <= 0)
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetRecommCountIsAddTC().OpenWindow(this);
            return;
        }
        levelData.SetRecommendTipsCount(levelData.GetRecommendTipsCount() - 1);
        MonoSingleton<LevelSceneMananger>.Instance.HelpFind(recommendElement.ElementContent);
        FlashCount();
    }

    /// <summary>
    /// The ad's result: watched to the end adds finds.
    /// </summary>
    public void AdvCallBack(bool isSuc)
    {
        if (!isSuc)
        {
            return;
        }
        LevelDataAsset levelData = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset;
        levelData.SetRecommendTipsCount(levelData.GetRecommendTipsCount() + adAddCount);
        FlashCount();
    }

    private void FlashRecommend()
    {
        recommendElement = FindObjectsOfType<CollectElement>().FirstOrDefault(x => x.MainObj.activeInHierarchy);
        if (recommendElement != null)
        {
            HCUtils.Show(img_Special);
            img_Special.sprite = MonoSingleton<LevelSceneMananger>.Instance.BaseIdGetCollectSprite(recommendElement.collectItemSpecialID);
        }
        else
        {
            HCUtils.Hide(img_Special);
        }
        FlashCount();
    }

    private void FlashCount()
    {
        txt_Count.text = MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset.GetRecommendTipsCount().ToString();
    }
}
