/*
 * Runs a treasure hunt: the first accepted click triggers the task, and the next click plays a
 * frame animation once and then reveals one of three treasures at random. Only treasure index 2
 * completes the task; the other two fail it and open the failure chat. _iscanClickTrigger makes
 * the search a one-time action.
 */
using DG.Tweening;
using UnityEngine;

public class SZ_AT06 : AT_IssueTask
{
    [Space(20)]
    public GameObject[] _treasures;
    public Sprite[] _TriigerImages;
    public SpriteRenderer _SpriteRenderer;
    [Header("帧动画")]
    public HCUvPlay_Sprite UvPlaySprite;
    public Sprite endSpriteSucc;
    public Sprite endSpriteFailure;
    bool _iscanClickTrigger { get; set; } = true;

    public override void Awake()
    {
        base.Awake();
        for (int i = 0; i < _treasures.Length; i++)
        {
            _treasures[i].SetActive(false);
        }
        // Image 0 is the idle look; image 1 is shown when the search succeeds.
        _SpriteRenderer.sprite = _TriigerImages[0];
        UvPlaySprite.StopUv();
    }

    protected override void ClickTriggerEle()
    {
        if (!_iscanClickTrigger)
            return;

        if (isChatAni)
            return;

        isChatAni = true;

        if (!isTaskTrigger)
        {
            if (MonoSingleton<LevelSceneMananger>.Instance.CollectBox.ClickATTask(this, GetTaskCountInfo(false)))
            {
                TriggerTask();
                triggerEle.TriggerGame();

                chatModel = MonoSingleton<LevelSceneMananger>.Instance.GetIssueTaskChat(triggerEle.isTopElement);
                chatModel.ShowChat(triggerEle.ChatPos.position, triggerChatStr, GetChatStr(), () =>
                {
                    isChatAni = false;
                }, true, chatOffset);

                InitATItem();
            }
            else
            {
                FailToCLick();
            }
        }
        else
        {
            // A click after the task has triggered starts the search instead of showing the chat
            // again.
            FoundTreasure();
        }
    }

    public override void TaskGot()
    {
        base.TaskGot();
        // Treasure 2 is hidden again once the task is collected.
        _treasures[2].SetActive(false);

    }
    private void FoundTreasure()
    {
        if (_iscanClickTrigger)
        {

            _iscanClickTrigger = false;
            Debug.Log("小怪开始寻找宝物");
            UvPlaySprite.PlayUv(() =>
            {
                Debug.Log("小怪找到宝物");
                // Picks 0, 1 or 2 with equal chance, so success comes one time in three.
                int _treatrureId = Random.Range(0, 3);
                _treasures[_treatrureId].SetActive(true);
                if (_treatrureId == 2)
                {
                    _SpriteRenderer.sprite = _TriigerImages[1];

                }
                // The short fade to full opacity delays the outcome by 0.1 seconds after the
                // animation ends.
                _SpriteRenderer.DOFade(1.0f, 0.1f).OnComplete(() =>
                {
                    if (_treatrureId == 2)
                    {
                        _SpriteRenderer.sprite = _TriigerImages[1];
                        CompleteTask(Vector3.zero);
                    }
                    else
                    {
                        _SpriteRenderer.sprite = _TriigerImages[0];
                        TaskManualFail();
                        // The failure chat is set up on the trigger element and opened right away.
                        triggerEle.Init_Chat(true, taskFailChatStr);
                        triggerEle.ClickChat();
                    }
                });
            });
        }
    }
}
