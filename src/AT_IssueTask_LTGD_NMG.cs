/*
 * Declares an issue task that adds nothing to AT_IssueTask.
 */
using UnityEngine;

public class AT_IssueTask_LTGD_NMG : AT_IssueTask
{
}
