/*
 * Adds one click target that opens game panel 1. It is hidden at Start and shown only once
 * CollectBox accepts the trigger, so that target offers the panel only after the task has started.
 */
using UnityEngine;

public class AT_IssueTask_TXS_DALSAVEX : AT_IssueTask
{
    [Space(20)]
    public ElementContent elementContent;
    // Start is called before the first frame update
    void Start()
    {
        elementContent.gameObject.Hide();
        elementContent.AddL_ClickAction(()=> 
        {
            MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(1);
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected override void ClickTriggerEle()
    {
        // isChatAni stays true until the chat's close callback runs, so clicks during the chat are
        // ignored. A trigger click after the task has started just reshows the old chat.
        if (isChatAni) return;
        isChatAni = true;
        if (!isTaskTrigger)
        {

            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(this.triggerEle.isTopElement);
                chatModel.ShowChat(this.triggerEle.ChatPos.position, this.triggerChatStr,"", () => { isChatAni = false; }, true, ChatOffset.mid);
                InitATItem();
                elementContent.gameObject.Show();

            }
            else
            {
                FailToCLick();
            }


        }
        else
        {
            chatModel.ReShowChat(this.triggerEle.ChatPos.position, () => { isChatAni = false; });
        }
    }


}
