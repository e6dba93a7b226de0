/// <summary>
/// The level's pools of chat bubbles and effects.
/// </summary>
public class PoolManager : MonoSingleton<PoolManager>
{
    public PoolCaCheObj chatModel;
    public PoolCaCheObj aTCountShowChatModel;
    public PoolCaCheObj aTRewardModel;
    public PoolCaCheObj aTTriggerChatModel;
    public PoolCaCheObj ghostModel;
    public PoolCaCheObj atFindEffect;
    public PoolCaCheObj atShowNameEffect;
}
