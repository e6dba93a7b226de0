using System.Linq;
using UnityEngine;

/// <summary>MELSATOR's bead task (its file AT_Issue_LJJLH_HK.cs): parts beyond what LevelBuilders gives every level.</summary>
public static partial class Builders
{
    /// <summary>
    /// The bead task: ten beads to pick, of the types 1 to 9 and a second 1 (its own item class, in place of the
    /// plain items), and the nine beads on the string, hidden.
    /// </summary>
    static void LJJLH_MELSATOR(Component c)
    {
        var task = (AT_Issue_LJJLH_MELSATOR)c;
        foreach (AT_TaskItem plain in task.ATelements) Object.Destroy(plain.gameObject);
        task.ATelements = Enumerable.Range(0, 10).Select(i =>
        {
            var bead = (TaskItem_LJJLH_MELSATOR)Element(typeof(TaskItem_LJJLH_MELSATOR), "bead" + i, task.transform, new Vector3(1.5f, 3 * (i + 1), 0));
            bead.type = i % 9 + 1;
            return (AT_TaskItem)bead;
        }).ToList();
        task.bead_parent = Child("bead_parent", task.transform, new Vector3(-1.5f, 3, 0)).transform;
        Kids(task.bead_parent, 9);
        for (int i = 0; i < 9; i++) task.bead_parent.GetChild(i).gameObject.SetActive(false);
    }
}
