/*
 * Holds the index and side flag that AT_IssueTask_PD_SD compares and swaps.
 */
using UnityEngine;

public class AT_TaskItem_PD_SD : AT_TaskItem
{
    [Space(20)]
    public int index;
    public bool isMan;
}
