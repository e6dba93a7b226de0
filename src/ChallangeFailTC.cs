/*
 * Shows a failure panel with a reason text, fades its inner group in, and then flashes each
 * obj_Feng object in turn for a short time that depends on its index. A two-second timer unlocks
 * closing and reveals obj_ClickClose. CloseWindw then fades the group out, hides the panel and
 * runs the callback that OpenWindow stored. Both OpenWindow overloads reset the same shared state
 * (index, isCanClose, group alpha) before starting.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChallangeFailTC : MonoBehaviour
{
    public GameObject[] obj_Feng;
    public Text txt_reason;
    public GameObject obj_ClickClose;

    private GameObject mainObj;
    private CanvasGroup group;
    private TweenCallback callback;
    private int index;
    /// <summary>
    /// Set true only by the two-second timer in OpenWindow and cleared on close, so CloseWindw
    /// ignores clicks until then and fades out only once.
    /// </summary>
    private bool isCanClose;
    private void Awake()
    {
        mainObj = transform.Find("mainObj").gameObject;
        group = mainObj.transform.Find("show/shibai").GetComponent<CanvasGroup>();
        group.alpha = 0;
        for (int i = 0; i < obj_Feng.Length; i++)
        {
            HCUtils.Hide(obj_Feng[i]);
        }
        HCUtils.Hide(obj_ClickClose);
    }
    //打开失败フロー
    public void OpenWindow(TweenCallback _callback,string failTipChatText ="",int souID = -1)
    {
        // A souID other than -1 switches that id's time state on in CollectBox; -1 skips the call.
        if(souID!= -1)
        {
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID, true);
        }
        isCanClose = false;
        HCUtils.Show(mainObj);
        txt_reason.text =failTipChatText;
        callback = _callback;
        index = 0;
        group.alpha = 0;
        group.DOFade(1,0.3f).OnComplete(()=> {
            PlayFeng();
        });
        HCUtils.TimeTween(2, null, () =>
        {
            isCanClose = true;
            HCUtils.Show(obj_ClickClose);
        });
    }

    /// <summary>
    /// Same flow as the string overload, except that both the reason text and its font come from
    /// CFGMananger's dynamic text for the given id.
    /// </summary>
    public void OpenWindow(TweenCallback _callback,  int failTipChatText, int souID = -1)
    {
        if (souID != -1)
        {
            MonoSingleton<LevelSceneMananger>.Instance.CollectBox.BaseIDSetTimeState(souID, true);
        }
        isCanClose = false;
        HCUtils.Show(mainObj);
        (txt_reason.text, txt_reason.font) = MonoSingleton<CFGMananger>.Instance.GetDynamicText(failTipChatText);
        callback = _callback;
        index = 0;
        group.alpha = 0;
        group.DOFade(1, 0.3f).OnComplete(() => {
            PlayFeng();
        });
        HCUtils.TimeTween(2, null, () =>
        {
            isCanClose = true;
            HCUtils.Show(obj_ClickClose);
        });
    }



    //敗北フートー再生
    private void PlayFeng()
    {
        // Ends the chain once index passes the last object; an empty obj_Feng ends it at once.
        if (index > obj_Feng.Length - 1)
        {
            return;
        }
        // The show callback and the hide callback both read the field index, which changes only
        // after the hide, so each step shows and hides the same object before recursing. With
        // three objects the steps last 0.05, 0.05 and 0.1 seconds.
        HCUtils.TimeTween(BaseIndexRetrunTime(), () =>
        {
            HCUtils.Show(obj_Feng[index]);
        }, () =>
        {
            HCUtils.Hide(obj_Feng[index]);
            index++;
            PlayFeng();
        });
    }

    //再生秒数
    private float BaseIndexRetrunTime()
    {
        // Index 5 and beyond all fall through to the 0.01-second default at the end.
        if (index == 0)
            return 0.05f;
        if (index == 1)
            return 0.05f;
        if (index == 2)
            return 0.1f;
        if (index == 3)
            return 0.06f;
        if (index == 4)
            return 0.08f;
        return 0.01f;
    }

    //敗北ウィンドウ終了
    public void CloseWindw()
    {
        if (isCanClose)
        {
            // Cleared before the fade so that a second click during the 0.1-second fade neither
            // starts another fade nor invokes the callback twice.
            isCanClose = false;
            group.DOFade(0, 0.1f).OnComplete(() =>
            {
                HCUtils.Hide(mainObj);
                callback?.Invoke();
            });
        }
    }
}
