/*
 * Swap-puzzle item that holds its current index. SetImage replaces the sprite and resets scale,
 * cancelling any selection enlargement.
 */
using UnityEngine;
using DG.Tweening;

///游戏排扁的自定义
public class AT_TaskItem_YLP_TWG : AT_TaskItem
{
    public int index;
    public SpriteRenderer ima;

    public void SetImage(int newIndex, Sprite spr)
    {
        this.index = newIndex;
        ima.sprite = spr;
        this.transform.localScale = Vector3.one;
    }

    public override void Start()
    {
        base.Start();
    }
}
