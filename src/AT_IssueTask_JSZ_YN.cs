using UnityEngine;

/// <summary>
/// Code-lock task: once taken, the lock opens panel 2 (five letter wheels); solving or skipping it
/// stops the lock and opens it.
/// </summary>
public class AT_IssueTask_JSZ_YN : AT_IssueTask
{
    [Space(20)]
    public ElementContent trigger;
    public TC_Game2_JSZ_YN tC_Game2_JSZ_YN;
    public GameObject obj_CloseB;
    public GameObject obj_OpenB;

    [HideInInspector]
    public bool isTriggerTask;

    private void Start()
    {
        tC_Game2_JSZ_YN.InputNum();
    }

    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Show(obj_CloseB);
        HCUtils.Hide(obj_OpenB);
    }

    public override void TriggerTask()
    {
        base.TriggerTask();
        isTriggerTask = true;
        trigger.SetL_ClickAction(() => { MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(2); });
    }

    //锁不再打开小游戏
    public void TriggerStop()
    {
        trigger.RmL_AllAction();
    }

    //打开锁
    public void OpenB()
    {
        HCUtils.Hide(obj_CloseB);
        HCUtils.Show(obj_OpenB);
    }

}
