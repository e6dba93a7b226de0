/*
 * Plays the single achievement task of city 23, AT_Base_XiZangBiYanHu, through its sequence of
 * windows. A wrong window resets progress, and then each step's window is tapped in turn to the
 * souvenir.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>XZ (city 23): its achievement task, from its character in the level.</summary>
public class LevelXZTests : LevelPlayTest
{
    const int City = 23;

    [Fact]
    public void XiZangBiYanHu_AWrongWindowStartsOverAndTheWindowOfEachStepInTurnCompleteTheTask()
    {
        EnterCity(City);
        // The task is found by type rather than through Task.
        var task = Object.FindObjectOfType<AT_Base_XiZangBiYanHu>();
        Tap(task.triggerEle.ElementContent, 1.5f);
        // Picks the window whose sprite equals windowSprites[step], which is the right window for
        // that step.
        ElementContent Showing(int step) => task.windows.First(w => w.SprteR.sprite == task.windowSprites[step]);

        Tap(Showing(0), 2.5f);
        Assert.True(task.lines.GetChild(0).gameObject.activeSelf);
        // At step 1, a window not showing sprite 1 is wrong. It hides the first line and moves
        // triggerEle back to positions[0].
        Tap(task.windows.First(w => w.SprteR.sprite != task.windowSprites[1]), 1);
        Assert.False(task.lines.GetChild(0).gameObject.activeSelf);
        Assert.Equal(task.positions[0], task.triggerEle.transform.localPosition);

        // A full pass taps one window for each entry in windowSprites, then closes the success
        // pop-up's mask.
        for (int step = 0; step < task.windowSprites.Count; step++) Tap(Showing(step), 1.5f);
        Click("SucTellTC(Clone)/zhezhao", 1);
        Tap(task.finishElement.ElementContent, 1);
        Assert.True(Save.LevelDataAsset.GetLevelDataForID(City).SouvenirIsGet[task.achievementID]);
        NoErrors();
    }
}
