/*
 * Runs a five-round timed minigame. StartGame plays the countdown and the round-title tweens and
 * then sets isStartGame; from then on, Update starts a new round every six seconds by moving NMW
 * to the next pos entry. During a round the Z_ handlers resize bang and move Sun between three
 * slots, and CheckResult scores the round when they match its rule. A round that ends unscored
 * calls GameFail, whose retry window leads to GameAgain or CloseGame, while scoring round five
 * calls GameSuc.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using Spine.Unity;
using TableTool;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.UI;

public class TC_Game5_NMB_NX : BaseGamePanel
{
	private void Start()
	{
		// Keeps NMW's initial chat text so that InitNMWChat and CloseGame can restore it later.
		this.nmwStartChat = this.NMW.chatStr;
	}

	public void StartGame()
	{
		// Replaces the built-in hurt and taunt lines with configured text before play starts.
		this.nmwHurtChat = MonoSingleton<CFGMananger>.Instance.GetDynamicTextFT(1629, 1631).Item1;
		this.nmwSucChat = MonoSingleton<CFGMananger>.Instance.GetDynamicText(1632).Item1;
		HCUtils.Hide(this.obj_Close);
		this.NMW.ElementContent.SetBoxState(false);
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0.2f, delegate()
		{
			// The round title slides to x=0 in 0.3 s, waits 1 s, then slides up to y=350 in 0.2 s,
			// and input opens 0.3 s after that.
			this.huiheText.DOLocalMoveX(0f, 0.3f, false).SetEase(Ease.OutBack).OnComplete(delegate()
			{
				this.huiheText.DOLocalMoveY(350f, 0.2f, false).SetEase(Ease.Linear).SetDelay(1f).OnComplete(delegate()
				{
					HCUtils.TimeTween(0.3f, null, delegate()
					{
						this.isStartGame = true;
						for (int i = 0; i < this.fourButtonImage.Length; i++)
						{
							HCUtils.Show(this.fourButtonImage[i].gameObject);
						}
					});
				});
			});
		});
	}

	public void InitNMWChat()
	{
		this.NMW.Init_Chat(0, true, this.nmwStartChat);
		this.NMW.ElementContent.SetBoxState(true);
	}

	public void Z_ToBig()
	{
		if (!this.isBig)
		{
			this.bang.transform.localPosition = new Vector3(4.62f, 1.79f, 0f);
			this.bang.transform.localScale = Vector3.one * 1.8f;
			this.isBig = true;
		}
	}

	public void Z_ToSamll()
	{
		if (this.isBig)
		{
			this.bang.transform.localPosition = new Vector3(2.78f, 0.91f, 0f);
			this.bang.transform.localScale = Vector3.one;
			this.isBig = false;
		}
	}

	/// <summary>
	/// currentPosIndex stays within 0..2 and starts at 1, so pos_Sun needs at least three entries.
	/// </summary>
	public void Z_ToLeft()
	{
		if (this.currentPosIndex > 0)
		{
			this.currentPosIndex--;
			this.Sun.position = this.pos_Sun[this.currentPosIndex].position;
		}
	}

	public void Z_ToRight()
	{
		if (this.currentPosIndex < 2)
		{
			this.currentPosIndex++;
			this.Sun.position = this.pos_Sun[this.currentPosIndex].position;
		}
	}

	private void Update()
	{
		if (this.index >= 6 || !this.isStartGame)
		{
			return;
		}
		// This is a round boundary. Because timer starts at 0, the first round begins on the first
		// frame after isStartGame is set, and each boundary resets timer to 6 s.
		if (this.timer <= 0f)
		{
			this.timer = 6f;
			this.NMW.transform.position = this.pos[this.index].position;
			// If onlyOne[index - 1] is still true, the round that just ended was never scored, so
			// the game fails.
			if (this.index >= 1 && this.onlyOne[this.index - 1])
			{
				this.GameFail();
			}
			// Shows the titles for rounds two to five by hiding nums[index - 1] and showing
			// nums[index]. Round one's title is played by StartGame or GameAgain, and index 5,
			// which ends round five, shows no title.
			if (this.index > 0 && this.index < 5)
			{
				this.huiheText.transform.localPosition = new Vector3(520f, 0f, 0f);
				HCUtils.Hide(this.nums[this.index - 1]);
				HCUtils.Show(this.nums[this.index]);
				this.huiheText.DOLocalMoveX(0f, 0.3f, false).SetEase(Ease.OutBack).OnComplete(delegate()
				{
					this.huiheText.DOLocalMoveY(350f, 0.2f, false).SetEase(Ease.Linear).SetDelay(1f);
				});
			}
			// After the increment, index is the number of the round now running (1–5), and once it
			// reaches 6 Update stops.
			this.index++;
			return;
		}
		this.timer -= Time.deltaTime;
		this.CheckResult();
	}

	/// <summary>
	/// Each round has its own rule: round 1 needs a big bang with Sun at slot 0, round 2 big at
	/// slot 2, round 3 small at slot 1, round 4 small at slot 0, and round 5 small at slot 2.
	/// Clearing onlyOne lets each round score only once, and round five also makes ZiXia speak and
	/// ends the game in success.
	/// </summary>
	private void CheckResult()
	{
		if (this.index == 1 && this.isBig && this.currentPosIndex == 0 && this.onlyOne[this.index - 1])
		{
			this.onlyOne[this.index - 1] = false;
			// Random.Range with int bounds excludes the maximum, so the result is always a valid
			// index into nmwHurtChat.
			this.NMW.Init_Chat(1, true, this.nmwHurtChat[UnityEngine.Random.Range(0, this.nmwHurtChat.Length)]);
			this.NMW.ClickChat();
		}
		if (this.index == 2 && this.isBig && this.currentPosIndex == 2 && this.onlyOne[this.index - 1])
		{
			this.onlyOne[this.index - 1] = false;
			this.NMW.Init_Chat(1, true, this.nmwHurtChat[UnityEngine.Random.Range(0, this.nmwHurtChat.Length)]);
			this.NMW.ClickChat();
		}
		if (this.index == 3 && !this.isBig && this.currentPosIndex == 1 && this.onlyOne[this.index - 1])
		{
			this.onlyOne[this.index - 1] = false;
			this.NMW.Init_Chat(1, true, this.nmwHurtChat[UnityEngine.Random.Range(0, this.nmwHurtChat.Length)]);
			this.NMW.ClickChat();
		}
		if (this.index == 4 && !this.isBig && this.currentPosIndex == 0 && this.onlyOne[this.index - 1])
		{
			this.onlyOne[this.index - 1] = false;
			this.NMW.Init_Chat(1, true, this.nmwHurtChat[UnityEngine.Random.Range(0, this.nmwHurtChat.Length)]);
			this.NMW.ClickChat();
		}
		if (this.index == 5 && !this.isBig && this.currentPosIndex == 2 && this.onlyOne[this.index - 1])
		{
			this.onlyOne[this.index - 1] = false;
			this.NMW.Init_Chat(1, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1633).Item1);
			this.NMW.ClickChat();
			this.ZiXia.Init_Chat(0, true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1634).Item1);
			this.ZiXia.ClickChat();
			MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("zixia");
			this.GameSuc();
		}
	}

	private void GameSuc()
	{
		this.isStartGame = false;
		HCUtils.TimeTween(0.3f, null, delegate()
		{
			this.aT_IssueTask_YGZ_NX.CompleteTask(Vector3.zero);
		});
		this.zhalan.DOLocalMoveY(172f, 0.3f, false).SetEase(Ease.Linear);
		for (int i = 0; i < this.fourButtonImage.Length; i++)
		{
			HCUtils.Hide(this.fourButtonImage[i].gameObject);
		}
	}

	private void GameFail()
	{
		this.isStartGame = false;
		// The fail window's callback opens the retry window, which offers GameAgain and CloseGame
		// as its two outcomes.
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(delegate()
		{
			MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(new Action(this.GameAgain), new Action(this.CloseGame), 1635, this.aT_IssueTask_YGZ_NX.achievementID);
		}, 1636, this.aT_IssueTask_YGZ_NX.achievementID);
		this.NMW.Init_Chat(1, true, this.nmwSucChat);
		this.NMW.ClickChat();
		for (int i = 0; i < this.fourButtonImage.Length; i++)
		{
			HCUtils.Hide(this.fourButtonImage[i].gameObject);
		}
	}

	private void CloseGame()
	{
		this.aT_IssueTask_YGZ_NX.TaskManualFail();
		this.NMW.Init_Chat(0, true, this.nmwStartChat);
		HCUtils.Show(this.obj_Close);
		this.NMW.ElementContent.SetBoxState(true);
	}

	private void GameAgain()
	{
		// Resets the visuals before the countdown: NMW goes back to pos[5], the title moves off to
		// x=520, and only nums[0] is shown.
		this.NMW.transform.position = this.pos[5].position;
		this.huiheText.transform.localPosition = new Vector3(520f, 0f, 0f);
		for (int i = 0; i < this.nums.Length; i++)
		{
			if (this.nums[i].gameObject.activeSelf)
			{
				HCUtils.Hide(this.nums[i]);
			}
		}
		HCUtils.Show(this.nums[0]);
		MonoSingleton<LevelCommonEffectMgr>.Instance.GetCountTimeStartTC_YJTc().OpenWindow(0f, delegate()
		{
			this.huiheText.DOLocalMoveX(0f, 0.3f, false).SetEase(Ease.OutBack).OnComplete(delegate()
			{
				this.huiheText.DOLocalMoveY(350f, 0.2f, false).SetEase(Ease.Linear).SetDelay(1f).OnComplete(delegate()
				{
					HCUtils.TimeTween(0.3f, null, delegate()
					{
						this.isStartGame = true;
						for (int k = 0; k < this.fourButtonImage.Length; k++)
						{
							HCUtils.Show(this.fourButtonImage[k].gameObject);
						}
					});
				});
			});
			// Round state is reset inside the countdown callback, before the tween chain sets
			// isStartGame, so Update resumes with a fresh first round.
			this.timer = 0f;
			this.index = 0;
			for (int j = 0; j < this.onlyOne.Length; j++)
			{
				this.onlyOne[j] = true;
			}
		});
	}

	[Space(20f)]
	public AT_IssueTask_YGZ_NX aT_IssueTask_YGZ_NX;

	public Transform[] pos;

	public ChatElement NMW;

	private string nmwStartChat;

	public ChatElement ZiXia;

	public Transform Sun;

	public Transform[] pos_Sun;

	public Transform bang;

	public Image[] fourButtonImage;

	[Header("回合字")]
	public Transform huiheText;

	public Transform[] nums;

	public Transform zhalan;

	private string[] nmwHurtChat = new string[]
	{
		"啊，可恶，被你打到了！",
		"哼，运气不错！",
		"呃，好痛好痛！"
	};

	private string nmwSucChat = "呵，就这？";

	/// <summary>
	/// Holds one flag per round, true until that round is scored; GameAgain resets all of them to
	/// true.
	/// </summary>
	private bool[] onlyOne = new bool[]
	{
		true,
		true,
		true,
		true,
		true
	};

	private float timer;

	private int index;

	private int currentPosIndex = 1;

	private bool isStartGame;

	private bool isBig;
}
