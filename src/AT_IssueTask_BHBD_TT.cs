/*
 * Registers a shared level handler that, when invoked, shows a pooled three-second chat bubble
 * with config text 1203 above every task element and returns each bubble to the pool when it ends.
 */
using DG.Tweening;
using UnityEngine;

public class AT_IssueTask_BHBD_TT : AT_IssueTask
{
    private void Start()
    {
        (MonoSingleton<LevelSceneMananger>.Instance as LevelSceneMananger_TT).AddLevelCommomHandel(() =>
        {
            for(int i =0;i< ATelements.Count; i++)
            {
                int idx = i;
                NormalChatModel model = MonoSingleton<PoolManager>.Instance.chatModel.Get<NormalChatModel>(MonoSingleton<LevelSceneMananger>.Instance.ChatModelMidTran);
                model.chatStrDuringTime = 3f;
                model.SetCutTextState(true);
                model.ShowChat(ATelements[idx].ChatPos.position, MonoSingleton<CFGMananger>.Instance.GetDynamicText(1203).Item1, (mod) =>
                {
                    mod.InPool();
                });
            }
        });
    }
}
