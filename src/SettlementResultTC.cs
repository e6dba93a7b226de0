/*
 * Shows the end-of-level results and hands the collected items to the warehouse. OpenSucWindow
 * fills one item per result and blanks the remaining slots. Z_BtnClick_Get runs once per opening
 * and passes the true entries to ReceiptInspection. It then returns home when no ids come back, or
 * opens the window from GetSignInWareHouseTC_YJTc with the returned ids and counts.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettlementResultTC : MonoBehaviour
{
    public GameObject obj_Show;
    public GameObject obj_ZheZhao;
    public List<SettlementResultItem> itemList;
    /// <summary>
    /// Each tuple is (flag, id, count); the flag picks between the collect sprite with no gold and
    /// the achievement sprite with its money.
    /// </summary>
    private List<(bool, int, int)> resultList;

    bool isEnd;
    public void OpenSucWindow(List<(bool,int,int)> _resultList, List<bool> _isNewList)
    {
        MonoSingleton<LevelSceneMananger>.Instance.JudgeIsAllSouGet();
        isEnd = false;
        HCUtils.Show(obj_ZheZhao);

        resultList = _resultList;
        obj_Show.transform.localScale = Vector3.zero;
        obj_Show.transform.DOScale(1, 0.2f);

        // itemList and _isNewList need at least as many entries as _resultList.
        for (int i = 0; i < _resultList.Count; i++)
        {
            if (_resultList[i].Item1)
            {
                itemList[i].InitItem(MonoSingleton<LevelSceneMananger>.Instance.BaseIdGetCollectSprite(_resultList[i].Item2), _isNewList[i], _resultList[i].Item3,false,0);
            }
            else
            {
                itemList[i].InitItem(MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveSprite(_resultList[i].Item2), _isNewList[i], _resultList[i].Item3, false,MonoSingleton<LevelSceneMananger>.Instance.BaseIDGetAchieveMoney(_resultList[i].Item2));
            }
        }



        for (int i = _resultList.Count; i < itemList.Count; i++)
        {
            itemList[i].InitItem(null, false,-1,true,0);
        }
    }

    public void Z_BtnClick_Get()
    {
        if (isEnd)
            return;
        isEnd = true;
        Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
        List<int> algeIndex = new List<int>();
        List<int> idList = new List<int>();
        for (int i = 0; i < resultList.Count; i++)
        {
            if (resultList[i].Item1)
            {
                algeIndex.Add(resultList[i].Item2);
                idList.Add(resultList[i].Item3);
            }
        }
        for (int i = 0; i < algeIndex.Count; i++)
        {
            // Each id is offset by eight per level; for example, id 3 at levelID 2 becomes 3 + 16
            // = 19.
            algeIndex[i] = algeIndex[i] + 8 * MonoSingleton<LevelSceneMananger>.Instance.levelID;
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.WareHourseDataAsset.ReceiptInspection(algeIndex, idList, out List<int> itemid, out List<int> itemCount);
        // When ReceiptInspection returns no ids the player goes home; isEnd stays true, so further
        // clicks do nothing.
        if(itemid.Count == 0)
        {
            Debug.Log("全部完成返回大厅!");
            MonoSingleton<LevelSceneMananger>.Instance.BackHome();
        }
        else
        {
            Debug.Log("背包不够打开筛入界面!");
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetSignInWareHouseTC_YJTc().OpenWindow(itemid, itemCount);
            HCUtils.Hide(obj_ZheZhao);
            obj_Show.transform.DOScale(0, 0.1f);
        }
    }
}
