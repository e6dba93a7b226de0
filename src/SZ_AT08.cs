/*
 * Sets the trigger's chat to dynamic text 1303 and shows it when achievement slot 8 is already
 * complete.
 */
using UnityEngine;

public class SZ_AT08 : AT_IssueTask
{

    public override void Awake()
    {
        base.Awake();
    }

    public void InitTriggerChat()
    {

        if (MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[8])
        {
            triggerEle.Init_Chat(true, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1303).Item1);
            triggerEle.ClickChat();
        }
    }

}
