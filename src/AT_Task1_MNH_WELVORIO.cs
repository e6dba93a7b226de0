/*
 * Task that runs the base InitTask unchanged.
 */
using UnityEngine;


public class AT_Task1_MNH_WELVORIO : AT_TaskBase
{
	public override void InitTask()
	{
		base.InitTask();
	}
}
