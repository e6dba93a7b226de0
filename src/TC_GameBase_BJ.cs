/// <summary>
/// A BJ mini-game pop-up that keeps whether it is open (its task looks at it when its time runs out).
/// </summary>
public abstract class TC_GameBase_BJ : BaseGamePanel
{
    [UnityEngine.HideInInspector]
    public bool isInOpen;

    public override void OpenGameWindow(System.Action action)
    {
        isInOpen = true;
        base.OpenGameWindow(action);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        isInOpen = false;
    }
}
