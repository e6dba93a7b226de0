/*
 * Scrolls a platform down half a unit per second and wraps it 800 units back up when its local y
 * drops below -390, counting the wraps; from the targetCount-th wrap on, trap is shown.
 */
using UnityEngine;

public class TC_WQGJ_di_SD : MonoBehaviour
{
    public int targetCount = 2;

    public GameObject trap;

    public int count;

    private void Update()
    {
        transform.Translate(Vector3.down * Time.deltaTime / 2, Space.Self);

        if(transform.localPosition.y < -390)
        {
            Vector3 pos = transform.localPosition;        
            pos.y += 800;
            transform.localPosition = pos;
            count++;
            if (count >= targetCount && trap != null)
            {
                HCUtils.Show(trap);
            }
        }

    }

}
