using System.Linq;
using UnityEngine;

/// <summary>The FHGZ scene's parts that its tasks use beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>The jump dial (needle from left to right, the jump is good left of the mark) is its own object, hidden until the jumps start; the jumper's taps are the task's own (not the auto chat), its picture has an overlay child.</summary>
    static void FHDDial(AT_TaskBase_FHD_FHGZ fhd)
    {
        Transform dial = Child("dial", fhd.transform, new Vector3(3, 0, 0)).transform;
        fhd.zhizhen = Child("zhizhen", dial, new Vector3(-2, 0, 0)).transform;
        fhd.zhizhen_Tran = new[] { -2f, 2f, -1f }.Select(x => Child("mark", dial, new Vector3(x, 0, 0)).transform).ToArray();
        dial.gameObject.SetActive(false);
        foreach (GameObject post in fhd.zhedang_zhuzi) post.SetActive(false);
        fhd.triggerEle.chatStr = NpcLine;
        fhd.triggerEle.isAutoInitChat = false;
        Kids(fhd.triggerEle.ElementContent.transform, 1);
    }

    /// <summary>The cat says a line when tapped; the five tourists' places call the pose change from their scene events and show once the task is taken.</summary>
    static void YKZTourists(AT_IssueTask_YKZ_FHGZ task)
    {
        task.maomao.GetComponent<ChatElement>().chatStr = NpcLine;
        for (int i = 0; i < task.elementContents.Length; i++)
        {
            int index = i;
            task.elementContents[i].clickEvent = new UnityEngine.Events.UnityEvent();
            task.elementContents[i].clickEvent.AddListener(() => task.Z_ClickYouKe(index));
            task.elementContents[i].gameObject.SetActive(false);
        }
    }
}
