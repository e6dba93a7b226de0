using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A BJ pop-up whose buttons are each tapped once, showing what each sets in place; the last one ends the game.
/// </summary>
public abstract class TC_GameBase_TapAll_BJ : TC_GameBase_BJ
{
    int clickCount = 0;

    /// <summary>The buttons to tap.</summary>
    protected abstract Button[] Buttons { get; }

    /// <summary>What each button shows once tapped.</summary>
    protected abstract GameObject[] Shown { get; }

    /// <summary>The last button tapped.</summary>
    protected abstract void AllTapped();

    void Start()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            int index = i;
            Shown[i].Hide();
            Buttons[i].onClick.AddListener(() => { ClickButton(index); });
        }
    }

    void ClickButton(int index)
    {
        Buttons[index].interactable = false;
        Shown[index].Show();
        clickCount++;
        if (clickCount == Buttons.Length)
        {
            AllTapped();
        }
    }
}
