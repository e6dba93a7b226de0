/*
 * Indexes the NewGuideNav components under this object by navId on Awake, then overwrites their
 * names and step texts with localized strings pushed in from WLocalLizationAsset.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewGuideData : MonoBehaviour
{
    public Dictionary<int,NewGuideNav> NavDic = new Dictionary<int, NewGuideNav>();

    public void Awake()
    {
        NewGuideNav[] navNodeList = transform.GetComponentsInChildren<NewGuideNav>();
        for (int i = 0; i < navNodeList.Length; i++)
        {
            // Two navs with the same navId make Add throw, so each id must be unique under this
            // object.
            NavDic.Add(navNodeList[i].navId,navNodeList[i]);
        }
    }

    public void ChangeStrInfo(NewGuideDictionary newguideInfo)
    {
        WLocalLizationAsset.NewGuideNdoeInfo ng;
        foreach (var key in newguideInfo.Keys)
        {
            ng = newguideInfo[key];
            // Every key in the localized dictionary must exist in NavDic, and its content list
            // needs at least as many strings as that nav has steps, or the indexing throws; extra
            // strings are ignored.
            NavDic[key].navName = ng.nodeName;
            for (int i = 0; i < NavDic[key].navDataList.Count; i++)
            {
                // Strings map to steps by position, so content 0 goes to step 0, content 1 to step
                // 1, and so on.
                NavDic[key].navDataList[i].contentStr = ng.nodesContentInfo[i];
            }
        }
    }
}
