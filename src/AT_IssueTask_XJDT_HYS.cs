/*
 * An issue task that keeps AT_IssueTask's behaviour, adding no members.
 */
using UnityEngine;

public class AT_IssueTask_XJDT_HYS : AT_IssueTask
{
}
