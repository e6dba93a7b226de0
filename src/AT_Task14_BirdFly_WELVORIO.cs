/*
 * Moves a bird through waypoints one leg per click, showing the flying armature instead of the
 * static sprite during each tween. The callback given to Init runs when the tween to waypoint 3
 * completes.
 */
using System;
using DG.Tweening;
using DragonBones;
using UnityEngine;

/// <summary>
/// 鸽子飞行
/// </summary>
public class AT_Task14_BirdFly_WELVORIO : MonoBehaviour
{
	public UnityArmatureComponent dragon;
	public GameObject obj_niao;
	public ElementContent element;
	public UnityEngine.Transform[] pos;
	public float[] time;
	private System.Action sucAc;

	public void Init(System.Action action)
	{
		// Only the first Init registers the click handler and the callback.
		if (this.isInit)
		{
			return;
		}
		this.isInit = true;
		this.sucAc = action;
		this.element.AddL_ClickAction(new Action(this.Click));
		HCUtils.Show(this.element.gameObject);
	}

	public void SetStartPos()
	{
		base.transform.position = this.pos[0].position;
	}

	private void Click()
	{
		// Clicks during a flight, or once the last waypoint is reached, are ignored.
		if (this.isFly || this.nowIndex + 1 >= this.pos.Length)
		{
			return;
		}
		MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("clip_Gezi");
		this.isFly = true;
		// Leg n goes to pos[n] in time[n]; the first click uses index 1, so time[0] is never read.
		this.nowIndex++;
		this.Fly(this.pos[this.nowIndex].position, this.time[this.nowIndex], null);
	}

	private void SetState(bool isFly)
	{
		this.dragon.gameObject.SetActive(isFly);
		this.obj_niao.SetActive(!isFly);
	}

	private void Fly(Vector3 pos, float time, TweenCallback callback)
	{
		this.SetState(true);
		base.transform.DOMove(pos, time, false).OnComplete(delegate ()
		{
			callback?.Invoke();
			this.SetState(false);
			this.isFly = false;
			// Fires after the third leg; e.g. clicks 1 to 3 reach pos[3].
			if (this.nowIndex == 3)
			{
				this.sucAc?.Invoke();
			}
		});
	}


	private bool isInit;

	private int nowIndex;

	private bool isFly;
}
