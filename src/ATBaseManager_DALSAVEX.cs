/*
 * Sets up the level's achievement items: unfinished items get InitTask, items 10 and 11 are paired
 * so that exactly one is shown, and trigger marks listed in hideMarkList are closed last.
 */
using UnityEngine;

public class ATBaseManager_DALSAVEX :ATBaseMananger
{
    public override void InitTask()
    {
        for (int i = 0; i < isAcieveFinish.Count; i++)
        {
            if (baseItems[i] == null) continue;
            if (isAcieveFinish[i] == false && i!= 10 && i != 11)//彩云10 和11特殊处理
            {
                baseItems[i].InitTask();
            }
        }
        //彩云特殊处理
        baseItems[10].gameObject.Hide();
        baseItems[11].gameObject.Hide();

        // When both are unfinished or both finished, a coin flip picks one to show, and it is
        // initialised only if still unfinished; otherwise the unfinished one is always the one
        // shown.
        if ((isAcieveFinish[10] == false && isAcieveFinish[11] == false)||(isAcieveFinish[10] == true && isAcieveFinish[11] == true))
        {
            if (Random.Range(0, 2) == 0)
            {
                baseItems[10].gameObject.Show();
                if (isAcieveFinish[10] == false)
                    baseItems[10].InitTask();
            }
            else
            {
                baseItems[11].gameObject.Show();
                if (isAcieveFinish[11] == false)
                    baseItems[11].InitTask();
            }
        }
        else if(isAcieveFinish[10] == true && isAcieveFinish[11] == false)
        {
            baseItems[11].gameObject.Show();
            baseItems[11].InitTask();
        }
        else if (isAcieveFinish[10] == false && isAcieveFinish[11] == true)
        {
            baseItems[10].gameObject.Show();
            baseItems[10].InitTask();
        }

        //彩云特殊处理 end

        for (int i = 0; i < isAcieveFinish.Count; i++)
        {
            if (hideMarkList.Contains(i))
            {
                // If an item is not an AT_IssueTask, the as-cast yields null and the access
                // throws; the catch logs that index and the loop goes on.
                try
                {
                    (baseItems[i] as AT_IssueTask).triggerEle.CloseTMark();
                }
                catch
                {
                    Debug.LogError(i + ":无法准换为任务 请检查!");
                }
            }
        }
    }
}
