/*
 * Splits clickable items into three groups, indices 0-6, 7-12 and 13-23, and records which ones
 * have been clicked. The task completes when every group has an even number of unclicked items. It
 * fails when a group's unclicked count reaches a fixed value.
 */
using UnityEngine;

public class SZ_AT12 : AT_IssueTask
{
    bool[] _plan1 = new bool[7];
    bool[] _plan2 = new bool[6];
    bool[] _plan3 = new bool[11];

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        Debug.Log(clickItemIndex);
        Singleton<AudioSourceManager>.Instance.PlayAudioFindAchievementItemClick();

        if (0 <= clickItemIndex && clickItemIndex <= 6)
        {
            _plan1[clickItemIndex] = true;
            // GetCountInArr counts unclicked items, so with seven items the second distinct click
            // in this group leaves 5 and fails.
            if (GetCountInArr(_plan1) == 5)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail);
            }

        }
        if (7 <= clickItemIndex && clickItemIndex <= 12)
        {
            _plan2[clickItemIndex - 7] = true;
            // Six items here, so the first click in this group leaves 5 and fails.
            if (GetCountInArr(_plan2) == 5)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail);
            }

        }
        if (13 <= clickItemIndex && clickItemIndex <= 23)
        {
            _plan3[clickItemIndex - 13] = true;
            // Eleven items, so the second distinct click leaves 9 and fails.
            if (GetCountInArr(_plan3) == 9)
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(TaskManualFail);
            }
        }


        ATelements[clickItemIndex].ElementContent.SetBoxState(false);
        ATelements[clickItemIndex].TaskMoveUp(Vector3.zero, false, null);

        if (isEleShowEffect) ATelements[clickItemIndex].ShowEffect();

        // For example, one click in group 1, none in group 2 and one in group 3 leave 6, 6 and 10
        // unclicked, all even, so the task ends and completes.
        if (GetIsMeetConditions())
        {
            TaskEnd();
            CompleteTask(ATelements[clickItemIndex].ChatPos.position);
        }
    }
    bool GetIsMeetConditions()
    {
        if (GetCountInArr(_plan1) % 2 != 0)
            return false;
        if (GetCountInArr(_plan2) % 2 != 0)
            return false;
        if (GetCountInArr(_plan3) % 2 != 0)
            return false;
        return true;

    }
    int GetCountInArr(bool[] _bools)
    {
        int _allCount = 0;
        for (int i = 0; i < _bools.Length; i++)
        {
            if (!_bools[i])
            {
                _allCount++;
            }

        }
        return _allCount;
    }
}
