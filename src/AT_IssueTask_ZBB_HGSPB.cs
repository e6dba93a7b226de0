/*
 * Adds nothing to AT_IssueTask; all behaviour comes from the base class.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_ZBB_HGSPB : AT_IssueTask
{
}
