using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tips glow on the items still to find, shown after the tips ad. Each glow stays while its
/// item or effect object still wants it (isShowTipsEffect / isShowEffect) and goes by itself
/// once it does not; Init clears them all.
/// </summary>
public class ATShowEffectMgr : MonoSingleton<ATShowEffectMgr>
{
    [InspectorAddTileAndStyleAttribute("中间层提示光效", "")]
    public GameObject effectPrefab;
    [InspectorAddTileAndStyleAttribute("顶层提示光效", "")]
    public GameObject topEffectPrefab;

    private class ShowEffect
    {
        public GameObject effect;
        public GameObject target;
        public Func<bool> isKeep;
    }

    private readonly List<ShowEffect> effects = new List<ShowEffect>();

    /// <summary>
    /// Removes every glow.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].effect != null)
            {
                Destroy(effects[i].effect);
            }
        }
        effects.Clear();
    }

    /// <summary>
    /// Glow on an item, kept while the item shows tips.
    /// </summary>
    public void SetEffect(GameObject target, AT_TaskItem item)
    {
        AddEffect(effectPrefab, target, () => item != null && item.isShowTipsEffect);
    }

    public void SetEffect(EffectObj effectObj)
    {
        AddEffect(effectPrefab, effectObj.obj, () => effectObj.isShowEffect);
    }

    /// <summary>
    /// Glow on the top layer (over the game panels).
    /// </summary>
    public void SetTopEffect(GameObject target)
    {
        AT_TaskItem item = target != null ? target.GetComponentInParent<AT_TaskItem>() : null;
        AddEffect(topEffectPrefab, target, () => item == null || item.isShowTipsEffect);
    }

    public void SetTopEffect(EffectObj effectObj)
    {
        AddEffect(topEffectPrefab, effectObj.obj, () => effectObj.isShowEffect);
    }

    private void AddEffect(GameObject prefab, GameObject target, Func<bool> isKeep)
    {
        if (target == null || !isKeep())
        {
            return;
        }
        // One glow per object.
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i].target == target && effects[i].effect != null)
            {
                return;
            }
        }

        GameObject effect = prefab != null ? Instantiate(prefab, target.transform) : new GameObject("ATTipsEffect");
        effect.name = "ATTipsEffect";
        effect.transform.SetParent(target.transform, false);
        effect.transform.localPosition = Vector3.zero;
        effect.SetActive(true);
        effects.Add(new ShowEffect { effect = effect, target = target, isKeep = isKeep });
    }

    private void Update()
    {
        for (int i = effects.Count - 1; i >= 0; i--)
        {
            ShowEffect e = effects[i];
            if (e.effect == null)
            {
                effects.RemoveAt(i);
            }
            else if (e.target == null || !e.target.activeInHierarchy || !e.isKeep())
            {
                Destroy(e.effect);
                effects.RemoveAt(i);
            }
        }
    }
}
