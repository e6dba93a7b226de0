/*
 * Implements a lights puzzle. Clicking element i toggles the lit sprite (child 1) of the lights on
 * either side of i, not i itself, and the task completes once all are lit. isComplete starts true,
 * so the lights show fully lit before the task begins. InitTask clears the flag and turns all of
 * them off.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_LHD_EMS : AT_IssueTask
{
    public Transform lights;
    bool isComplete = true;
    /// <summary>
    /// Holds the direction of the most recent toggle. When a fade-in completes, the result is
    /// checked only if no light was turned off after that fade-in began.
    /// </summary>
    bool closeLight = false;

    private void Start()
    {
        UpdateLight();
    }

    public override void InitTask()
    {
        base.InitTask();

        isComplete = false;

        UpdateLight();
    }

    /// <summary>
    /// 更新灯光
    /// </summary>
    void UpdateLight()
    {
        for (int i = 0; i < lights.childCount; i++)
        {
            lights.GetChild(i).GetChild(1).gameObject.SetActive(isComplete);
        }
    }
    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if (isComplete) return;

        // Example: with five lights, clicking 0 toggles only light 1, and clicking 2 toggles
        // lights 1 and 3.
        var leftIndex = clickItemIndex - 1;
        var rightIndex = clickItemIndex + 1;

        if (leftIndex >= 0)
        {
            var light = lights.GetChild(leftIndex).GetChild(1).gameObject;
            ChangeLightState(light);
        }
        if (rightIndex < lights.childCount)
        {
            var light = lights.GetChild(rightIndex).GetChild(1).gameObject;
            ChangeLightState(light);
        }
    }

    private void ChangeLightState(GameObject light)
    {
        var sr = light.GetComponent<SpriteRenderer>();
        if (light.activeSelf)
        {
            closeLight = true;
            sr.DOFade(0f, 1f).OnComplete(() =>
            {
                light.SetActive(false);
            });
        }
        else
        {
            closeLight = false;
            // Alpha is zeroed before activation so the light fades in from invisible.
            sr.Alpha(0f);
            light.SetActive(true);
            sr.DOFade(1f, 1f).OnComplete(() =>
            {
                CheckResult();
            });
        }
    }

    private void CheckResult()
    {
        if (isComplete || closeLight) return;
        
        for (int i = 0; i < lights.childCount; i++)
        {
            if (!lights.GetChild(i).GetChild(1).gameObject.activeSelf)
            {
                return;
            }
        }

        // Set before CompleteTask so that further clicks and checks stop.
        isComplete = true;
        CompleteTask(Vector3.zero);

        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].ElementContent.SetBoxState(false);
        }
    }
}
