/*
 * Static helpers for lists of game data, strings, sprite atlases and byte counts. The list helpers
 * shuffle in place with a swap pass (ListRandom), pad a list with repeats of its own random items,
 * or draw a given count from a copy, optionally dropping indexes first and optionally keeping
 * picks distinct; most of them pass their result through ListRandom when the shuffle flag is set.
 * RadomForProbability builds a weighted index pool in the shared _findList field and reuses that
 * list between calls. The remaining helpers cut text between two markers, order atlas sprites by
 * the number before the first underscore in each name, and format a byte count with binary units.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;
using DG.Tweening;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Linq;

public static class ExpandCommon
{
    /// <summary>
    /// Scratch pool for RadomForProbability, created on first use and cleared and refilled on each
    /// call, so its contents hold only until the next call.
    /// </summary>
    private static List<int> _findList;
    #region List 洗牌
    /// <summary>
    /// Shuffles the given list in place and returns that same list object: each index i is swapped
    /// with a random index j taken over the whole list. Empty and one-item lists come back
    /// unchanged.
    /// </summary>
    public static List<T> ListRandom<T>(List<T> sources)
    {
        System.Random random;
        random = new System.Random();
        int j;
        j = 0;
        int i;
        i = 0;
        for (;i<sources.Count ; i++)
        {
            j = random.Next(0, sources.Count);
            if (j != i)
            {
                T z;
                z = sources[i];
                sources[i] = sources[j];
                sources[j] = z;
            }
        }
        return sources;
    }
    #endregion
    /// <summary>
    /// 比较2个列表是否对应值是否是正向相同的
    /// </summary>
    /// <param name="_sourse"></param>
    /// <param name="_point"></param>
    /// <returns></returns>
    public static bool CompareZ(List<int> _sourse,List<int> _point)
    {
        int i;
        i = 0;
        // Only the length of _sourse is walked, so _point must be at least as long and its extra
        // items are ignored; [1,2] matches [1,2,3], and an empty _sourse returns true.
        for (i= 0;i< _sourse.Count;i++)
        {
            if(_sourse[i]!= _point[i])
            {
                return false;
            }
        }
        Debug.Log("正向一样！");
        return true;
    }
    /// <summary>
    /// 比较2个列表是否对应值是否是反向相同的
    /// </summary>
    /// <param name="_sourse"></param>
    /// <param name="_point"></param>
    public static bool CompareF(List<int> _sourse, List<int> _point)
    {
        int i;
        // Each _sourse[i] is compared with _point read from the front, at Count-1-i; for [1,2,3]
        // against [3,2,1], i=2 checks 3 against _point[0]=3.
        for (i = _sourse.Count-1; i >=0; i--)
        {
            if (_sourse[i] != _point[_sourse.Count-1-i])
            {
                return false;
            }
        }
        Debug.Log("反向一样！");
        return true;
    }
    /// <summary>
    /// 补数(列表、需要的数量、是否洗牌)
    /// </summary>
    /// <param name="_sourceList"></param>
    /// <param name="_stuffCount"></param>
    /// <param name="_is_upset"></param>
    public static List<T> RadomStuff<T>(List<T> _sourceList, int _stuffCount, bool _is_upset = true)
    {
        // Pads the caller's list in place by appending copies of randomly picked existing items
        // until Count reaches _stuffCount; a list already at or above the target is left as is.
        // [a,b] padded to 4 might become [a,b,b,a] before the optional shuffle.
        while (_sourceList.Count < _stuffCount)
        {
            int radomIndex;
            radomIndex = UnityEngine.Random.Range(0, _sourceList.Count);
            T t;
            t = _sourceList[radomIndex];
            _sourceList.Add(t);
        }
        if (_is_upset)
            return ListRandom(_sourceList);
        else return _sourceList;
    }
    /// <summary>
    /// 随机删除到指定数量(列表、需要的数量、是否洗牌)
    /// </summary>
    /// <param name="_sourceList"></param>
    /// <param name="_RemoveCount"></param>
    /// <param name="_is_upset"></param>
    public static List<T> RadomRemove<T>(List<T> _sourceList, int _RemoveCount, bool _is_upset = true)
    {
        // The items are copied to TempList, the caller's list is cleared, and _RemoveCount random
        // picks with repetition are appended to it; [a,b,c] with 2 could give [c,c], and the
        // returned list is the caller's own object.
        List<T> TempList = new List<T>();
        int i;
        for (i=0;i<_sourceList.Count;i++)
        {
            TempList.Add(_sourceList[i]);
        }
        _sourceList.Clear();
        while (_sourceList.Count < _RemoveCount)
        {
            int radomIndex;
            radomIndex = UnityEngine.Random.Range(0, TempList.Count);
            T t;
            t = TempList[radomIndex];
            _sourceList.Add(t);
        }
        if (_is_upset)
            return ListRandom(_sourceList);
        else return _sourceList;
    }
    /// <summary>
    /// 随机删除到指定数量(列表、需要的数量、干扰列表、是否重复、是否洗牌)
    /// </summary>
    /// <param name="_sourceList"></param>
    /// <param name="_RemoveCount"></param>
    /// <param name="_is_upset"></param>
    public static List<T> RadomRemoveBackNew<T>(List<T> _sourceList, int _RemoveCount,List<int>_interfereList,bool _is_chongfu = false, bool _is_upset = true)
    {
        // Works on copies, so _sourceList itself is not modified.
        List<T> TempList = new List<T>();
        List<T> TempList_1 = new List<T>();
        HashSet<T> Temp_1 = new HashSet<T>();
        //原始数据拷贝一份
        int i;
        for (i = 0; i < _sourceList.Count; i++)
        {
            TempList.Add(_sourceList[i]);
        }
        //移除数据
        if (_interfereList != null && _interfereList.Count!=0)
        {
            // Indexes are removed one after another, so each later index refers to the already
            // shortened list; removing [0,0] from [a,b,c] drops a and then b. Remove takes out the
            // first equal value, which can be an earlier item when values repeat.
            int k;
            for (k = 0; k < _interfereList.Count; k++)
            {
                TempList.Remove(TempList[_interfereList[k]]);
            }
        }
        //随机数据至指定数量
        if (_is_chongfu)
        {
            // With repetition allowed, picks come from the reduced list until _RemoveCount items
            // are gathered.
            while (TempList_1.Count < _RemoveCount)
            {
                int radomIndex;
                radomIndex = UnityEngine.Random.Range(0, TempList.Count);
                T t;
                t = TempList[radomIndex];
                TempList_1.Add(t);
            }
        }
        else
        {
            // Without repetition the HashSet keeps only distinct values, so this loop ends only
            // once the reduced list offers at least _RemoveCount distinct values.
            while (Temp_1.Count < _RemoveCount)
            {
                int radomIndex;
                radomIndex = UnityEngine.Random.Range(0, TempList.Count);
                T t;
                t = TempList[radomIndex];
                Temp_1.Add(t);
            }

            // Copies the distinct picks into the list that is returned.
            foreach (T s in Temp_1)
            {
                TempList_1.Add(s);
            }
        }
        if (_is_upset)
            return ListRandom(TempList_1);
        else return TempList_1;
    }
    /// <summary>
    /// 随机删除到指定数量(列表、需要的数量、干扰列表、关联组列表、是否重复、是否洗牌)
    /// </summary>
    /// <param name="_sourceList"></param>
    /// <param name="_RemoveCount"></param>
    /// <param name="_interfereList"></param>
    /// <param name="_is_upset"></param>
    public static List<T> RadomRemoveBackNewForGL<T>(List<T> _sourceList, int _RemoveCount, List<int> _interfereList, List<int> _GLList, bool _is_chonfu = false, bool _is_upset = true)
    {
        List<T> TempList = new List<T>();
        List<T> TempList_1 = new List<T>();
        List<T> Temp_KeLiuList = new List<T>();
        List<int> Temp_GLList = new List<int>();
        HashSet<T> Temp_1 = new HashSet<T>();
        int i;
        for (i = 0; i < _sourceList.Count; i++)
        {
            TempList.Add(_sourceList[i]);
        }

        // _GLList is copied so the index removals below leave the caller's list intact.
        if (_GLList != null && _GLList.Count != 0)
        {
            for (i = 0; i < _GLList.Count; i++)
            {
                Temp_GLList.Add(_GLList[i]);
            }
        }
        //移除数据
        if (_interfereList != null && _interfereList.Count != 0)
        {
            int k;
            for (k = 0; k < _interfereList.Count; k++)
            {
                // The same index is removed from both copies, so _GLList must be long enough for
                // every index in _interfereList.
                TempList.Remove(TempList[_interfereList[k]]);
                Temp_GLList.Remove(Temp_GLList[_interfereList[k]]);
            }
        }
        // Each remaining item is added once per remaining _GLList entry, giving TempList.Count ×
        // Temp_GLList.Count pool entries; 3 items and 2 entries give [a,a,b,b,c,c]. Only the count
        // of _GLList matters here, not its values.
        if (Temp_GLList.Count != 0)
        {
            for (i = 0; i < TempList.Count; i++)
            {
                int j;
                for (j = 0; j < Temp_GLList.Count; j++)
                {
                    Temp_KeLiuList.Add(TempList[i]);
                }

            }
        }

        //随机数据至指定数量
        if (Temp_KeLiuList.Count > 0)
        {
            // Reached only with a non-empty pool; an empty pool makes the method return null
            // instead of a list.
            if (_is_chonfu)
            {
                while (TempList_1.Count < _RemoveCount)
                {
                    int radomIndex;
                    radomIndex = UnityEngine.Random.Range(0, Temp_KeLiuList.Count);
                    T t;
                    t = Temp_KeLiuList[radomIndex];
                    TempList_1.Add(t);
                }
            }
            else
            {
                // Every item appears equally often in the pool, so the distinct picks behave like
                // a draw from the remaining items without repetition.
                while (Temp_1.Count < _RemoveCount)
                {
                    int radomIndex;
                    radomIndex = UnityEngine.Random.Range(0, Temp_KeLiuList.Count);
                    T t;
                    t = Temp_KeLiuList[radomIndex];
                    Temp_1.Add(t);
                }

                foreach (T s in Temp_1)
                {
                    TempList_1.Add(s);
                }
            }
        }
        else return null;
        if (_is_upset)
            return ListRandom(TempList_1);
        else return TempList_1;
    }
    /// <summary>
    /// 得到集合里的几个个体(登数据、需要的个体数量、是否删除、是否洗牌)
    /// </summary>
    /// <param name="_sourcesList"></param>
    /// <param name="_fingerCount"></param>
    /// <param name="_is_CF"></param>
    /// <param name="_issetup"></param>
    /// <returns></returns>
    public static List<T> GetFingerCountInOneList<T>(List<T> _sourcesList, int _fingerCount, bool _is_CF = false, bool _issetup = true)
    {
        List<T> TempList_1 = new List<T>();
        List<T> TempList_2 = new List<T>();
        int i;
        for (i=0;i< _sourcesList.Count;i++)
        {
            TempList_1.Add(_sourcesList[i]);
        }
        // Without _is_CF, draws _fingerCount items without replacement, removing each pick from
        // the working copy so it cannot repeat.
        while (!_is_CF && TempList_2.Count < _fingerCount)
        {
            int radomIndex;
            radomIndex = UnityEngine.Random.Range(0, TempList_1.Count);
            T t;
            t = TempList_1[radomIndex];
            TempList_2.Add(t);
            TempList_1.Remove(t);
        }
        // With _is_CF the loop above never runs and the whole copy goes to RadomRemove, which
        // draws with repetition and shuffles per _issetup; the other path returns picks in draw
        // order and ignores _issetup.
        if (!_is_CF)
            return TempList_2;
        else
            return RadomRemove(TempList_1, _fingerCount, _issetup);

    }
    /// <summary>
    /// 根据标記位的索引（标记位置，用于拆字符串，标记拆分后提取结果）
    /// </summary>
    /// <param name="s"></param>
    /// <param name="s1"></param>
    /// <param name="s2"></param>
    /// <returns></returns>
    public static string Search_string(string s,string s1 ,string s2)
    {
       // s1_index points just past the first s1, s2 is searched from there, and the text between
       // is returned; for s="a[xy]b", s1="[", s2="]": s1_index=2, s2_index=4, result "xy".
       int s1_index =s.IndexOf(s1, 0)+s1.Length;
       int s2_index = s.IndexOf(s2,s1_index);
       return s.Substring(s1_index,s2_index-s1_index);
    }

    /// <summary>
    /// 处理图集内字的排序问题（图集数据，待处理精灵数组，是否是新字体(0  1 2 3 4 5 6......)）
    /// </summary>
    /// <param name="_sps"></param>
    /// <param name="_altas"></param>
    /// <param name="isNew"></param>
    public static void DealWithSpriteAltasOrder(ref Sprite[] _sps, UnityEngine.U2D.SpriteAtlas _altas, bool isNew = false)
    {
        // Each sprite's slot is the number before the first '_' in its name, read with int.Parse.
        if (isNew)//如果是新字体 不考虑数据安全性 直接id对应
        {
            int max_index;
            max_index = -1;
            Sprite[] spss;
            spss = null;
            spss = new Sprite[_altas.spriteCount];
            _altas.GetSprites(spss);
            int Temp_index;
            for (Temp_index = 0; Temp_index < spss.Length; Temp_index++)
            {
                if (int.Parse(spss[Temp_index].name.Split('_')[0]) > max_index)
                {
                    max_index = int.Parse(spss[Temp_index].name.Split('_')[0]);
                }
            }

            // A largest number above 1000 or not positive stops here and leaves _sps unchanged.
            if (max_index > 1000 || max_index <= 0)
            {
                Debug.LogError("小头像加载出错");
                return;
            }

            _sps = null;
            // Length is max+1 so each number is a direct index; numbers without a sprite stay null
            // and a repeated number keeps the later sprite. Names 1_a and 3_b give
            // [null,1_a,null,3_b].
            _sps = new Sprite[max_index + 1];

            for (Temp_index = 0; Temp_index < spss.Length; Temp_index++)
            {
                _sps[int.Parse(spss[Temp_index].name.Split('_')[0])] = spss[Temp_index];
            }
        }
        else//否则 用冒泡排序 按顺序加载
        {
            _sps = null;
            if (_sps == null)
            {
                _sps = new Sprite[_altas.spriteCount];
            }
            _altas.GetSprites(_sps);

            // For each i, any later sprite with a smaller number is swapped in, giving ascending
            // order; 3,1,2 becomes 1,3,2 at i=0, then 1,2,3 at i=1. Since _sps is ref, the caller
            // receives this new array.
            for (int i = 0; i < _sps.Length; i++)
            {
                for (int j = i; j < _sps.Length; j++)
                {
                    if (int.Parse(_sps[i].name.Split('_')[0]) > int.Parse(_sps[j].name.Split('_')[0]))
                    {
                        Sprite temp = _sps[i];
                        _sps[i] = _sps[j];
                        _sps[j] = temp;
                    }
                }
            }
        }
       
    }

    /// <summary>
    /// 根据概率 随机返回位置索引Index(可以为按照出现概率的种类，放在集合当中)
    /// </summary>
    /// <param name="_probabilityList"></param>
    /// <returns></returns>
    public static int RadomForProbability(this List<float> _probabilityList)
    {
        _findList = _findList ?? new List<int>();
        _findList.Clear();
        int i;
        // Index i is added about p×100 times, so [0.3,0.7] yields roughly 30 zeros and 70 ones.
        for (i = 0; i < _probabilityList.Count; i++)
        {
            int j;
            for (j=0;j< _probabilityList[i] * 100; j++)
            {
                _findList.Add(i);
            }
        }
        ListRandom(_findList);
        int index;
        // A slot among the first 100 is taken, so the pool needs at least 100 entries and the
        // weights act as fractions of 1; with [0.3,0.7], index 0 comes back about 30% of the time.
        index = UnityEngine.Random.Range(0, 100);
        return _findList[index];
    }

    /// <summary>
    /// 获取文件大小(严格按照进制转换)
    /// </summary>
    /// <param name="size">文件大小</param>
    public static string GetFileSize(this long size)
    {
        // Divides by the power of 1024 for the largest unit the size reaches and prints two
        // decimals; 1536 gives 1.50K, while sizes under 1024 print the raw count with B.
        double Temp = 1024.0;
        if (size < Temp)
            return size + "B";
        else if (size < Math.Pow(Temp, 2))
            return (size / Temp).ToString("f2") + "K";
        else if (size < Math.Pow(Temp, 3))
            return (size / Math.Pow(Temp, 2)).ToString("f2") + "M";
        else if (size < Math.Pow(Temp, 4))
            return (size / Math.Pow(Temp, 3)).ToString("f2") + "G";
        else
            return (size / Math.Pow(Temp, 4)).ToString("f2") + "T";
    }

}
