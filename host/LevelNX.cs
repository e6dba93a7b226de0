using UnityEngine;
using UnityEngine.UI;

/// <summary>NX (city 5): what its tasks find in the level's scene beyond their fields.</summary>
public static partial class Builders
{
    /// <summary>KZYHQ: the six desks in its pop-up (game 2), each button placing the selected item, with the six items each can show.</summary>
    static void KZYHQ_NX(Component c)
    {
        var task = (AT_IssueTask_KZYHQ_NX)c;
        Transform main = Object.FindObjectOfType<TC_Game2_KZYHQ_NX>().main.transform;
        task.desks = new Image[6];
        task.ATItemObj_Down = new GameObject[36];
        for (int d = 0; d < 6; d++)
        {
            int desk = d;
            Button b = Btn("desk" + d, main);
            b.onClick.AddListener(() => task.Z_ClickDesk(desk));
            task.desks[d] = b.image;
            for (int i = 0; i < 6; i++)
            {
                task.ATItemObj_Down[d * 6 + i] = Ui("item" + i, b.transform, typeof(Image));
                task.ATItemObj_Down[d * 6 + i].SetActive(false);
            }
        }
    }

    /// <summary>NMB: the four buttons (bigger, smaller, left, right) on their images; only the first round's number shows.</summary>
    static void NMB_NX(Component c)
    {
        var tc = (TC_Game5_NMB_NX)c;
        UnityEngine.Events.UnityAction[] presses = { tc.Z_ToBig, tc.Z_ToSamll, tc.Z_ToLeft, tc.Z_ToRight };
        for (int i = 0; i < 4; i++)
        {
            Have(tc.fourButtonImage[i], typeof(Button));
            tc.fourButtonImage[i].GetComponent<Button>().onClick.AddListener(presses[i]);
            tc.fourButtonImage[i].gameObject.SetActive(false);
        }
        for (int i = 1; i < tc.nums.Length; i++) tc.nums[i].gameObject.SetActive(false);
    }

    /// <summary>JMMO: the eight string heads (blue, green, yellow, red on the left, then on the right), each pulling its own string.</summary>
    static void JMMO_NX(Component c)
    {
        var tc = (TC_Game6_JMMO_NX)c;
        System.Action<int>[] pulls = { tc.Z_ClickBlue, tc.Z_ClickGreen, tc.Z_ClickYellow, tc.Z_ClickRed };
        for (int i = 0; i < tc.xiantouImg.Length; i++)
        {
            int index = i;
            Have(tc.xiantouImg[i], typeof(Button));
            tc.xiantouImg[i].GetComponent<Button>().onClick.AddListener(() => pulls[index % 4](index));
        }
    }

    /// <summary>TYQP: the two buckets the corn goes into talk when tapped.</summary>
    static void TYQP_NX(Component c)
    {
        foreach (ChatElement bucket in ((AT_IssueTask_TYQP_NX)c).chatElements) bucket.chatStr = NpcLine;
    }
}
