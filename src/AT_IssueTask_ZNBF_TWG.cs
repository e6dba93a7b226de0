/*
 * Runs a three-stage pairing puzzle in which count names the stage and each stage accepts one pair
 * of element indices: 4 and 5, then 2 and 3, then 0 and 1. Clicking an element shows its yellow
 * highlight. Clicking a second one closes all boxes and slides both highlights to their local
 * origin, and the pair is judged only when that move finishes. A correct pair blackens the
 * matching startIma sprites and either advances to the next stage hint or, in the last stage,
 * fades everything out and completes the task. A wrong pair shows the stage's error image and
 * opens a failure window that fails the task.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

///字拼了然
public class AT_IssueTask_ZNBF_TWG : AT_IssueTask
{
    public SpriteRenderer[] startIma;
    public GameObject[] yellowIma;
    public SpriteRenderer[] errorIma;
    public SpriteRenderer[] correctIma;
    public SpriteRenderer guang;
    /// <summary>
    /// Stage number, 0 to 2. It indexes correctIma and errorIma, so both arrays need at least three
    /// entries.
    /// </summary>
    private int count;

    /// <summary>
    /// First pick of the current pair. It stays set until the judging callback runs, because those
    /// closures read lastItem.index from this field when the move ends, not when the click happens.
    /// </summary>
    private AT_TaskItem_ZNBF_TWG lastItem;

    protected override void InitATItem()
    {
        for (int i = 0; i < this.ATelements.Count; i++)
        {
            this.ATelements[i].gameObject.SetActive(true);
            AT_TaskItem_ZNBF_TWG tempItem = (AT_TaskItem_ZNBF_TWG)ATelements[i];
            this.ATelements[i].ElementContent.AddL_ClickAction(
                () => this.ClickPaiBian(tempItem));
        }

        // The current stage hint pulses between its alpha and 0.2 with no end, starting at stage
        // 0.
        correctIma[count].gameObject.SetActive(true);
        correctIma[count].DOFade(0.2f, 2).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
    }

    private void ClickPaiBian(AT_TaskItem_ZNBF_TWG thisItem)
    {
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();
        // The highlight is placed before the pick is recorded, so a cancelling second click on the
        // same item repositions it and then hides it.
        yellowIma[thisItem.index].SetActive(true);
        yellowIma[thisItem.index].transform.position = thisItem.transform.position;
        if (this.lastItem == null)
        {
            this.lastItem = thisItem;
            return;
        }
        else
        {
            if (this.lastItem == thisItem)
            {
                yellowIma[thisItem.index].SetActive(false);
                this.lastItem = null;
                return;
            }
            else
            {
                switch (count)
                {
                    //"星"
                    case 0:
                        // A pair sum of 9 with the second pick being 4 or 5 accepts only {4,5}.
                        // Example: first 5, second 4 passes; first 3, second 6 sums to 9 but fails
                        // the index test.
                        if (lastItem.index + thisItem.index == 9)
                        {
                            if ((thisItem.index == 4 ||
                           thisItem.index == 5))
                            {
                                ImaMove(yellowIma[thisItem.index],
                                    yellowIma[lastItem.index], () =>
                                    {
                                        ChangeIma(thisItem.index, lastItem.index);
                                        CorrectAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                    });
                            }
                            else
                            {
                                ImaMove(yellowIma[thisItem.index],
                                   yellowIma[lastItem.index], () =>
                                   {
                                       ErrorAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                   });
                            }
                        }
                        else
                        {
                            ImaMove(yellowIma[thisItem.index],
                                    yellowIma[lastItem.index], () =>
                                    {
                                        ErrorAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                    });
                        }

                        break;
                    //"词"
                    case 1:
                        // A sum of 5 with the second pick being 2 or 3 accepts only {2,3}.
                        if (lastItem.index + thisItem.index == 5)
                        {
                            if ((thisItem.index == 2 ||
                           thisItem.index == 3))
                            {
                                ImaMove(yellowIma[thisItem.index],
                                    yellowIma[lastItem.index], () =>
                                    {
                                        ChangeIma(thisItem.index, lastItem.index);
                                        CorrectAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                    });
                            }
                            else
                            {
                                ImaMove(yellowIma[thisItem.index],
                                   yellowIma[lastItem.index], () =>
                                   {
                                       ErrorAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                   });
                            }
                        }
                        else
                        {
                            ImaMove(yellowIma[thisItem.index],
                                    yellowIma[lastItem.index], () =>
                                    {
                                        ErrorAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                    });
                        }
                        break;
                        //“走”
                    case 2:
                        // A sum of 1 with the second pick being 0 or 1 accepts only {0,1}. This
                        // last stage completes the task instead of calling CorrectAction.
                        if (lastItem.index + thisItem.index == 1)
                        {
                            if ((thisItem.index == 0 ||
                           thisItem.index == 1))
                            {
                                ImaMove(yellowIma[thisItem.index],
                                    yellowIma[lastItem.index], () =>
                                    {
                                        ChangeIma(thisItem.index, lastItem.index);
                                        yellowIma[thisItem.index].gameObject.SetActive(false);
                                        yellowIma[lastItem.index].gameObject.SetActive(false);
                                        // After 0.5 s the final hint fades out. When the fade
                                        // ends, every element is shown, then elements 0 to
                                        // startIma.Length-1 are hidden while their sprites fade,
                                        // and the task completes. That loop indexes ATelements by
                                        // startIma position, so startIma.Length must not exceed
                                        // ATelements.Count.
                                        HCUtils.TimeTween(0.5f, () =>
                                        {
                                            correctIma[count].DOFade(0, 1).OnComplete(() =>
                                            {
                                                for (int i = 0; i < ATelements.Count; i++)
                                                {
                                                    this.ATelements[i].gameObject.SetActive(true);
                                                }
                                                for (int i = 0; i < startIma.Length; i++)
                                                {
                                                    startIma[i].DOFade(0, 1);
                                                    this.ATelements[i].gameObject.SetActive(false);
                                                }
                                                CompleteTask(Vector3.zero);
                                                correctIma[count].gameObject.SetActive(false);
                                            }
                                            );
                                        });
                                        // Cleared inside the callback, after the closures above
                                        // have read the first pick.
                                        this.lastItem = null;
                                    });
                            }
                            else
                            {
                                ImaMove(yellowIma[thisItem.index],
                                   yellowIma[lastItem.index], () =>
                                   {
                                       ErrorAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                   });
                            }
                        }
                        else
                        {
                            ImaMove(yellowIma[thisItem.index],
                                    yellowIma[lastItem.index], () =>
                                    {
                                        ErrorAction(yellowIma[thisItem.index], yellowIma[lastItem.index]);
                                    });
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Hides both highlights. After 0.5 s it fades out the current stage hint, increments count and
    /// fades in the next one, pulses it and reopens the unused items.
    /// </summary>
    private void CorrectAction(GameObject a, GameObject b)
    {
        a.SetActive(false);
        b.SetActive(false);
        HCUtils.TimeTween(0.5f, () =>
        {
            correctIma[count].DOFade(0, 1);
            // The post-increment hides the finished stage's hint before the next one is shown and
            // faded in. Finishing stage 1 leaves count at 2, where the final branch takes over.
            correctIma[count++].gameObject.SetActive(false);
            correctIma[count].gameObject.SetActive(true);
            correctIma[count].DOFade(1, 1).OnComplete(() =>
            {
                // Once the new hint is fully visible, it starts the same endless 0.2 alpha pulse.
                correctIma[count].DOFade(0.2f, 2).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
            });
            // Reopened only once count names the next stage; blackened items stay locked.
            ActiveIma();
        });
        this.lastItem = null;
    }

    /// <summary>
    /// Hides both highlights. The first TimeTween callback shows the current stage's error image.
    /// The second hides the stage hint, fades the error image, opens the failure window, and fades
    /// the startIma sprites while hiding their elements.
    /// </summary>
    private void ErrorAction(GameObject a, GameObject b)
    {
        a.SetActive(false);
        b.SetActive(false);
        HCUtils.TimeTween(0.5f, () =>
        {
            errorIma[count].gameObject.SetActive(true);
        }, () =>
        {
            correctIma[count].DOFade(0, 0);
            correctIma[count].gameObject.SetActive(false);
            errorIma[count].DOFade(0, 1).OnComplete(() => 
                errorIma[count].gameObject.SetActive(false));
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(
            () =>
            {
                // The task fails only from the window's callback.
                this.TaskManualFail();
            }, "", this.achievementID);

            for (int i = 0; i < startIma.Length; i++)
            {
                startIma[i].DOFade(0, 1);
                this.ATelements[i].gameObject.SetActive(false);
            }
        });
        // Reset right away, since every path that reaches here has already been judged.
        this.lastItem = null;
    }

    /// <summary>
    /// Closing every box first keeps further clicks out while the highlights slide. action is
    /// attached only to a's tween, so judging waits on that 0.5 s move.
    /// </summary>
    private void ImaMove(GameObject a, GameObject b, TweenCallback action)
    {
        CloseIma();
        a.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad).OnComplete(action);
        b.transform.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad);
    }

    private void ChangeIma(int aIndex, int bIndex)
    {
        // Marks both members of a correct pair by setting their startIma color to black.
        startIma[aIndex].color = Color.black;
        startIma[bIndex].color = Color.black;
    }

    private void ActiveIma()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Elements whose SprteR color is black keep their boxes closed; all others become
            // clickable again.
            if (ATelements[i].ElementContent.SprteR.color != Color.black)
            {
                ATelements[i].ElementContent.SetBoxState(true);
            }
        }
    }

    private void CloseIma()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            // Closes every box, including those of solved pairs, until ActiveIma runs.
            ATelements[i].ElementContent.SetBoxState(false);
            
        }
    }
}
