/*
 * Runs a five-image ordering puzzle. Start stores each image's world position as a slot, and
 * RandomStart shuffles which slot each image starts in. Z_ClickPerson then swaps pairs of images
 * with short tweens. checkArray[i] is the slot that image i sits in, so the puzzle is solved when
 * checkArray reads 0 to 4 in order. Solving opens the success window, whose callback shows the
 * task's finishElement.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TC_Game4_5_SCBGL_HZ : BaseGamePanel
{
    [Space(20)] public AT_TaskBase_SCBGL_HZ aT_TaskBase_SCBGL_HZ;


    public Image[] fivePersonImgs;

    private Vector3[] startPos = new Vector3[5];

    /// <summary>
    /// Slot of each image; it must hold a permutation of 0 to 4. As a serialized public field, its
    /// value can come from the Inspector instead of this initializer.
    /// </summary>
    public int[] checkArray =new int[] { 0, 1, 2, 3, 4 };
    int lastClickIndex = -1;
    private void Start()
    {
        for (int i = 0; i < startPos.Length; i++)
        {
            startPos[i] = fivePersonImgs[i].transform.position;
        }

        RandomStart();
    }

    void RandomStart()
    {
        for (int i = 0; i < checkArray.Length; i++)
        {
            // Random.Range(int, int) excludes the upper bound, so each slot is swapped with an
            // index from 0 to 4.
            int random = UnityEngine.Random.Range(0, checkArray.Length);
            var temp = checkArray[random];
            checkArray[random] = checkArray[i];
            checkArray[i] = temp;
        }
        //特判
        if (checkArray[0] == 0 && checkArray[1] == 1 && checkArray[2] == 2 && checkArray[3] == 3 && checkArray[4] == 4)
        {
            // An unshuffled result is replaced by the reverse order [4,3,2,1,0], so play never
            // starts already solved.
            for (int i = 0; i < checkArray.Length; i++)
            {
                checkArray[i] = 4 - i;
            }
        }

        for (int i = 0; i < checkArray.Length; i++)
        {
            fivePersonImgs[i].transform.position = startPos[checkArray[i]];
        }

    }

    public void Z_ClickPerson(int index)
    {

        // The first click marks an image at 0.8 scale. Clicking the same image again restores 0.6
        // and clears the selection. Clicking a different image swaps the two.
        if (lastClickIndex == -1)
        {
            lastClickIndex = index;
            fivePersonImgs[index].transform.localScale = Vector3.one * .8f;
        }
        else if (lastClickIndex == index)
        {
            fivePersonImgs[index].transform.localScale = Vector3.one * .6f;
            lastClickIndex = -1;
        }
        else
        {
            fivePersonImgs[lastClickIndex].transform.localScale= Vector3.one * .6f;
            Vector3 tempPos = new Vector3();
            tempPos = fivePersonImgs[index].transform.position;
            for (int i = 0; i < fivePersonImgs.Length; i++)
            {
                // All images stop taking raycasts during the 0.2 s move, so no image click can
                // change lastClickIndex before the completion callback reads it.
                fivePersonImgs[i].raycastTarget = false;
            }

            fivePersonImgs[index].transform.DOMove(fivePersonImgs[lastClickIndex].transform.position, .2f);
            fivePersonImgs[lastClickIndex].transform.DOMove(tempPos, .2f)
                .OnComplete(()=>
                {
                    for (int i = 0; i < fivePersonImgs.Length; i++)
                    {
                        fivePersonImgs[i].raycastTarget = true;
                    }

                    // checkArray is swapped only when the tween ends. For example, [1,0,2,3,4]
                    // with images 0 and 1 swapped becomes [0,1,2,3,4], which wins.
                    int temp = 0;
                    temp = checkArray[index];
                    checkArray[index] = checkArray[lastClickIndex];
                    checkArray[lastClickIndex] = temp;

                    if (checkArray[0] == 0 && checkArray[1] == 1 && checkArray[2] == 2 && checkArray[3] == 3 && checkArray[4] == 4)
                    {
                        for (int i = 0; i < fivePersonImgs.Length; i++)
                        {
                            fivePersonImgs[i].raycastTarget = false;

                        }
                        MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                        {
                            aT_TaskBase_SCBGL_HZ.finishElement.Show();
                        });
                    }
                    // Cleared last because the swap and the solved check above read it.
                    lastClickIndex = -1;
                });
            
        }
    }
}
