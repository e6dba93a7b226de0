/// <summary>
/// A game panel that closes only when task02 reports it may close.
/// </summary>
public class SZ_TC_02 : BaseGamePanel
{
    public SZ_AT02 task02;



    public override void CloseWindow()
    {
        if (task02.CheckingIsCanCloseTC())
            base.CloseWindow();
    }
}
