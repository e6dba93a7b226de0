/*
 * Runs a timed cycle for a glowing light and its button once InitTask clears isComplete. Update
 * counts time down, and at zero ChangeState flips the light. A hidden light is shown with a
 * looping sound for 5 to 29 seconds, and a shown light is hidden and silent for 20 to 59 seconds.
 * Clicking the button while the light is shown stops the sound, calls TaskGot and ends the cycle.
 */
using UnityEngine;

/// <summary>
/// 生辉破晓的基础任务
/// </summary>
public class AT_BaseTask_SFPX_EMS : AT_TaskBase
{
    /// <summary>
    /// Starts true so Update and the button click stay idle until InitTask clears it.
    /// </summary>
    private bool isComplete = true;

    public GameObject buddhaLight;//灵光
    public ElementContent button;//祓除晦气任务

    private float time;

    void Start()
    {
        buddhaLight.SetActive(false);
        button.gameObject.SetActive(false);
        button.SetL_ClickAction(()=> {
            if(isComplete) return;
            Singleton<AudioSourceManager>.Instance.StopLoopMusic();
            TaskGot();

            buddhaLight.SetActive(false);
            button.gameObject.SetActive(false);
            isComplete = true;
        });

        time = Random.Range(20, 60);
    }

    public override void InitTask()
    {
        base.InitTask();
        isComplete = false;
    }

    //显示或隐藏灵光
    private void ChangeState(bool isShowed)
    {
        if(isShowed)
        {
            Singleton<AudioSourceManager>.Instance.StopLoopMusic();

            time = Random.Range(20, 60);
            buddhaLight.SetActive(false);
            button.gameObject.SetActive(false);
        }
        else
        {
            MonoSingleton<LevelSceneMananger>.Instance.PlayLoopAudio("Foguang_Show_EMS", 1f, true);
            time = Random.Range(5, 30);
            buddhaLight.SetActive(true);
            button.gameObject.SetActive(true);
        }
        
    }

    void Update()
    {
        if (isComplete) return;
        time -= Time.deltaTime;
        if (time <= 0)
        {
            // Passes the current visibility, so true means the light gets hidden.
            ChangeState(buddhaLight.activeSelf);
        }
    }

    private void OnDestroy()
    {
        Singleton<AudioSourceManager>.Instance.StopLoopMusic();
    }
}
