/*
 * Enables the click box of every element and binds each click to ClickAchieveItem, whose body is
 * empty, so a click triggers nothing here.
 */
using UnityEngine;

///龙位逆
public class AT_TaskBase_LWY_TWG : AT_TaskBase
{
    private SpriteRenderer door;
    public Sprite openDoor;

    private int count;

    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(true);
            this.ATelements[i].ElementContent.AddL_ClickAction(() => this.ClickAchieveItem(i));
        }
    }

    protected override void ClickAchieveItem(int clickItemIndex)
    {
    }
}
