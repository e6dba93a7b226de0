/*
 * Persists two per-index flag lists for special products, one for whether an ad was triggered and
 * one for whether an ad was watched, plus a counter of ads watched today. Both lists grow on
 * demand: the getters and setters pad them with false up to the requested index, so any
 * non-negative index is accepted.
 */
using System.Collections.Generic;
using UnityEngine;

//持久化类型的数据
[System.Serializable]
public class PersistenceDataAsset : BaseLocalData
{
    //精品是否触发过广告
    [SerializeField]
    private List<bool> souIsSeeTriggerAdv;

    //精品是否观看过广告
    [SerializeField]
    private List<bool> souIsSeeAdv;

    //今天已经主动观看广告的次数
    [SerializeField]
    private int todaySeeAdCount;

    public PersistenceDataAsset() : base()
    {
        souIsSeeAdv = new List<bool>();
        souIsSeeTriggerAdv = new List<bool>();
        todaySeeAdCount = 0;
    }

    /// <summary>
    /// Reading also extends the list. With 2 entries, asking for index 4 appends three false values
    /// and then returns false.
    /// </summary>
    public bool GetSouIsSeeAdv(int index)
    {
        if (souIsSeeAdv.Count <= index)
        {
            for (int i = souIsSeeAdv.Count; i <= index; ++i)
            {
                souIsSeeAdv.Add(false);
            }
        }
        return souIsSeeAdv[index];
    }

    public void SetSouIsSeeAdv(int index)
    {
        if (souIsSeeAdv.Count <= index)
        {
            for (int i = souIsSeeAdv.Count; i <= index; ++i)
            {
                souIsSeeAdv.Add(false);
            }
        }
        souIsSeeAdv[index] = true;
    }

    /// <summary>
    /// Unlike the setters, this does not grow the list; an index past the end is ignored.
    /// </summary>
    public void SetSouIsSeeAdvToFalse(int index)
    {
        if (souIsSeeAdv.Count > index)
        {
            souIsSeeAdv[index] = false;
        }
    }


    /// <summary>
    /// Behaves like GetSouIsSeeAdv but on the trigger list, padding it with false up to index
    /// before reading.
    /// </summary>
    public bool GetSouIsSeeTriggerAdv(int index)
    {
        if (souIsSeeTriggerAdv.Count <= index)
        {
            for (int i = souIsSeeTriggerAdv.Count; i <= index; ++i)
            {
                souIsSeeTriggerAdv.Add(false);
            }
        }
        return souIsSeeTriggerAdv[index];
    }

    public void SetSouIsSeeTriggerAdv(int index)
    {
        if (souIsSeeTriggerAdv.Count <= index)
        {
            for (int i = souIsSeeTriggerAdv.Count; i <= index; ++i)
            {
                souIsSeeTriggerAdv.Add(false);
            }
        }
        souIsSeeTriggerAdv[index] = true;
    }


    public int GetTodaySeeAdCount()
    {
        return todaySeeAdCount;
    }

    public void SetTodaySeeAdCount(int count)
    {
        todaySeeAdCount = count;
    }

    /// <summary>
    /// Only increments. Within this class, the count can be lowered only through
    /// SetTodaySeeAdCount.
    /// </summary>
    public void AddTodaySeeAdCount()
    {
        todaySeeAdCount++;
    }

}
