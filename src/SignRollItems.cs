/*
 * One rolling number reel. Init stacks the items 62 units apart and stores the callback. StartRoll
 * sets the result and lets Update move all items down each frame, recycling the lowest to the top
 * with a random number whenever it passes -62. Speed ramps by speed_Add per frame up to maxspeed.
 * EndRoll arms a stop that, at the next recycle, tweens speed to 3 over stopTime. RollStop then
 * shows the result on the last recycled item, moves three items to rest with a bounce, and reports
 * this reel's index.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignRollItems : MonoBehaviour
{
    public int index = -1;
    public Text txt_Days;
    public CanvasGroup daysGroup;
    public List<RollingItem> items = new List<RollingItem>();
    public GameObject obj_suo;

    private System.Action<int> callBack;
    private bool addroll = true;
    private string result;
    public float maxspeed = 8f;
    public float startSpeed = 1f; //开始刷新的速度
    public float speed_Add = 0.05f; //开始滚动的加速度
    public float stopTime = 1f;
    private float speed = 10f;
    [Header("Roll")]
    private bool isroll = false;
    /// <summary>
    /// Only y is used: 62 is both the item spacing and the depth below which an item is recycled.
    /// </summary>
    private Vector3 endposition = new Vector3(0f, 62f, 0f); //回弹动画的幅度
    /// <summary>
    /// Kept in vertical order, lowest first; recycling moves the head item to the tail.
    /// </summary>
    private List<RollingItem> rollmodel_list = new List<RollingItem>();  //当前随机滚动的列表
    private bool canstoproll = false; //当前是否已经可以停止滚动状态
    private RollingItem tempmodel = null;

    public AnimationCurve cruve;

    public void SetFont(Font font)
    {
        txt_Days.font = font;
    }

    public void StartRoll(string _result)
    {
        // The result is not shown until RollStop, which writes it onto the item recycled last.
        result = _result;
        //初始化列表
        rollmodel_list.Clear();
        for (int a = 0; a < items.Count; a++)
        {
            rollmodel_list.Add(items[a]);
        }
        canstoproll = false;
        speed = startSpeed;
        addroll = true;
        isroll = true;
    }


    public void EndRoll()
    {
        addroll = false;
        canstoproll = true;
    }

    public void Init(int rollIndex, System.Action<int> rollEndCallBack)
    {
        index = rollIndex;
        callBack = rollEndCallBack;
        for (int a = 0; a < items.Count; a++)
        {
            items[a].SetPos(new Vector2(0f, a * 62f));
            // Every item starts out showing 0.
            items[a].SetNum(0.ToString());
        }
    }

    public void SetNum(int num)
    {
        for (int a = 0; a < items.Count; a++)
        {
            items[a].SetNum(num.ToString());
        }
    }

    public void SetDi(Sprite sp_Lan)
    {
        transform.Find("di").GetComponent<Image>().sprite = sp_Lan;
    }

    public void SetDays(string info, bool isLock)
    {
        txt_Days.text = info;
        if (isLock)
        {
            daysGroup.alpha = 0.5f;
            HCUtils.Show(obj_suo);
        }
        else
        {
            daysGroup.alpha = 1;
            HCUtils.Hide(obj_suo);
        }
    }

    private void Roll()
    {
        for (int a = 0; a < items.Count; a++)
        {
            RectTransform currentModel = items[a].rect_this;
            // speed is in units per frame, so how fast the reel scrolls depends on the frame rate.
            currentModel.localPosition = currentModel.localPosition - Vector3.up * speed;
        }
        // Example with items at 0, 62 and 124: once the first falls below -62, it is placed 62
        // above the current top item, so the spacing stays 62.
        if (rollmodel_list[0].rect_this.localPosition.y < -endposition.y)
        {
            tempmodel = rollmodel_list[0];
            rollmodel_list.RemoveAt(0);
            tempmodel.rect_this.localPosition = rollmodel_list[rollmodel_list.Count - 1].rect_this.localPosition + Vector3.up * endposition.y;
            rollmodel_list.Add(tempmodel);
            tempmodel.RandNum();
            // The stop fires once, because canstoproll is cleared so later recycles start no
            // second tween; waiting for a recycle means an item has just been placed on top.
            if (!addroll && canstoproll)
            {
                canstoproll = false;
                // Rolling continues at a falling speed during the tween; only its completion
                // clears isroll and ends the movement.
                DOTween.To(() => speed, x => speed = x, 3, stopTime).OnComplete(() =>
                {
                    isroll = false;
                    RollStop();
                });
            }
        }
        // addroll turns false at maxspeed or after EndRoll, so speed then stays fixed until the
        // stop tween changes it.
        if (addroll)
        {
            speed += speed_Add;
            if (speed >= maxspeed)
            {
                speed = maxspeed;
                addroll = false;
            }
        }
    }

    private void RollStop()
    {
        tempmodel.SetNum(result);
        // With three items, index 2 is the just-recycled item carrying the result and targets 0,
        // while the others target -62 and -124. The callback fires only when that result item
        // finishes moving.
        rollmodel_list[2].MoveTo(Vector3.up * (0 * (endposition.y)), () => { callBack?.Invoke(index); }, Ease.OutBack);
        rollmodel_list[1].MoveTo(Vector3.up * (1 * (-endposition.y)), null, Ease.OutBack);
        rollmodel_list[0].MoveTo(Vector3.up * (2 * (-endposition.y)), null, Ease.OutBack);
    }

    private void Update()
    {
        if (isroll)
        {
            Roll();
        }
    }



}
