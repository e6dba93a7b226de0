using System;
using UnityEngine;

/// <summary>
/// A scene object that gets the task's tips glow after the tips ad, beside its items; the task
/// clears isShowEffect once it is no longer needed.
/// </summary>
[Serializable]
public class EffectObj
{
    public GameObject obj;
    public bool isShowEffect = true;
    public bool isTopEffect;
}
