/*
 * Runs a staged growth task: the stage, stored by the scene manager, picks the visible huaState
 * object, and stage 4 is shown before the task starts. Each click of the element hides it,
 * advances one stage and stores the new stage.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 前厂楼零主
/// </summary>
public class AT_Task11_QCLLZ_WELVORIO : AT_TaskBase
{
	public GameObject[] huaState;
	public ElementContent element;
	private LevelSceneMananger_WELVORIO control;
	private int dataInt = -1;
	
	public override void Awake()
    { 
		base.Awake();
		for (int i = 0; i < huaState.Length; i++)
        {
			HCUtils.Hide(huaState[i]);
        }
		
		HCUtils.Show(huaState[4]);

		finishElement.ElementContent.AddL_ClickAction(GetQXLLZ);
	}
	
	private void GetQXLLZ()
	{
		dataInt = 10;
		control.SetData(dataInt);
	}
	
	public override void InitTask()
    {
		base.InitTask();

		control = MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_WELVORIO;
		HCUtils.Hide(huaState[4]);;
		dataInt = control.GetData();
		
		HCUtils.Show(huaState[dataInt]);

		element.SetL_ClickAction(() =>
		{
			HCUtils.Hide(element.gameObject);
			
			if (dataInt < 3)
			{
				HCUtils.Hide(huaState[dataInt]);
				dataInt++;
				HCUtils.Show(huaState[dataInt]);
				control.SetData(dataInt);
			}
			else
            {
				// From stage 3 the step to 4 stores 0 instead and shows the finish element after
				// 0.5 s; e.g. stored 2 shows 3, and the next click shows 4.
				HCUtils.Hide(huaState[dataInt]);
				dataInt++;
				HCUtils.Show(huaState[dataInt]);
                control.SetData(0);

                HCUtils.TimeTween(0.5f, null, () =>
                {
                    finishElement.Show();
                });
            }
        });
    }

}
