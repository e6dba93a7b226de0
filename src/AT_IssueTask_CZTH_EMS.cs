/*
 * Runs a six-round serving game, with rounds ordered by the shuffled randomArray. Each round a
 * chat bubble over item idx % 4 asks for either tea (0) or a dish (1). A tea round passes only if
 * the player clicks that same item before the 3-second bubble ends, which moves aniObj to the
 * matching glass and back. Any click in a dish round, or on another item, fails the task. When the
 * bubble for round 5 closes without failure, the task completes.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_CZTH_EMS : AT_IssueTask
{
    public Transform aniObj;
    public Transform[] glasses;
    /// <summary>
    /// Two tea rounds and four dish rounds; RandomArrayOrder reorders them in place.
    /// </summary>
    private int[] randomArray = { 0, 0, 1, 1, 1, 1 };
    private bool isClick;
    private string[] strs = { "<color=#56B522>倒茶</color>", "<color=#B52D22>上菜</color>" }; //0是茶，1是菜

    private int idx;
    private int randomIdx;
    private bool isGameover;
    private NormalChatModel model;
    private bool isClick2;
    private Vector2 initPos;

    protected override void InitATItem()
    {
        base.InitATItem();
        RandomArrayOrder(randomArray);
        // Shuffling happens on every call, but the game itself starts only on the first call.
        if (isClick) return;
        isClick = true;
        strs = MonoSingleton<CFGMananger>.Instance.GetDynamicText(new int[] { 200, 201 }).Item1;
        StartGame();
        initPos = aniObj.localPosition;
    }

    private void StartGame()
    {
        if(isGameover) return;
        // With six rounds and four items, rounds 4 and 5 reuse items 0 and 1.
        var obj = ATelements[idx % 4] as AT_TaskItem_EMS;
        randomIdx = randomArray[idx];
        isClick2 = false;
        this.model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>
            .Instance.ChatModelMidTran);
        this.model.chatStrDuringTime = 3f;
        this.model.SetCutTextState(false);
        this.model.ShowChat(obj.ChatPos.position, strs[randomIdx], model =>
        {
            if(isGameover) return;
            // A tea round whose bubble closes without a correct click fails the task.
            if (randomIdx == 0 && !isClick2)
            {
                CloseTask();
                TaskManualFail();
                ResetChat();
                return;
            }

            if (idx == 5)
            {
                CompleteTask(Vector3.zero);
                isGameover = true;
                ResetChat();
                return;
            }

            idx++;

            model.SetCutTextState(true);
            model.InPool(0);
            StartGame();
        }, null, 0, ChatOffset.mid);
    }


    protected override void ClickAchieveItem(int clickItemIndex)
    {
        if(isGameover) return;
        if (randomIdx != 0 || idx % 4 != clickItemIndex)
        {
            CloseTask();
            TaskManualFail();
            isGameover = true;
            return;
        }

        Vector2 v2 = glasses[clickItemIndex].localPosition;
        int round = idx;
        aniObj.DOLocalMove(v2, 0.5f).OnComplete(() =>
        {
            aniObj.GetChild(0).gameObject.SetActive(false);
            aniObj.GetChild(1).gameObject.SetActive(true);
            
            HCUtils.TimeTween(1, null, () =>
            {
                // Ends the bubble early only if the game is still on the clicked round, so this
                // delayed callback cannot close a later round's bubble.
                if (round == idx) model.EndChat();
                aniObj.GetChild(0).gameObject.SetActive(true);
                aniObj.GetChild(1).gameObject.SetActive(false);
                aniObj.DOLocalMove(initPos, 0.5f);
            });
        });

        isClick2 = true;
    }

    #region 工具

    private void ResetChat()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].Init_Chat(false, "");
        }
    }

    private void RandomArrayOrder(int[] array)
    {
        System.Random rng = new System.Random();
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = rng.Next(i + 1);
            int temp = array[i];
            array[i] = array[j];
            array[j] = temp;
        }

        // Reshuffles whenever two 0s sit side by side, so the two tea rounds are never
        // consecutive.
        for (int i = 0; i < array.Length - 1; i++)
        {
            if (array[i] == array[i + 1] && array[i] == 0)
            {
                RandomArrayOrder(array);
            }
        }
    }

    #endregion
}
