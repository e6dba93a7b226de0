/*
 * Each chicken click shows its chat, and the first click also moves the chicken and reveals
 * element 2. A button click shows the button's first child and disables its box.
 */
using UnityEngine;

public class AT_IssueTask_YSHS_TT : AT_IssueTask
{
    public ChatElement_TT chicken;
    public ElementContent button;
    private bool isShow;
    public void Start()
    {
        chicken.ElementContent.SetBoxState(true);
        chicken.ElementContent.SetL_ClickAction(() =>
        {
            chicken.ShowChat();
            if (isShow)
                return;
            isShow = true;
            chicken.transform.localPosition = new Vector3(3.5f, 2.58f, 0);
            HCUtils.Show(ATelements[2].transform);
        });

        button.SetL_ClickAction(() =>
        {
            HCUtils.Show(button.transform.GetChild(0));
            button.SetBoxState(false);
        });
    }
}
