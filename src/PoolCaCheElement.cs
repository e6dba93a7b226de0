using UnityEngine;

/// <summary>
/// An object a PoolCaCheObj hands out: InPool hides it and gives it back to its pool, after the
/// delay when one is given.
/// </summary>
public class PoolCaCheElement : MonoBehaviour, IPoolCaCheElement
{
    private PoolCaCheObj _pool;

    public virtual void InPool(float delayTime = 0)
    {
        if (delayTime > 0)
        {
            Invoke(nameof(BackToPool), delayTime);
        }
        else
        {
            BackToPool();
        }
    }

    public virtual void OutPool(PoolCaCheObj _poolCache)
    {
        _pool = _poolCache;
    }

    private void BackToPool()
    {
        gameObject.SetActive(false);
        _pool?.Recycle(this);
    }
}
