/*
 * Drives one daily-award cell. InitState fills the icon, texts and day label, then picks a look
 * from the AwardState. BtnClick claims the award only while the state is UnGet: it passes index to
 * the stored callback and switches to the Got look. SetCanGetState can later move a cell into the
 * UnGet look.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DayAwardItem : MonoBehaviour
{
    public Text[] txt_Days;
    /// <summary>
    /// Stays -1 until InitState sets it; this is the value the callback receives.
    /// </summary>
    public int index = -1;

    public Image img_Icon;
    public CanvasGroup groupCanvans;
    public Text txt_Type;
    public Text txt_Count;
    public GameObject obj_guang;
    public GameObject obj_Gou;
    public GameObject[] obj_Title;
    public GameObject obj_RedPoint;

    public Button btn_Click;
    AwardState awardState;
    Action<int> getCallBack;

    public void SetFont(Font font)
    {
        for (int i = 0; i < txt_Days.Length; i++)
        {
            txt_Days[i].font = font;
        }
        txt_Type.font = txt_Count.font = font;
    }

    public void InitState(AwardState state, int _index, string _days, Sprite sprite_Icon, string iconType, string iconCount, Action<int> _getCallBack = null)
    {
        btn_Click.onClick.AddListener(BtnClick);
        index = _index;
        awardState = state;
        img_Icon.sprite = sprite_Icon;
        txt_Type.text = iconType;
        txt_Count.text = iconCount;
        getCallBack = _getCallBack;

        // All three markers are hidden first, so each state branch below only has to show its own.
        HCUtils.Hide(obj_RedPoint);
        HCUtils.Hide(obj_guang);
        HCUtils.Hide(obj_Gou);
        for (int i = 0; i < txt_Days.Length; i++)
        {
            txt_Days[i].text = _days;
        }


        // A None state logs an error and leaves the alpha as it was.
        if (awardState == AwardState.None)
        {
            Debug.LogError("未初始化请检查！");
        }
        else if (awardState == AwardState.UnFinish)
        {
            groupCanvans.alpha = 1;
        }
        else if (awardState == AwardState.Got)
        {
            // Got dims the cell to 0.2 alpha, the same value BtnClick uses after a claim.
            groupCanvans.alpha = 0.2f;
            HCUtils.Show(obj_Gou);
        }
        else if (awardState == AwardState.UnGet)
        {
            groupCanvans.alpha = 1;
            HCUtils.Show(obj_guang);
            HCUtils.Show(obj_RedPoint);
        }
    }

    public void BtnClick()
    {
        if (awardState == AwardState.UnGet)
        {
            // The state then becomes Got, so later clicks only log. The callback therefore fires
            // once for each UnGet period.
            getCallBack?.Invoke(index);
            awardState = AwardState.Got;
            groupCanvans.alpha = 0.2f;
            HCUtils.Show(obj_Gou);
            HCUtils.Hide(obj_guang);
            HCUtils.Hide(obj_RedPoint);
        }
        else if (awardState == AwardState.UnFinish)
        {
            Debug.Log("完成了再来吧!");
        }
        else if (awardState == AwardState.Got)
        {
            Debug.Log("不要贪心哦!");
        }
    }

    public void SetCanGetState()
    {
        awardState = AwardState.UnGet;
        groupCanvans.alpha = 1;
        HCUtils.Show(obj_guang);
        HCUtils.Show(obj_RedPoint);
        // obj_Gou is hidden in case the cell was in the Got look before.
        HCUtils.Hide(obj_Gou);
    }
}
