/*
 * Blinks two objects in turn: every changeTime seconds Update flips obj1 and sets obj2 to the
 * opposite state.
 */
using UnityEngine;

public class DailyPaoMaDeng : MonoBehaviour
{
    public GameObject obj1;
    public GameObject obj2;
    public float changeTime = 0.5f;
    public bool isRun;
    float time;

    private void Awake()
    {
        HCUtils.Hide(obj1); 
        HCUtils.Show(obj1);

        isRun = true;

        // Without both objects the blinking stays off, since Update dereferences both.
        if(obj1==null|| obj2 == null){
            isRun = false;
        }
            
    }

    private void Update()
    {
        if (isRun)
        {
            if (time >= changeTime)
            {
                time = 0;
                obj1.SetActive(!obj1.activeSelf);
                // Reads obj1 after its flip, so obj2 always ends opposite to it.
                obj2.SetActive(!obj1.activeSelf);
            }
            time += Time.deltaTime;
        }
    }
}
