/*
 * Runs a three-arrow puzzle. Each arrow sits on one of six positions along its own path, tracked
 * in index. Clicking an arrow steps it and its neighbours back one position, wrapping from 0 to 5.
 * Arrows start at 0, 3 and 5, and when all three reach 0 the box slides down, opens and shows
 * finishElement. If entry 11 of the achievement info is complete, a level handler disables the
 * arrows and places them at position 0.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskBase_LFHP_FHGZ : AT_TaskBase
{
	[Space(20)]
	public Transform[] jian;
	public Transform[] jianPath_0;
	public Transform[] jianPath_1;
	public Transform[] jianPath_2;
	public Transform[] box;

	public SpriteRenderer spriteRendererMask;
	
	/// <summary>
	/// Fixed at three, matching the three click handlers and the three path arrays.
	/// </summary>
	private ElementContent[] jian_ele = new ElementContent[3];
	private int[] index = new int[3];

    private void Start()
    {
	    for (int i = 0; i < jian.Length; i++)
	    {
		    jian_ele[i] = jian[i].GetComponent<ElementContent>();
	    }

	    InitGame();
	    jian_ele[0].AddL_ClickAction(ClickJianZero);
	    jian_ele[1].AddL_ClickAction(ClickJianOne);
	    jian_ele[2].AddL_ClickAction(ClickJianTwo);

	    MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(() =>
	    {
		    if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[11])
		    {
			    for (int i = 0; i < jian_ele.Length; i++)
			    {
				    jian_ele[i].SetBoxState(false);
			    }

			    jian[0].localPosition = jianPath_0[0].localPosition;
			    jian[1].localPosition = jianPath_1[0].localPosition;
			    jian[2].localPosition = jianPath_2[0].localPosition;
		    }
	    });
    }

    /// <summary>
    /// Each path needs six transforms, for indices 0 to 5.
    /// </summary>
    private void InitGame()
    {
	    int leftNum = 0;
	    int midNum = 3;
	    int rightNum = 5;

	    index[0] = leftNum;
	    index[1] = midNum;
	    index[2] = rightNum;

	    jian[0].localPosition = jianPath_0[leftNum].localPosition;
	    jian[1].localPosition = jianPath_1[midNum].localPosition;
	    jian[2].localPosition = jianPath_2[rightNum].localPosition;
	    
	    box[1].Hide();
    }

    /// <summary>
    /// Arrow 0 moves itself and arrow 1.
    /// </summary>
    private void ClickJianZero()
    {
	    if (index[0] > 0)
	    {
		    index[0]--;
	    }
	    else
	    {
		    index[0] = 5;
	    }
	    
	    if (index[1] > 0)
	    {
		    index[1]--;
	    }
	    else
	    {
		    index[1] = 5;
	    }
	    
	    jian[0].transform.localPosition = jianPath_0[index[0]].localPosition;
	    jian[1].transform.localPosition = jianPath_1[index[1]].localPosition;

	    JudgeResult();
    }

    /// <summary>
    /// The middle arrow moves all three arrows.
    /// </summary>
    private void ClickJianOne()
    {
	    if (index[0] > 0)
	    {
		    index[0]--;
	    }
	    else
	    {
		    index[0] = 5;
	    }    
	    
	    if (index[1] > 0)
	    {
		    index[1]--;
	    }
	    else
	    {
		    index[1] = 5;
	    }
	    
	    if (index[2] > 0)
	    {
		    index[2]--;
	    }
	    else
	    {
		    index[2] = 5;
	    }
	    
	    jian[0].transform.localPosition = jianPath_0[index[0]].localPosition;
	    jian[1].transform.localPosition = jianPath_1[index[1]].localPosition;
	    jian[2].transform.localPosition = jianPath_2[index[2]].localPosition;
	    
	    JudgeResult();
    }

    /// <summary>
    /// Arrow 2 moves itself and arrow 1.
    /// </summary>
    private void ClickJianTwo()
    {
	    if (index[1] > 0)
	    {
		    index[1]--;
	    }
	    else
	    {
		    index[1] = 5;
	    }
	    
	    if (index[2] > 0)
	    {
		    index[2]--;
	    }
	    else
	    {
		    index[2] = 5;
	    }
	    
	    jian[1].transform.localPosition = jianPath_1[index[1]].localPosition;
	    jian[2].transform.localPosition = jianPath_2[index[2]].localPosition;

	    JudgeResult();
    }

    private void JudgeResult()
    {
	    // Indices never go below 0, so a zero sum means all three are at 0. From the start (0, 3,
	    // 5), four clicks on arrow 0, two on arrow 1 and three on arrow 2 subtract 6, 9 and 5,
	    // leaving every arrow at 0 modulo 6, in any order.
	    if (index[0] + index[1] + index[2] == 0)
	    {
		    OpenBoxAndShowFinEle();
		    for (int i = 0; i < jian_ele.Length; i++)
		    {
			    jian_ele[i].SetBoxState(false);
		    }
	    }
    }

    private void OpenBoxAndShowFinEle()
    {
	    // Slides box[0] down to local Y -3.4 over 1s, then swaps in the open box[1] and raises the
	    // mask's sorting order to 20.
	    box[0].DOLocalMoveY(-3.4f, 1f).SetEase(Ease.Linear).OnComplete(() =>
	    {
		    box[1].Show();
		    finishElement.Show();
		    box[0].Hide();
		    spriteRendererMask.sortingOrder = 20;
	    });
    }
}
