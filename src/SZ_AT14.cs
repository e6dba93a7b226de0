/*
 * A task that keeps all base issue-task behavior unchanged.
 */
using DG.Tweening;
using UnityEngine;


public class SZ_AT14 : AT_IssueTask
{
}
