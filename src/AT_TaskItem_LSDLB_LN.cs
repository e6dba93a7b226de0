/*
 * Task item that carries the price the shopping task adds to its total when the item is clicked.
 */
using UnityEngine;

public class AT_TaskItem_LSDLB_LN : AT_TaskItem
{
    [Space(20)]
    public float price;
}
