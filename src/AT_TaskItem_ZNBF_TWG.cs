/*
 * index is this element's position number, summed in the pair checks.
 */
using UnityEngine;
using DG.Tweening;

public class AT_TaskItem_ZNBF_TWG : AT_TaskItem
{
    public int index;
}
