/*
 * Odd-one-out task in which every element shows a sprite matched by exactly one other element,
 * except the target, whose sprite appears once. A flag array marks the target. Start restores that
 * array from the save JSON and marks the target as found, or shuffles a fresh one, and
 * GenerateData then assigns sprites from it. Clicking the target completes the task and moves
 * blackHole onto it, while a wrong click shows a hint bubble and a fail/retry window chain.
 * TaskGot writes the array into the level-0 LevelInfo JSON so a later Start can rebuild the same
 * layout.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_BLS_NMG : AT_IssueTask
{
    public Sprite[] sprites;
    public Transform blackHole;
    bool isGameOver;
    private List<int> _data;

    /// <summary>
    /// Cursor into sprites that GenerateData moves forward as pairs fill up.
    /// </summary>
    int spriteIdx;
    /// <summary>
    /// One flag per element with a single 1, the target to be clicked. The order is shuffled or
    /// restored in Start before GenerateData reads it.
    /// </summary>
    int[] data = new int[]
    {
        0, 0, 0, 0, 0, 0, 1
    };

    /// <summary>
    /// Maps a sprite index to how many elements hold it: 1 after the first of a pair, 2 once the
    /// pair is full. The target's sprite is entered as 2 at once, so no other element reuses it.
    /// </summary>
    Dictionary<int, int> useSpriteDic = new Dictionary<int, int>();

    void Start()
    {
        // When entry 10 of GetATAchieveIsCompleteInfo is true, the saved layout is restored and
        // its target shown as already found.
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[10])
        {
            if (GetJson("nmg_bls_data"))
            {
                for (int i = 0; i < _data.Count; i++)
                {
                    if (_data[i] == 1)
                    {
                        ShowCompleteView(i);
                    }
                    data[i] = _data[i];
                }
                GenerateData();
                return;
            }
        }
        else
        {
            // Swap-from-the-end shuffle that puts the single 1 at any position with equal chance.
            RandomArrayOrder(data);
            GenerateData();
        }
    }

    /// <summary>
    /// Walks the elements in order, giving every 0 a sprite shared with one other 0 and the 1 a
    /// sprite of its own. Trace for 0,0,0,1,0,0,0: sprites 0,0,1, then the target takes 2, index 4
    /// returns to complete sprite 1, and the last two get 3,3.
    /// </summary>
    void GenerateData()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ElementContent element = ATelements[i].ElementContent;
            // Any exception, such as sprites being too short or a repeated dictionary key, is
            // caught per element and logged, and that element keeps its current sprite.
            try
            {
                if (data[i] == 1)
                {
                    // Steps past a sprite already in use so the target's sprite is new; at the
                    // first element the dictionary is still empty.
                    if (useSpriteDic.ContainsKey(spriteIdx) && i != 0)
                        spriteIdx++;
                    element.GetComponent<SpriteRenderer>().sprite = sprites[spriteIdx];
                    useSpriteDic.Add(spriteIdx, 2);
                }
                else
                {
                    // First try to complete the pair just below the cursor, which is left
                    // half-filled when the target pushed the cursor forward.
                    if (useSpriteDic.ContainsKey(spriteIdx - 1))
                    {
                        if (useSpriteDic[spriteIdx - 1] < 2)
                        {
                            useSpriteDic[spriteIdx - 1] = 2;
                            spriteIdx -= 1;
                        }
                        else
                        {
                            // Otherwise fill the pair at the cursor, then the next one, or else
                            // open a new pair. A full next slot, which can only be the target's,
                            // is skipped by moving two.
                            if (useSpriteDic.ContainsKey(spriteIdx))
                            {
                                if (useSpriteDic[spriteIdx] < 2)
                                {
                                    useSpriteDic[spriteIdx] = 2;
                                }
                                else
                                {
                                    if (useSpriteDic.ContainsKey(spriteIdx + 1))
                                    {
                                        if (useSpriteDic[spriteIdx + 1] < 2)
                                        {
                                            spriteIdx += 1;
                                            useSpriteDic[spriteIdx] = 2;
                                        }
                                        else
                                        {
                                            spriteIdx += 2;
                                            useSpriteDic.Add(spriteIdx, 1);
                                        }
                                    }
                                    else
                                    {
                                        spriteIdx += 1;
                                        useSpriteDic.Add(spriteIdx, 1);
                                    }
                                }
                            }
                            else
                            {
                                useSpriteDic.Add(spriteIdx, 1);
                            }
                        }

                    }
                    else
                    {
                        if (useSpriteDic.ContainsKey(spriteIdx))
                        {
                            if (useSpriteDic[spriteIdx] < 2)
                            {
                                useSpriteDic[spriteIdx] = 2;
                            }
                            else
                            {
                                if (useSpriteDic.ContainsKey(spriteIdx + 1))
                                {
                                    if (useSpriteDic[spriteIdx + 1] < 2)
                                    {
                                        spriteIdx += 1;
                                        useSpriteDic[spriteIdx] = 2;
                                    }
                                    else
                                    {
                                        spriteIdx += 2;
                                        useSpriteDic.Add(spriteIdx, 1);
                                    }
                                }
                                else
                                {
                                    spriteIdx += 1;
                                    useSpriteDic.Add(spriteIdx, 1);
                                }
                            }
                        }
                        else
                        {
                            useSpriteDic.Add(spriteIdx, 1);
                        }
                    }

                    element.GetComponent<SpriteRenderer>().sprite = sprites[spriteIdx];
                }
            }
            catch
            {
                print("数组越界， 检查 AT_IssueTask_NMG");
            }
        }
    }

    /// <summary>
    /// Either branch ends by blocking clicks. On a wrong click, window 405 opens window 404 in its
    /// callback: one choice clears isGameOver for another try, the other fails the task.
    /// </summary>
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isGameOver)
            return;

        if (data[clickItemIndex] == 1)
        {
            base.ClickAchieveItem(clickItemIndex);
            ShowCompleteView(clickItemIndex);
            CompleteTask(Vector3.zero);
        }
        else
        {
            NormalChatModel model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
            model.chatStrDuringTime = 1.5f;
            model.SetCutTextState(true);
            model.ShowChat(ATelements[clickItemIndex].ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(403).Item1, (NormalChatModel mod) =>
            {
                mod.InPool();
            }, null, 1, ChatOffset.mid);

            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    isGameOver = false;
                },
                () =>
                {
                    TaskManualFail();
                }, 404, achievementID);
            }, 405, achievementID);
        }

        // Set in both branches after the windows are opened, so clicks stop while they are up and
        // after success.
        isGameOver = true;
    }

    public override void TaskGot()
    {
        base.TaskGot();

        string temp = null;

        // Joins the flags with '/', for example 0/0/0/1/0/0/0, the form GetJson splits back into
        // _data.
        for (int i = 0; i < data.Length; i++)
        {
            if (temp == null)
            {
                temp = data[i].ToString();
            }
            else
            {
                temp = temp + "/" + data[i];
            }
        }

        InitAndSendJson("nmg_bls_data", temp);
    }


    private void ShowCompleteView(int idx)
    {
        // Copies localPosition, so blackHole lines up only when it sits in the same parent space
        // as the element.
        HCUtils.Hide(ATelements[idx].MainObj);

        Vector3 pos = ATelements[idx].transform.localPosition;
        blackHole.localPosition = pos;
        HCUtils.Show(blackHole);

    }


    void RandomArrayOrder<T>(T[] a)
    {
        System.Random random = new System.Random();

        for (int i = a.Length - 1; i > 0; i--)
        {
            int j = random.Next(i + 1);

            T temp = a[i];
            a[i] = a[j];
            a[j] = temp;
        }
    }

    /// <summary>
    /// Rebuilds the level-0 LevelInfo JSON as a string map and adds the key only if it is absent,
    /// so an existing value is kept, not overwritten. The serialised map is then written back into
    /// the save struct.
    /// </summary>
    void InitAndSendJson(string str, string value)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();

        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            var temp = MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as System.Collections.IDictionary;

            foreach (string s in temp.Keys)
            {
                dic.Add(s, HCUtils.DicToString(temp, s));
            }
        }

        if (!dic.ContainsKey(str))
        {
            dic.Add(str, value);
        }

        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = MiniJSON.Json.Serialize(dic);
    }

    bool GetJson(string str)
    {
        // Returns false when there is no JSON, or when the key is missing.
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            return false;
        }

        HCUtils.DLog(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo);

        var temp = MiniJSON.Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as System.Collections.IDictionary;

        if (!temp.Contains(str))
        {
            return false;
        }

        var strs = HCUtils.DicToString(temp, str).Split('/');
        // A parse failure is swallowed and true is still returned, with _data holding only the
        // values read before the bad token.
        try
        {
            _data = new List<int>();
            for (int i = 0; i < strs.Length; i++)
            {
                _data.Add(int.Parse(strs[i]));
            }
        }
        catch { }

        return true;
    }
}
