/*
 * Holds a single public integer index, set in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class TCSup_Game4_3_SCBGL_HZ : MonoBehaviour
{
    public int index;
}
