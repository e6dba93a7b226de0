/*
 * Drives the sign-in entry icon: a progress bar and label compare today's level entries with the
 * required count, and a red point marks that signing in is open. Init must run before anything
 * else, since it reads both counts once, subscribes to the ad-end event and wires the button;
 * OnDestroy removes the subscription. FlashFontData only redraws the bar and label from the stored
 * counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailySignInIcon : MonoBehaviour
{
    public Button btn;
    public GameObject redPoint;
    /// <summary>
    /// Default kept until Init replaces it with the configured threshold.
    /// </summary>
    int needPlayCount=5;
    int nowPlayCount;

    public Image img_Progress;

    public Text txt_SignIn;
    public void FlashFontData()
    {
        InitUI();
    }


    public void Init()
    {
        MonoSingleton<ADMgr>.Instance.actionEndADs += ShowRedPointAfterBecameVip;

        needPlayCount = MonoSingleton<HallRoomService>.Instance.showSignInPanelPlayCount;//达到红点的条件
        HCUtils.Hide(redPoint);//默认隐藏红点
        nowPlayCount = MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.TodayEnterLevelCount;//现在的游戏进入次

        if(nowPlayCount >= needPlayCount)
        {//只有到达了想要的次数，并且没有签过到才能显示红点
            if (MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily){
                HCUtils.Show(redPoint);
            }
        }
        InitUI();

        if (btn != null)
        {
            btn.onClick.AddListener(() =>
            {
                // Uses the count read in Init, so entries made afterwards do not unlock the button
                // until Init runs again.
                if (nowPlayCount >= needPlayCount)
                {
                    HCUtils.Hide(redPoint);

                    // Players with VIP open get a separate sign-in window.
                    if (!MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.IsOpenVip)
                    {
                        HallRoomBuilder.instance.GetDailySignInWindow().BtnCLick_OpenWindow();
                    }
                    else
                    {
                        HallRoomBuilder.instance.GetDailySignInWindow_Vip().BtnCLick_OpenWindow();
                    }
                }
                else
                {
                    MonoSingleton<TipsMgr>.Instance.GetTipsFc().OpenWindow(20031, false);
                }
            });
        }
    }


    private void InitUI()
    {
        if (nowPlayCount >= needPlayCount)
        {
            img_Progress.fillAmount = 1f;
            (string str, Font font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(30011);
            txt_SignIn.font = font;
            txt_SignIn.text = str;
        }
        else
        {
            // The float casts avoid integer division; with 3 of 5 entries the bar fills to 0.6 and
            // the label reads the first text, 2, then the second text.
            img_Progress.fillAmount = (float)nowPlayCount / (float)needPlayCount;
            (string[] strs, Font font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 30009, 30010});
            txt_SignIn.font = font; 
            txt_SignIn.text = $"{strs[0]}{needPlayCount - nowPlayCount}{strs[1]}";
        }
    }

    private void ShowRedPointAfterBecameVip()
    {
        // Called when an ad ends; shows the red point only for a VIP player whose ad count is
        // exactly 30 and whose IsCanSignIn_Daily is false.
        if (MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.BecameVIP)
        {
            //玩家可能退出游戏
            if(MonoSingleton<DataManager>.Instance.localSaveStruct.vipDataAsset.AlreadySeeAdsCount == 30)
            {
                if (!MonoSingleton<DataManager>.Instance.localSaveStruct.PlayerDataAsset.IsCanSignIn_Daily)
                {
                    HCUtils.Show(redPoint);
                }
            }
        }
    }

    private void OnDestroy()
    {
        MonoSingleton<ADMgr>.Instance.actionEndADs -= ShowRedPointAfterBecameVip;
    }
}
