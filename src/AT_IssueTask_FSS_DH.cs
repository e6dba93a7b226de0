using UnityEngine;

/// <summary>
/// The task whose item lies in the second tent's chest. The chest panel asks isInitDXT: when the
/// task did not start this visit (it is done), the item there stays silent.
/// </summary>
public class AT_IssueTask_FSS_DH : AT_IssueTask
{
    [HideInInspector]
    public bool isInitDXT;

    public override void InitTask()
    {
        base.InitTask();
        isInitDXT = true;
    }
}
