/*
 * Holds a ScrollRect reference and a list of tip GameObjects assigned in the Inspector.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 代购滑块
/// </summary>
public class PurchasingDragTips : MonoBehaviour
{
    public ScrollRect _ScrollRect;

    public List<GameObject> _tipsObj = new List<GameObject>();

    private void FlashTips(Vector2 _vector2)
    {
    }
}
