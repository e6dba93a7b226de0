/// <summary>
/// Scene and task manager subclasses for this level; only the task manager adds anything, running
/// per-task display setup after base task initialization.
/// </summary>
public class LevelSceneMananger_SZ : LevelSceneMananger
{
    protected override void Awake()
    {
		base.Awake();
    }
}
public class ATBaseMananger_SZ : ATBaseMananger
{
    public override void InitTask()
    {
        base.InitTask();

        (baseItems[8] as SZ_AT08).InitTriggerChat();
        (baseItems[3] as SZ_AT03).InitTriggerShow();
        (baseItems[5] as SZ_AT05).InitObjecyShow();
    }

}
