/*
 * Component that only stores an index for the object it is attached to.
 */
using UnityEngine;

public class AT_TaskItem_ZSH_LN : MonoBehaviour
{
    public int index;
}
