using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A mini-game pop-up of a level. It scales in over its mask when opened and out when closed; the
/// action given at opening runs when it has closed.
/// </summary>
public class BaseGamePanel : MonoBehaviour
{
    [InspectorAddTileAndStyleAttribute("弹窗主体", "")]
    public GameObject main;
    [InspectorAddTileAndStyleAttribute("遮罩", "")]
    public GameObject zhezhao;
    [InspectorAddTileAndStyleAttribute("关闭按钮", "")]
    public GameObject obj_Close;
    [InspectorAddTileAndStyleAttribute("玩法ID", "")]
    public int gameID;

    /// <summary>
    /// Runs once the panel has closed.
    /// </summary>
    protected Action closeAc;
    /// <summary>
    /// Set by a panel's InitPanel the first time, so its one-time setup runs once.
    /// </summary>
    protected bool isInit;

    /// <summary>
    /// Scales in over 0.35 s; the close button shows when it is in.
    /// </summary>
    public virtual void OpenGameWindow(Action action)
    {
        if (obj_Close != null) HCUtils.Hide(obj_Close);
        HCUtils.Show(main);
        HCUtils.Show(zhezhao);
        main.transform.DOKill();
        main.transform.localScale = Vector3.zero;
        main.transform.DOScale(1, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            if (obj_Close != null) HCUtils.Show(obj_Close);
        });
        closeAc = action;
        InitPanel();
    }

    /// <summary>
    /// Tells the level at once (a panel opened during the close shows the top chat layer again),
    /// then scales out over 0.35 s, hides and runs the open action's callback.
    /// </summary>
    public virtual void CloseWindow()
    {
        if (obj_Close != null) HCUtils.Hide(obj_Close);
        MonoSingleton<LevelSceneMananger>.Instance.CloseGamePanel();
        main.transform.DOKill();
        main.transform.DOScale(0, 0.35f).SetEase(Ease.InBack).OnComplete(() =>
        {
            HCUtils.Hide(zhezhao);
            HCUtils.Hide(main);
            Action ac = closeAc;
            closeAc = null;
            ac?.Invoke();
        });
    }

    /// <summary>
    /// The panel's own setup at each opening.
    /// </summary>
    public virtual void InitPanel()
    {
    }
}
