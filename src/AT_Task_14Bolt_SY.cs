/*
 * Makes the game element appear at task init and opens game panel gameID when it is tapped. Finish
 * disables that element, shows the finish element and moves obj_Chaun to trans_TargetPos over 5
 * seconds.
 */
using DG.Tweening;

using UnityEngine;

public class AT_Task_14Bolt_SY : AT_TaskBase
{
    public GameObject obj_Chaun;

    public ElementContent elemtGame;
    public int gameID;

    public Transform trans_TargetPos;
    public override void Awake()
    {
        base.Awake();
        // Hidden until InitTask shows it.
        HCUtils.Hide(elemtGame.gameObject) ;
    }

    public override void InitTask()
    {
        base.InitTask();
        HCUtils.Show(elemtGame.gameObject);
        elemtGame.SetL_ClickAction(() =>
        {
            LevelSceneMananger.Instance.Click_OpenGamePanel(gameID);
        });
    }

    public void Finish()
    {
        elemtGame.SetBoxState(false);
        this.finishElement.Show();
        this.obj_Chaun.transform.DOMove(trans_TargetPos.transform.position, 5f);
    }
}
