using UnityEngine;

/// <summary>
/// The game's quit: the settings window's quit button ends the application through here.
/// </summary>
public static class QuitGameFunctionDistribution
{
    public static void QuitGame()
    {
        Application.Quit();
    }
}
