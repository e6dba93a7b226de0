/*
 * Adds a mini-game entry. The element is shown when the items are set up, and clicking it hides it
 * and opens game panel 3.
 */
using UnityEngine;
using DG.Tweening;

public class AT_IssueTask_JXYRG_NX : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;

    void Start()
    {
        elementContent.AddL_ClickAction(() =>
        {
            HCUtils.Hide(elementContent.gameObject);
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(3);
        });
    }

    protected override void InitATItem()
    {
        base.InitATItem();
        HCUtils.Show(elementContent.gameObject);
    }
}
