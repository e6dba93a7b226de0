/*
 * Runs a weighing puzzle over the children of content. Clicking an item selects and enlarges it.
 * Clicking the scale moves the selected item there and shows its weight. Clicking the bucket
 * tweens the item in and checks its weight against need_weights[item_id]; a mismatch opens fail
 * and retry windows. After a short delay the weight is added to a running total, and reaching
 * exactly 100 completes the task and blocks CloseWindow. TriggerGame must run before any other
 * method, and isOver, once set, blocks all input.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game2_YST_LS : BaseGamePanel
{
    public Transform content;
    public Button electronicScale;
    public Button bucket;
    /// <summary>
    /// Expected weight per item_id; the eight values sum to 100, which is the winning total.
    /// </summary>
    private int[] need_weights = new int[] { 20, 5, 5, 10, 10, 10, 15, 25 };
    private int seletedIdx = -1;
    private AT_Issue_YouSuTong task_comp;

    private System.Collections.Generic.List<Vector3> item_positions;
    private bool isOver;

    [HideInInspector]
    public bool iscanCloseWindow = true;
    private bool isCanSelected;

    private int total_weight;

    /// <summary>
    /// Each call adds another set of listeners and recaptures start positions from the current
    /// layout.
    /// </summary>
    public void TriggerGame(AT_Issue_YouSuTong comp)
    {
        task_comp = comp;
        item_positions = new System.Collections.Generic.List<Vector3>();
        for (int i = 0; i < content.childCount; i++)
        {
            int idx = i;
            Transform tf = content.GetChild(i);
            tf.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isOver) return;
                ClickItemOfIndex(idx);
            });
            item_positions.Add(tf.localPosition);
        }
        electronicScale.onClick.AddListener(() =>
        {
            if (isOver) return;
            ClickElectronicScale();
        });
        bucket.onClick.AddListener(() =>
        {
            if (isOver) return;
            ClickBucket();
        });
        electronicScale.transform.GetChild(0).GetComponent<Text>().text = "0";
        isCanSelected = true;
    }

    private void InitData()
    {
        electronicScale.transform.GetChild(0).GetComponent<Text>().text = "0";
        isCanSelected = true;
        seletedIdx = -1;
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).localPosition = item_positions[i];
            content.GetChild(i).localScale = new Vector3(1f, 1f, 1f);
        }
        total_weight = 0;
    }

    private void ClickItemOfIndex(int clickIdx)
    {
        if (!isCanSelected) return;
        // With nothing selected, the item is simply picked; otherwise the previous item first
        // returns to its start position and normal size.
        if (seletedIdx < 0)
        {
            SelectedItem(clickIdx);
            return;
        }
        Transform tf = content.GetChild(seletedIdx);
        content.GetChild(seletedIdx).localScale = new Vector3(1f, 1f, 1f);
        tf.localPosition = item_positions[seletedIdx];
        SelectedItem(clickIdx);
    }

    private void SelectedItem(int idx)
    {
        seletedIdx = idx;
        content.GetChild(seletedIdx).localScale = new Vector3(1.2f, 1.2f, 1.2f);
    }

    private void ClickElectronicScale()
    {
        if (seletedIdx >= 0)
        {
            Transform tf = content.GetChild(seletedIdx);
            // Moves the item onto the scale's second child and shows its weight in the first
            // child's Text.
            tf.position = electronicScale.transform.GetChild(1).position;
            electronicScale.transform.GetChild(0).GetComponent<Text>().text = tf.GetComponent<Game2_Item_YST_LS>().weight.ToString();
        }
    }

    private void ClickBucket()
    {
        if (seletedIdx >= 0)
        {
            Transform tf = content.GetChild(seletedIdx);
            // Selection stays locked until the 0.6s callback, which fires after the 0.5s move and
            // shrink.
            isCanSelected = false;
            tf.DOMove(bucket.transform.GetChild(0).position, 0.5f);
            tf.DOScale(new Vector3(0f, 0f, 0f), 0.5f);
            var item_comp = tf.GetComponent<Game2_Item_YST_LS>();
            // A wrong weight opens the fail and retry windows; retry calls InitData, and quit
            // fails the task and stops input.
            if (item_comp.weight != need_weights[item_comp.item_id])
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
                {
                    MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                    {
                        InitData();
                    }, () =>
                    {
                        task_comp.TaskManualFail();
                        isOver = true;
                    }, 1712, -1);
                }, 1713, -1);
            }
            // Runs even after a mismatch, so the weight is still added; weights 20, 5, 5, 10, 10,
            // 10, 15, 25 reach exactly 100.
            HCUtils.TimeTween(0.6f, null, () =>
            {
                total_weight += item_comp.weight;
                if (total_weight == 100)
                {
                    task_comp.CompleteTask(Vector3.zero);
                    isOver = true;
                    iscanCloseWindow = false;
                }
                isCanSelected = true;
            });

            electronicScale.transform.GetChild(0).GetComponent<Text>().text = "0";
            // Selection is cleared at once; the delayed callback uses the captured item_comp, not
            // seletedIdx.
            seletedIdx = -1;
        }
    }

    public override void CloseWindow()
    {
        if (!iscanCloseWindow) return;
        base.CloseWindow();
    }

    public void SetGameState(bool over)
    {
        isOver = over;
    }
}
