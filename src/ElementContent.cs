/*
 * Wraps a sprite object with a box collider so that it can react to single and double clicks and
 * resize its sprite and collider. Click checks the click gate first. It then fires either the
 * code-registered Action delegates or the inspector UnityEvents for the chosen kind of click. The
 * Add methods keep a delegate subscribed at most once, the Set methods replace all subscribers,
 * and the Rm methods remove one subscriber or all of them. OnDestroy clears both chains. Call
 * RestImgeSize before RestBoxSize, because the box size is derived from the renderer's current
 * size.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary> 关卡偏移大小另外定
///  所有关卡物体的脚本都需要继承该脚本
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class ElementContent : MonoBehaviour
{
    public UnityEvent clickEvent;
    public UnityEvent doubleClickEvent;

    private BoxCollider2D box2D;
    private Action clickAction;
    private Action doubleClickAction;

    private SpriteRenderer spriteR;


    public bool isTcElementContent = false;//是否能被托尔编辑器操作

    public Vector2 boxSizeOffset;//Box2D的偏移大小

    /// <summary>
    /// Finds the SpriteRenderer on first access and caches it for later calls.
    /// </summary>
    public SpriteRenderer SprteR
    {
        get
        {
            if (spriteR != null)
            {
                return spriteR;
            }
            return spriteR = transform.GetComponent<SpriteRenderer>();
        }
    }

    private bool isOpenClick = true;//是否能被点击

    public BoxCollider2D Box2D//碰撞器
    {
        get
        {
            if (box2D != null)
            {
                return box2D;
            }
            return box2D = GetComponent<BoxCollider2D>();
        }
    }

    public int LayerValue //层级值
    {
        get
        {
            return SprteR.sortingOrder;
        }
        set
        {
            SprteR.sortingOrder = value;
        }
    }

    public void SetClickState(bool _state)
    {
        isOpenClick = _state;
    }

    public void SetBoxState(bool _state)
    {
        Box2D.enabled = _state;
    }

    /// <summary>
    /// Returns without doing anything while SetClickState has turned the gate off. Otherwise the
    /// delegate chain runs before the UnityEvent of the same kind.
    /// </summary>
    public void Click(bool isDoubleClick = false)//点击调用
    {
        if (!isOpenClick)
        {
            return;
        }

        if (!isDoubleClick)
        {
            if (clickAction != null)
            {
                clickAction();
            }
            if (clickEvent != null)
            {
                clickEvent.Invoke();
            }
        }
        else
        {
            if (doubleClickAction != null)
            {
                doubleClickAction();
            }
            if (doubleClickEvent != null)
            {
                doubleClickEvent.Invoke();
            }
        }
    }

    #region 点击事件

    public void AddL_ClickAction(Action _action)
    {
        // Removing the delegate first keeps repeated Add calls with the same delegate from
        // registering it twice.
        clickAction -= _action;
        clickAction += _action;
    }

    public void SetL_ClickAction(Action _action)
    {
        clickAction = null;
        clickAction += _action;
    }

    public void RmL_ClickAtion(Action _action = null)
    {
        if (_action != null)
        {
            clickAction -= _action;
        }
        else
        {
            clickAction = null;
        }
    }

    public void AddL_DoubleClickAction(Action _action)
    {
        doubleClickAction -= _action;
        doubleClickAction += _action;
    }

    public void SetL_DoubleClickAction(Action _action)
    {
        doubleClickAction = null;
        doubleClickAction += _action;
    }

    public void RmL_DoubleClickAction(Action _action = null)
    {
        if (_action != null)
        {
            doubleClickAction -= _action;
        }
        else
        {
            doubleClickAction = null;
        }
    }

    private void OnDestroy()
    {
        RmL_DoubleClickAction();
        RmL_ClickAtion();
    }

    public void RmL_AllAction()
    {
        RmL_DoubleClickAction();
        RmL_ClickAtion();
    }



    #endregion

    //重置物体图片的实际大小
    public void RestImgeSize()
    {
        if (SprteR && SprteR.sprite)
        {
            // Sizes the renderer to the sprite's native world size, then resets the scale so that
            // size is not multiplied again. For example, a 256x128 pixel sprite at 100 pixels per
            // unit gives 2.56x1.28.
            SprteR.size = SprteR.sprite.rect.size / SprteR.sprite.pixelsPerUnit;
            transform.localScale = Vector3.one;
        }
    }

    //重置Box大小（偏移）
    public void RestBoxSize()
    {
        if (SprteR && Box2D)
        {
            Box2D.size = SprteR.size + boxSizeOffset;
        }
    }

    public void RestAndEnlargeBoxSize()
    {
        if (SprteR && Box2D)
        {
            Box2D.size = SprteR.size + boxSizeOffset;
            // The 1.2 factor also applies to the offset. For example, a 2x1 sprite with a 0.5x0.5
            // offset gives 2.5x1.5, which becomes 3x1.8.
            Box2D.size *= 1.2f;
        }
    }
}
