/*
 * Runs a three-choice task. Awake wires each element in _threeclcik to Click with its own index,
 * hides the choice bubbles and fills the chat elements with default text. The first trigger click
 * asks the collect box, switches the chats to showContents, shows the trigger chat and prepares
 * the task elements. Later trigger clicks re-show that chat and reveal the choice bubbles once.
 * Choosing index 0 completes the task, any other index shows the fail chat, and a timeout fails
 * the task outright.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SZ_AT_01 : AT_IssueTask
{
    public ElementContent[] _threeclcik;
    public GameObject _threePaoPaos;
    public ChatElement[] ChatElements;
    public string[] defaultContents;
    public string[] showContents;
    /// <summary>
    /// Sized for three people; InitATItem writes at each ATelements index, so that list must hold
    /// at most three entries.
    /// </summary>
    private bool[] _isclickthreePerson = new bool[3] ;
    /// <summary>
    /// One-shot switch: the choice bubbles are revealed by the first repeat trigger click only.
    /// </summary>
    private bool _iscanClickTrigger { get; set; } = true ;


    void SetChatContent(string[] contents)
    {
        // Iterates over ChatElements, so contents must have at least as many entries as there are
        // chat elements.
        for (int i = 0; i < ChatElements.Length; i++)
        {
            ChatElements[i].Init_Chat(true,contents[i]);
        }
    }
    
    public override void Awake()
    {
        base.Awake();

        for (int i = 0; i < _threeclcik.Length; i++)
        {
            // Copies the loop variable so each lambda keeps its own index instead of the final
            // loop value.
            var _index = i;
            _threeclcik[i].AddL_ClickAction(()=> { Click(_index); });
        }
        _threePaoPaos.SetActive(false);
        SetChatContent(defaultContents);

    }

    /// <summary>
    /// Counts the people marked as clicked, e.g. {true, false, true} gives 2.
    /// </summary>
    int GetArrTrueCount()
    {
        int count = 0;
        for (int i = 0; i < _isclickthreePerson.Length; i++)
        {
            if (_isclickthreePerson[i])
            {
                count++;
            }
        }
        return count;
    }

    protected override void ClickTriggerEle()
    {
        if (isChatAni)
        {
            return;
        }
        // Set before branching and cleared by the chat callbacks, so clicks during the chat
        // animation are ignored.
        isChatAni = true;
        if (!isTaskTrigger)
        {
            if (LevelSceneMananger.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                SetChatContent(showContents);
                TriggerTask();
                triggerEle.TriggerGame();
                chatModel = LevelSceneMananger.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () => { isChatAni = false; }, true, chatOffset);
                InitATItem();
            }
            else
            {
                FailToCLick();
                return;
            }
        }
        else
        {
            // Already triggered: replay the existing chat and offer the choices.
            chatModel.ReShowChat(triggerEle.ChatPos.position, () => { isChatAni = false; });
            ShowChooseInco();
        }
    }


    protected override void InitATItem()
    {
        for (int i = 0; i < ATelements.Count; i++)
        {
            ATelements[i].transform.SetLocalPositionZ(-4);
            ATelements[i].InitControlAndID(this);
            int temp = i;
            ATelements[i].ElementContent.SetBoxState(true);
            // SetL_ClickAction replaces any earlier handler; clicking plays that element's chat,
            // marks it as clicked and clears its text.
            ATelements[i].ElementContent.SetL_ClickAction(() =>
            {
                ATelements[temp].ClickChat();
                _isclickthreePerson[temp] = true;
                ATelements[temp].Init_Chat(false,"");

            });
        }
    }

    void ShowChooseInco()
    {

        if(_iscanClickTrigger)
        {
            _iscanClickTrigger = false ;
            _threePaoPaos.SetActive(true);
        }

    }


    void Click(int _index)
    {
        // Every choice hides the bubbles and restores the default texts before the result is
        // handled.
        _threePaoPaos.SetActive(false);
        SetChatContent(defaultContents);
        // Index 0 is the correct choice; the others only show the fail chat, leaving the task
        // running.
        if (_index == 0)
        {
            CompleteTask(Vector3.zero);
        }
        else
        {
            triggerEle.Init_Chat(true,taskFailChatStr);
            triggerEle.ClickChat();
        }
    }

    public override void TaskTimeOut()
    {
        base.TaskTimeOut();
        TaskManualFail();
    }

}
