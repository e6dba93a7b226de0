using DragonBones;
using UnityEngine;

/// <summary>
/// Animated DragonBones figure of one staff member, shown in a chosen-staff slot of the purchasing
/// staff window. The window keeps one prefab per staff head and pools the figures by _id.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class StaffItemDragin : MonoBehaviour
{
    /// <summary>
    /// Staff head id of this figure; it equals the figure's index in PuschasingStaffService._Dragins,
    /// and the pool matches reused figures by it.
    /// </summary>
    public int _id;

    /// <summary>
    /// The figure's armature; the staff window stops it on creation and starts its loop after a
    /// random delay.
    /// </summary>
    public UnityArmatureComponent _ArmatureComponent;

    private void Awake()
    {
        // An unassigned armature is taken from the figure itself or its children.
        if (_ArmatureComponent == null)
        {
            _ArmatureComponent = GetComponentInChildren<UnityArmatureComponent>(true);
        }
    }
}
