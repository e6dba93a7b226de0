/*
 * On Awake, replaces the default UI material with ReduceColor_Scene_JY loaded from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReduceColorImage : Image {

    protected override void Awake()
    {
        base.Awake();
        if (material.name == "Default UI Material")
        {
            material = Resources.Load<Material>("ReduceColor_Scene_JY");
        }
    }
}
