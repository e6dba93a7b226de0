/*
 * Switches a scene between its unsolved and solved look. InitTask shows the normal sprites and
 * hides every putuan object and the anims root. Each clicked achieve item then reveals the next
 * putuan in click order, and TaskGot, like Start, restores the full solved look.
 */
using UnityEngine;

/// <summary>
/// 处变不惊的任务
/// </summary>
public class AT_IssueTask_CBFX_EMS : AT_IssueTask
{
    public SpriteRenderer[] normals;
    public GameObject[] putuans;
    public GameObject anims;

    private int idx;

    void Start()
    {
        CompleteState(true);
    }

    public override void InitTask()
    {
        base.InitTask();
        CompleteState(false);
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
        base.ClickAchieveItem(clickItemIndex);
        putuans[idx].SetActive(true);
        idx++;
    }

    public override void TaskGot()
    {
        base.TaskGot();
        CompleteState(true);
    }

    private void CompleteState(bool isOK)
    {
        for (int i = 0; i < normals.Length; i++)
        {
            normals[i].enabled = !isOK;
        }
        for (int i = 0; i < putuans.Length; i++)
        {
            putuans[i].SetActive(isOK);
        }
        anims.SetActive(isOK);
    }
}
