using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of one prefab: Get reuses a returned element or makes a new one under the parent.
/// </summary>
[System.Serializable]
public class PoolCaCheObj
{
    public PoolCaCheElement prefab;
    private readonly Stack<PoolCaCheElement> _free = new Stack<PoolCaCheElement>();

    public T Get<T>(Transform parent) where T : PoolCaCheElement
    {
        PoolCaCheElement element = null;
        while (_free.Count > 0 && element == null)
        {
            element = _free.Pop();
        }
        if (element == null)
        {
            element = Object.Instantiate(prefab, parent);
        }
        else
        {
            element.transform.SetParent(parent, false);
        }
        element.gameObject.SetActive(true);
        element.OutPool(this);
        return (T)element;
    }

    public void Recycle(PoolCaCheElement element)
    {
        _free.Push(element);
    }
}
