/*
 * Shows a standing figure for each achievement item. One fourPersons_stand entry appears 0.3
 * seconds after its item is clicked. If achievement 6 is already complete when the level handler
 * runs, all items are hidden and swapped for their figures at once.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_NGG_DALSAVEX : AT_IssueTask
{ 
    [Space(20)]
    public GameObject[] fourPersons_stand;

    private void Start()
    {
        MonoSingleton<LevelSceneMananger>.Instance.AddLevelCommomHandel(()=> 
        {
            bool[] bools = MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo();
            if (bools[6] == true)
            {
                // fourPersons_stand needs at least as many entries as ATelements.
                for (int i = 0; i < ATelements.Count; i++)
                {
                    ATelements[i].gameObject.Hide();
                    fourPersons_stand[i].Show();
                    fourPersons_stand[i].GetComponent<ChatElement>().Init_Chat(false, "");
                }
            }
        });
    }


    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        HCUtils.TimeTween(0.3f, null, () =>
        {
            fourPersons_stand[clickItemIndex].Show();
            fourPersons_stand[clickItemIndex].GetComponent<ChatElement>().Init_Chat(false,"");
        });
    }
}
