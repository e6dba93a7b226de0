/*
 * Sets isShow when a collider enters this trigger and clears it when any collider leaves;
 * TC_Game1_ZX_LS reads it to judge a stop.
 */
using UnityEngine;

public class Game1_TC_Collider_LS : MonoBehaviour
{
    [HideInInspector]
    public bool isShow;

    private void OnTriggerEnter(Collider collision)
    {
        isShow = true;
    }

    private void OnTriggerExit(Collider other)
    {
        isShow = false;
    }
}
