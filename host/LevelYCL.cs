using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What the YCL scene wires beyond the common level build: the box game's box and the photo that opens it, JZY's bubbles, HPJB's dishes and buttons.</summary>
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

    /// <summary>
    /// HPJB's restaurant: the eight dishes under one parent (the tables' lists name them by sibling index: three, three
    /// and two a table), hidden until served; the three table buttons and the skip button. The restaurant's door in the
    /// level opens (ClickDoor, once) and opens its pop-up (1), which shows the saved tables.
    /// </summary>
    static void HPJB_YCL(AT_IssueTask_HPJB_YCL task)
    {
        Transform dishes = Child("dishes", task.transform, new Vector3(-1.5f, 12, 0)).transform;
        foreach (Transform d in task.imaCai) { d.SetParent(dishes, true); d.gameObject.SetActive(false); }
        task.correct1 = new List<int> { 0, 1, 2 };
        task.correct2 = new List<int> { 3, 4, 5 };
        task.correct3 = new List<int> { 6, 7 };
        for (int i = 0; i < task.btns.Length; i++) { int k = i; task.btns[i].onClick.AddListener(() => task.Z_ClickBtn(k)); }
        task.skipButton = Btn("skipButton", Ui("Canvas_HPJB", task.transform, typeof(Canvas)).transform);
        task.skipButton.onClick.AddListener(task.OnClickSkipButton);
        task.skipButton.gameObject.SetActive(false);
        TC_Game1_HPJB_YCL restaurant = Object.FindObjectOfType<TC_Game1_HPJB_YCL>();
        ElementContent door = Content("restaurant", task.transform, new Vector3(-1.5f, 15, 0));
        Object.Destroy(restaurant.closeDoor);
        Object.Destroy(restaurant.openDoor);
        restaurant.closeDoor = Child("closeDoor", door.transform, Vector3.zero);
        restaurant.openDoor = Child("openDoor", door.transform, Vector3.zero);
        restaurant.openDoor.SetActive(false);
        Clicked(door, restaurant.ClickDoor);
        Clicked(door, () => MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1));
    }
}
