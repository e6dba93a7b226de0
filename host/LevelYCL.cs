using UnityEngine;
using UnityEngine.UI;

/// <summary>What the YCL scene wires beyond the common level build: the box game's box and the photo that opens it, JZY's bubbles.</summary>
public static partial class Builders
{
    static void YZ_YCL(AT_IssueTask_YZ_YCL task)
    {
        TC_Game2_YZ_YCL p = Object.FindObjectOfType<TC_Game2_YZ_YCL>();
        Btn("btn_Box", p.main.transform).onClick.AddListener(p.Z_ClickBox);
        // the photo in the scene opens the pop-up
        ElementContent photo = Content("photo", task.transform, new Vector3(1.5f, 12, 0));
        photo.clickEvent = new UnityEngine.Events.UnityEvent();
        photo.clickEvent.AddListener(p.OpenBox);
        task.photo = photo.gameObject;
    }

    /// <summary>JZY's two bubbles, each choosing itself.</summary>
    static void JZY_YCL(AT_IssueTask_JZY_YCL task)
    {
        for (int i = 0; i < task.aT_ClickBubble.Length; i++)
        {
            int k = i;
            ElementContent content = task.aT_ClickBubble[i].ElementContent;
            content.clickEvent = new UnityEngine.Events.UnityEvent();
            content.clickEvent.AddListener(() => task.ClickBubble(k));
        }
    }
}
