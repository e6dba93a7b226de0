/*
 * Two components make up a panel and its incense stick. The panel ignores CloseWindow while
 * SetCanClsoeState has turned closing off. The stick starts with its line filled to setAmonut and
 * its flame hidden at height value, with the button disabled. Once SetBtnState enables the button,
 * a click shows the flame, disables the button again and tweens the flame to y -98 and the fill to
 * 1 over setEndValue seconds, invoking the stored callback when the fill finishes.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game_1HHLFZ_SY : BaseGamePanel
{ 
    /// <summary>
    /// Closing is allowed until SetCanClsoeState(false) is called.
    /// </summary>
    bool isCanClose = true;
    public override void InitPanel()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
    }
    public void SetCanClsoeState(bool f)
    {
        isCanClose = f;
    }
    public override void CloseWindow()
    {
        // While blocked, close requests are dropped silently rather than queued.
        if (!isCanClose)
        {
            return;
        }
        base.CloseWindow();
    }
}
public class TC_Game_1HHLFZ_Xiang_SY : MonoBehaviour
{
    /// <summary>
    ///  初始化值
    /// </summary>
    public float setAmonut;
    /// <summary>
    /// 动画结束值
    /// </summary>
    public float setEndValue;
    /// <summary>
    /// 火焰的位置
    /// </summary>
    public float value;
    private Image img_xian;
    private Button btn_ClickXiang;
    private Image img_Huo;
    Action callBack;
    private void Awake()
    {
        btn_ClickXiang = transform.Find("btn_Click").GetComponent<Button>();
        img_xian = transform.Find("xian").GetComponent<Image>();
        img_Huo = transform.Find("xian/huo").GetComponent<Image>();
        img_Huo.rectTransform.SetLocalPositionY(value);
        img_Huo.gameObject.Hide();
        img_xian.fillAmount = setAmonut;
        // The stick cannot be lit until SetBtnState is called.
        btn_ClickXiang.interactable = false;
        btn_ClickXiang.onClick.AddListener(() =>
        {
            img_Huo.gameObject.Show();
            btn_ClickXiang.interactable = false;
            // Both tweens are linear and last setEndValue seconds; the flame hides on arrival and
            // the callback fires when the fill reaches 1.
            img_Huo.rectTransform.DOLocalMoveY(-98, setEndValue).SetEase(Ease.Linear).OnComplete(() =>
              {
                  img_Huo.gameObject.Hide();
              });
            img_xian.DOFillAmount(1, setEndValue).SetEase(Ease.Linear).OnComplete(() =>
              {
                  callBack?.Invoke();
              });
        });
    }
    /// <summary>
    /// 设置线的数值
    /// </summary>
    /// <param name="_setAmonut"></param>
    public void SetXiangValue(float _setAmonut)
    {
        setAmonut = _setAmonut;
        // Changes only the fill; the flame height stays where Awake placed it.
        img_xian.fillAmount = setAmonut;
    }
    public void AddCallBack(Action _callBack)
    {
        // Replaces any earlier callback; only one is kept.
        callBack = _callBack;
    }
    /// <summary>
    /// 设置按钮开关状态
    /// </summary>
    /// <param name="f"></param>
    public void SetBtnState(bool f=true)
    {
        btn_ClickXiang.interactable = f;
    }
}
