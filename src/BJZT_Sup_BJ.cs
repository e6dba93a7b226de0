/*
 * Copies the inspector-set hadLines into a private snapshot at Start; Init rebuilds hadLines from
 * that snapshot when the list has changed.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QFramework;
/// <summary>
/// BJZT_Sup_BJ
/// </summary>
public class BJZT_Sup_BJ : MonoBehaviour
{
    public List<int> hadLines = new List<int>();

    private List<int> hadLinesValue = new List<int>();
    private void Start()
    {
        for (int i = 0; i < hadLines.Count; i++)
        {
            hadLinesValue.Add(hadLines[i]);
        }
    }
    /// <summary>
    /// 因补足没有改scriptableObject 导致hadLines 没有重置 只能在每次打开界面重置
    /// </summary>
    public void Init()
    {
        // Only the counts are compared, so edits that keep the same length are not undone.
        if (hadLines.Count != hadLinesValue.Count)
        {
            hadLines.Clear();
            for (int i = 0; i < hadLinesValue.Count; i++)
            {
                hadLines.Add(hadLinesValue[i]);
            }
        }
    }
}
