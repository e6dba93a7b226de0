/*
 * The cloud drifts to local x 10 over 35 seconds after a random whole-second delay of 30 to 59.
 * Clicking it calls TaskGot and hides it, unless achievement 14 is already complete.
 */
using DG.Tweening;
using UnityEngine;

public class AT_TaskBase_QCXY_DALSAVEX : AT_TaskBase
{
    [Space(20)]
    public Transform caiyun;
    public ElementContent elementContent;
    private void Start()
    {
        int delayTime = Random.Range(30, 60);
        caiyun.DOLocalMoveX(10, 35).SetDelay(delayTime);
        elementContent.AddL_ClickAction(() =>
        {
            if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[14])
            {
                TaskGot();
                caiyun.Hide();
            }
        });
    }
}
