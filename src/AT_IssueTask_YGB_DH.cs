/*
 * Links an issue task to the second tent panel. Triggering the task enables the panel's lazhu
 * button and a timeout disables it. Completing the task disables the panel's close button, and
 * TaskGot re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AT_IssueTask_YGB_DH : AT_IssueTask
{
    [Space(20)]
    public TC_Game2_ZhangPeng2_DH tC_Game1_ZhangPeng2_DH;
    public ElementContent eleContent_zhangpang2;
    void Start()
    {
        // The cast means the scene's manager must be a LevelSceneMananger_DH, so that panel 1 is
        // recorded as opened.
        eleContent_zhangpang2.AddL_ClickAction(()=> {
            (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_DH).Click_OpenGamePanel(1);
        });
    }
    public override void TriggerTask()
    {
        base.TriggerTask();
        tC_Game1_ZhangPeng2_DH.lazhuButton.interactable = true;
    }
    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        tC_Game1_ZhangPeng2_DH.lazhuButton.interactable = false;
    }
    public override void CompleteTask(Vector3 completePos)
    {
        base.CompleteTask(completePos);
        tC_Game1_ZhangPeng2_DH.obj_Close.GetComponent<Button>().interactable = false;
    }
    public override void TaskGot()
    {
        base.TaskGot();
        tC_Game1_ZhangPeng2_DH.obj_Close.GetComponent<Button>().interactable = true;
    }
}
