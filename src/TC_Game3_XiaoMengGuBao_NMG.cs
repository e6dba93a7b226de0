/*
 * Runs a fish-roasting game over several fire pits, each with a fish image. StartGame waits two
 * seconds, kills every pending timer, rebinds each pit's click, and starts a cooking timer per
 * fish. A cooked fish that is not clicked within two seconds burns and fails the game, and
 * clicking a raw fish also fails it. The first ten cooked clicks flip fish and restart their
 * cooking, later cooked clicks collect them, and the fourth collected fish completes the task. A
 * failure offers a retry that calls StartGame again.
 */
using DG.Tweening;
using QFramework;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TC_Game3_XiaoMengGuBao_NMG : BaseGamePanel
{
    public List<Button> firePits;
    public List<Image> fishs;
    public List<Sprite> fishPics;
    public Image bag;
    public List<Sprite> bagPics;
    public AT_TaskItem zhuchang;

    /// <summary>
    /// Pits whose fish is cooked and waiting to be clicked.
    /// </summary>
    List<int> cooked_idx = new List<int>();

    public bool isCanCloseWindow = true;

    int collectCount;

    /// <summary>
    /// Flips made so far across all pits; after 10, a cooked fish is collected instead of flipped.
    /// </summary>
    int clickTime;

    AT_IssueTask taskComp;

    bool isOver = false;

    /// <summary>
    /// Every pending cook and burn timer, kept so that a restart can kill them.
    /// </summary>
    List<Tween> tweens = new List<Tween>();

    private void Start()
    {
        for (int i = 0; i < firePits.Count; i++)
        {
            HCUtils.Hide(firePits[i].transform.GetChild(1));
        }
        zhuchang.Init_Chat(false, "");
    }

    public void StartGame(AT_IssueTask comp, bool isTriggerGame = false)
    {
        taskComp = comp;
        HCUtils.TimeTween(2, null, () =>
        {
            if (isTriggerGame)
            {
                MonoSingleton<LevelSceneMananger>.Instance.PlayLevelAudio("Audio_DianHuo_NMG");
            }
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].Kill();
            }
            tweens.Clear();

            isOver = false;
            for (int i = 0; i < firePits.Count; i++)
            {
                HCUtils.Hide(firePits[i].transform.GetChild(0));

                RandomTime(i);

                // Removing old listeners keeps a retry from adding a second Click_CollectFish per
                // pit.
                firePits[i].onClick.RemoveAllListeners();

                var idx = i;
                firePits[i].onClick.AddListener(() =>
                {
                    Click_CollectFish(idx);
                });
            }
            MonoSingleton<LevelSceneMananger>.Instance.PlayLoopAudio("Audio_KaoYu_NMG");
            bag.sprite = bagPics[0];
            collectCount = 0;
            cooked_idx.Clear();
            clickTime = 0;
        });
    }

    void RandomTime(int idx)
    {
        if (isOver)
        {
            return;
        }
        fishs[idx].sprite = fishPics[0];
        fishs[idx].transform.Show();
        // Random.Range with int arguments excludes the upper bound, so cooking takes 3 to 7 whole
        // seconds.
        var tween = HCUtils.TimeTween(Random.Range(3, 8), null, () =>
        {
            fishs[idx].sprite = fishPics[1];
            cooked_idx.Add(idx);
            var checkTween = HCUtils.TimeTween(2, null, () =>
            {
                CheckIsCollect(idx);
            });
            tweens.Add(checkTween);
        });
        tweens.Add(tween);
    }

    void CheckIsCollect(int idx)
    {
        if (isOver)
        {
            return;
        }
        // The sprite test skips stale burn checks: a flipped fish was reset to fishPics[0], and
        // its next cook takes at least 3 seconds, longer than this 2-second wait.
        if (cooked_idx.IndexOf(idx) >= 0 && fishs[idx].sprite == fishPics[1])
        {
            isOver = true;
            fishs[idx].sprite = fishPics[2];

            //弹出失败对话框
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    StartGame(taskComp, true);
                }, () =>
                {
                    taskComp.TaskManualFail();
                }, 427, taskComp.achievementID);
            }, 428, taskComp.achievementID);

            Singleton<AudioSourceManager>.Instance.StopLoopMusic();
        }
    }

    void Click_CollectFish(int idx)
    {
        if (isOver)
        {
            return;
        }
        if (cooked_idx.IndexOf(idx) < 0)
        {
            isOver = true;
            //弹出失败对话框
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeFailTC_YJTc().OpenWindow(() =>
            {
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetGameAgainTC_YJTc().OpenWindow(() =>
                {
                    StartGame(taskComp, true);
                }, () =>
                {
                    taskComp.TaskManualFail();
                }, 429, taskComp.achievementID);
            }, 430, taskComp.achievementID);

            Singleton<AudioSourceManager>.Instance.StopLoopMusic();
            return;
        }

        if (clickTime < 10)
        {
            RandomTime(idx);
            cooked_idx.Remove(idx);
            clickTime++;

            // Child 1 of the pit rises 20 units over 3 seconds, then is hidden and moved back to
            // where it started.
            var yan = firePits[idx].transform.GetChild(1);
            var pos = yan.localPosition;
            yan.Show();
            yan.DOLocalMoveY(20, 3);

            firePits[idx].transform.GetChild(1).GetComponent<HCUvPlay_Image>().PlayUv();
            HCUtils.TimeTween(3, null, () =>
            {
                yan.Hide();
                yan.localPosition = pos;
            });
        }
        else
        {
            cooked_idx.Remove(idx);
            fishs[idx].gameObject.Hide();
            bag.sprite = bagPics[1];
            firePits[idx].transform.GetChild(0).Show();

            collectCount++;

            // The fourth collected fish ends the game, and isCanCloseWindow then makes CloseWindow
            // do nothing.
            if (collectCount >= 4)
            {
                isOver = true;
                taskComp.CompleteTask();

                isCanCloseWindow = false;

                Singleton<AudioSourceManager>.Instance.StopLoopMusic();

            }
        }
    }

    public override void CloseWindow()
    {
        if (!isCanCloseWindow)
        {
            return;
        }
        Singleton<AudioSourceManager>.Instance.StopLoopMusic();
        base.CloseWindow();

    }

    private void OnDestroy()
    {
        Singleton<AudioSourceManager>.Instance.StopLoopMusic();
    }

}
