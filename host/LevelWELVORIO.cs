using UnityEngine;

/// <summary>WELVORIO's scene parts beyond what LevelBuilders gives every level.</summary>
public static partial class Builders
{
    /// <summary>
    /// The two door openers in the level: the New Year picture's (its own default, pop-up 1) and the gate's, whose first
    /// tap shows it open and each later one opens pop-up 0 (its id unset). No file of src/ holds either pop-up.
    /// </summary>
    static void Doors_WELVORIO(Transform world)
    {
        Content("xinchunDoor", world, new Vector3(32, 0, 0)).gameObject.AddComponent<AT_OpenXinChunDoor_WELVORIO>();
        AT_Task1_OpenDoor_WELVORIO gate = Content("gate", world, new Vector3(32, 3, 0)).gameObject.AddComponent<AT_Task1_OpenDoor_WELVORIO>();
        gate.sprite_Open = Resources.Load<Sprite>("sprite_Open");
    }
}
