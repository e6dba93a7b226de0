using DG.Tweening;
using UnityEngine;

public class NewGuideCollectControl : MonoBehaviour
{
    public GameObject[] obj_Hide;
    public GameObject[] obj_Hide2;

    /// <summary>
    /// Each saved guide flag hides its own set of objects, so collectibles stay hidden until the
    /// matching guide stage is reached; without the manager nothing is hidden.
    /// </summary>
    void Start()
    {
        if (NewGuideMgr.instance != null)
        {
            if (!MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHFirst)
            {
                foreach (var item in GetComponent<CollectManangerNew>().groups)
                {
                    HCUtils.Hide(item.gameObject);
                }
            }


            if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHSecond)
            {
                for (int i = 0; i < obj_Hide.Length; i++)
                {
                    HCUtils.Hide(obj_Hide[i]);
                }
            }


            if (MonoSingleton<DataManager>.Instance.localSaveStruct.NewGuideDataAsset.isEnterDHThird)
            {
                for (int i = 0; i < obj_Hide2.Length; i++)
                {
                    HCUtils.Hide(obj_Hide2[i]);
                }
            }
        }
    }
}
