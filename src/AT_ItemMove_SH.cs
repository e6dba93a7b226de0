/*
 * Drifts its object upward at two world units per second; on touching a collider named wall it
 * asks the game to re-check the tracked droplets and destroys itself.
 */
using UnityEngine;

public class AT_ItemMove_SH : MonoBehaviour
{
    public TC_Game3_SHYD_SH tC_Game3_SHYD_SH;
    void Update()
    {
        this.transform.Translate(Vector3.up * Time.deltaTime * 2, Space.World);
       
    }
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "wall")
        {
            tC_Game3_SHYD_SH.IsSplitWater();
            Destroy(this.gameObject);
        }
    }
}
