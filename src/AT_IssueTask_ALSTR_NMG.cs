/*
 * Pick-one task. InitATItem replaces the default lines with configured texts 400–401, picks a
 * hidden winning index and gives every element a random line. Clicking the winner completes the
 * task and switches off each element's box. Any other click opens failure window 402, fails the
 * task and sets isFail, and from then on clicks only show the clicked element's chat.
 */
using UnityEngine;
using Spine.Unity;

public class AT_IssueTask_ALSTR_NMG : AT_IssueTask
{
    string[] strs = new string[]{
        "你要干嘛？告你骚扰哈！",
        "你不要妄想拔我的毛！不可能！"
    };

    private int randomIdx;
    private bool isFail;

    public void Start()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            var at = ATelements[i];

            // Child 2 of each MainObj must carry a SkeletonAnimation, or GetComponent returns null
            // and the next line throws.
            SkeletonAnimation spine = at.MainObj.transform.GetChild(2).GetComponent<SkeletonAnimation>();
            spine.AnimationName = "animation";
            at.GetComponent<Animation>().Play();
        }
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        strs = MonoSingleton<CFGMananger>.Instance.GetDynamicText(400, 401).Item1;
        RandomCamelOfOne();
    }

    void RandomCamelOfOne()
    {
        // Integer Range excludes its upper bound, so the winner is 0, 1 or 2 however many elements
        // there are.
        randomIdx = UnityEngine.Random.Range(0, 3);
        for (int i = 0; i < ATelements.Count; i++)
        {
            int strIdx = UnityEngine.Random.Range(0, strs.Length);
            ATelements[i].GetComponent<AT_TaskItem_NMG>().InitStr(strs[strIdx]);
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        AT_TaskItem_NMG at = ATelements[clickItemIndex].GetComponent<AT_TaskItem_NMG>();

        if (isFail)
        {
            // 弹出气泡对话
            at.ClickChat();
            return;
        }

        if (clickItemIndex == randomIdx)
        {
            CompleteTask(Vector3.zero);
        }
        else
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(null, 402, achievementID);
            TaskManualFail();
            isFail = true;
        }
    }

    public override void CompleteTask(Vector3 pos)
    {
        base.CompleteTask(pos);

        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }

    }
}
