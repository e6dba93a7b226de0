using DG.Tweening;
using UnityEngine;

public class NewGuideCollectControl : MonoBehaviour
{
    public GameObject[] obj_Hide;
    public GameObject[] obj_Hide2;

    /// <summary>
    /// Each saved guide flag hides its own set of objects: the collect groups until the first DH
    /// guide stage is done, and obj_Hide or obj_Hide2 (that stage's guide props) once the second or
    /// third stage is done; without the manager nothing is hidden.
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
