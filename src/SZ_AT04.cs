/*
 * Runs a photo task: once the trigger is accepted a camera button appears, while a sprite switches
 * at random between two states every _timespace seconds. Pressing the camera stops the switching
 * and succeeds only if the last state shown was the second one; otherwise a failure window offers
 * a retry or a manual fail. _ismomCanRotate is shared by Update, the trigger click and the camera
 * handler to start and stop the switching.
 */
using UnityEngine;

public class SZ_AT04 : AT_IssueTask
{
    [Space(20)]
    public Sprite[] _momsStates;
    public SpriteRenderer _spriteRenderer;
    /// <summary>
    /// Seconds between state switches; for example, 2 switches the sprite about every two seconds.
    /// </summary>
    public int _timespace;
    /// <summary>
    /// True only while the sprite shows state 1, as set by MomStartRotate.
    /// </summary>
    private bool _iscanpohoto { get; set; }
    private bool _ismomCanRotate { get; set; }
    public override void Awake()
    {
        base.Awake();
        Debug.Log("Mom 开始旋转");
    }
    float _timetatle;
    [Space(10)]
    public ElementContent _elementContent;
    private void Start()
    {
        _elementContent.AddL_ClickAction(Btn_ClickCamera);
        _elementContent.gameObject.SetActive(false);
        // Switching starts at load unless achievement slot 4 is already complete.
        if (!MonoSingleton<LevelSceneMananger>.Instance.GetATAchieveIsCompleteInfo()[4])
            _ismomCanRotate = true;

    }

    bool _iscanClickTrigger { get; set; } = true;
    protected override void ClickTriggerEle()
    {
        if (!_iscanClickTrigger)
            return;

        Debug.Log("Mom 开始旋转");
        // Switching resumes on every allowed click, even one that the chat guard below then stops.
        _ismomCanRotate = true;

        if (isChatAni)
            return;
        isChatAni = true;
        _elementContent.gameObject.SetActive(true);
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
                // A rejected click stops the switching and hides the camera button again.
                _ismomCanRotate = false;
                _elementContent.gameObject.SetActive(false);
                FailToCLick();
            }
        }
        else
        {
            chatModel.ReShowChat(triggerEle.ChatPos.position, () =>
            {
                isChatAni = false;
            });
        }
    }

    private void Btn_ClickCamera()
    {
        GetOnePictuire();

    }

    private void Update()
    {
        if (_ismomCanRotate)
        {
            _timetatle += Time.deltaTime;

            if (_timetatle >= _timespace)
            {
                // Reset to zero rather than subtracting the interval, so any time past the
                // interval is dropped.
                _timetatle = 0;
                MomStartRotate();
            }

        }
    }



    private void GetOnePictuire()
    {
        // Blocks further trigger clicks until a retry re-enables them.
        if (_iscanClickTrigger)
            _iscanClickTrigger = false;

        Debug.Log("Mom 停止旋转");
        _ismomCanRotate = false;
        if (_iscanpohoto)
        {
            _elementContent.gameObject.SetActive(false);
            CompleteTask(Vector3.zero);
        }
        else
        {
            _elementContent.gameObject.SetActive(false);
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    // Retry restores trigger clicks and switching before running the trigger click
                    // again.
                    InitTask();
                    _iscanClickTrigger = true;
                    _ismomCanRotate = true;
                    ClickTriggerEle();
                }, () =>
                {
                    TaskManualFail();
                });
            }, 1302, achievementID);
        }
    }

    /// <summary>
    /// 开始摆动
    /// </summary>
    private void MomStartRotate()
    {
        // Integer Random.Range excludes the upper bound, so this picks 0 or 1 with equal chance.
        int _randomvlaue = Random.Range(0, 2);
        _spriteRenderer.sprite = _momsStates[_randomvlaue];
        _iscanpohoto = _randomvlaue == 1;
    }
}
