using System;
using UnityEngine;

public class Test_Time : MonoBehaviour
{
    public float timer_CD;
    private float timer_CD_Value;
    // Start is called before the first frame update
    void Start()
    {
        timer_CD_Value = timer_CD;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Counts timer down by frame time; when it reaches zero or less it resets to timerValue and
    /// runs action, so it must be called every frame.
    /// </summary>
    void TimeKeeping(ref float timer, float timerValue, Action action)
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            timer = timerValue;
            action?.Invoke();
        }
    }
}
