/*
 * Runs a temperature puzzle. Each fire button cycles its flame through states 0 to 3, each state
 * changing total_degrees by the differences in values, and an exact total of 38 completes the
 * task. GameCtrol(true) sets every flame to state 1 and the total to 25; GameCtrol(false) stops
 * input. The bar height follows total_degrees, and the thermometer button shows the value as a
 * chat. A rewarded ad sets 38 and completes after the success window closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TC_Game1_YinHua_HGSPB : BaseGamePanel
{
    public List<Button> fire_button;
    public RectTransform degrees;
    public Transform chatPos;
    public Button thermometer;
    public Transform skip_btn;
    /// <summary>
    /// Flame state per button index, filled with 1 for each button by RandomAllFireState.
    /// </summary>
    private Dictionary<int, int> fire_state_dic = new Dictionary<int, int>();
    private int total_degrees;
    /// <summary>
    /// Cumulative heat per state. Stepping up adds 5, 2, then 5, and wrapping from 3 to 0 removes
    /// 12. For example, 25 plus one flame raised to state 3 gives 32.
    /// </summary>
    private int[] values = new int[4] { 0, 5, 7, 12 };

    private AT_IssueTask_YH_HGSPB taskComp;

    [HideInInspector]
    public bool isCanCloseWindow = true;
    private bool isOver;
    bool isShow;

    void Start()
    {
        for (int i = 0; i < fire_button.Count; i++)
        {
            HCUtils.Hide(fire_button[i].transform.GetChild(0));
        }

        // A finished achievement shows the bar at 38 from the start.
        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[3]) total_degrees = 38;
        else total_degrees = 0;
        UpdateDegreesProgress();
        thermometer.onClick.AddListener(() => {
            ShowDegrees(true);
        });
    }

    public void InitData(AT_IssueTask_YH_HGSPB comp)
    {
        taskComp = comp;
    }

    public void GameCtrol(bool isGame)
    {
        if (isGame)
        {
            HCUtils.Show(skip_btn);
            RandomAllFireState();
        }
        else
        {
            HCUtils.Hide(skip_btn);
            isOver = true;
        }
    }

    private void RandomAllFireState()
    {

        for (int i = 0; i < fire_button.Count; i++)
        {
            // Dictionary.Add throws on an existing key, so this setup must run only once per
            // panel.
            fire_state_dic.Add(i, 1);
            Transform child = fire_button[i].transform.GetChild(0);
            child.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            HCUtils.Show(child);
            int idx = i;
            fire_button[i].onClick.AddListener(() => {
                ClickFireOfIndex(idx);
            });
        }

        total_degrees = 25;
        UpdateDegreesProgress();
    }

    private void ClickFireOfIndex(int clickIdx)
    {
        if (isOver) return;
        int state = fire_state_dic[clickIdx];
        // Cycles 1 to 2 to 3 to 0 and back to 1.
        state++; state = state > 3 ? 0 : state;
        fire_state_dic[clickIdx] = state;
        Transform child = fire_button[clickIdx].transform.GetChild(0);
        // State 0 hides the flame; other states show it at scale 0.2, 0.4 or 0.6.
        child.gameObject.SetActive(state != 0);
        if (state != 0)
        {
            child.localScale = state == 1 ? new Vector3(0.2f, 0.2f, 0.2f) : state == 2 ? new Vector3(0.4f, 0.4f, 0.4f) : new Vector3(0.6f, 0.6f, 0.6f);
            total_degrees += values[state] - values[state - 1];
        }
        else
        {
            total_degrees -= 12;
        }

        UpdateDegreesProgress();

        ShowDegrees();
        // Only an exact 38 wins; an overshoot has to be brought back down by cycling flames.
        if (total_degrees == 38)
        {
            HCUtils.Hide(skip_btn);
            taskComp.CompleteTask(Vector3.zero);
            isOver = true;
        }
    }

    private void UpdateDegreesProgress()
    {
        // Maps 0–60 degrees onto a height of 80–250. For example, 38 gives 80 + 170 × 38 / 60 ≈
        // 187.7.
        float prhf = total_degrees / 60f;
        HCUtils.SetSizeDeltaY(degrees, 80 + 170f * prhf);
    }

    private void ShowDegrees(bool isClick = false)
    {
        // Thermometer clicks show no new chat while one is already up; flame clicks always show
        // one.
        if (isClick && isShow) return;
        isShow = true;

        NormalChatModel chatModel = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelTopTran);
        chatModel.chatStrDuringTime = 2f;
        // The callback returns the chat to the pool and clears isShow.
        chatModel.ShowChat(chatPos.position, total_degrees + "℃", (NormalChatModel model) => { 
            model.InPool(0f);
            isShow = false;
        });
    }

    public void OnClickSkipButton()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 10, HCUtils.ConvertToAbsoluteID(taskComp.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }

    void SeeAdCallBack(bool f)
    {
        if (f)
        {
            AutoFindHole();
            HCUtils.Hide(skip_btn);
            isOver = true;
            // Unlike the other game panel, completion here waits for the success window's
            // callback.
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() => {
                taskComp.CompleteTask(Vector3.zero);
            }, taskComp.achievementID);
        }
    }

    private void AutoFindHole()
    {
        total_degrees = 38;
        UpdateDegreesProgress();
    }

    public override void CloseWindow()
    {
        // Closing is refused between CompleteTask and TaskGot, the span in which
        // AT_IssueTask_YH_HGSPB keeps this flag false.
        if (isCanCloseWindow == false) return;
        HCUtils.Hide(skip_btn);
        base.CloseWindow();
    }
}
