using UnityEngine;
using UnityEngine.UI;

/// <summary>What the YCL scene wires beyond the common level build: the box game's box and the photo that opens it.</summary>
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
}
