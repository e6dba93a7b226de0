/*
 * Runs a rotation puzzle: each piece starts at a random quarter turn, every tap turns it a further
 * quarter turn clockwise, and the puzzle is solved when every piece is back at 0°. directionArray
 * keeps one quarter-turn count per piece, and ClickPinTu reads it back from the transform after
 * each turn to test for the solved state. Solving it, or skipping through an ad, opens the
 * fengshata door and writes a flag into the level's saved JSON string. Start reads that flag, so
 * an opened door stays open and its click goes straight to game panel 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using MiniJSON;
public class TC_Game4_1_PinTu_DH : BaseGamePanel
{
    [Space(20)]
    public Transform[] pintu;
    public Button[] pintu_button;

    [Space(10)]
    public ElementContent fengshata_elementContent;
    public GameObject[] fengshata_door;
    public Button skip_Button;

    /// <summary>
    /// Sized for 16 pieces, so pintu must not hold more; unused slots stay 0 and never block the
    /// solved check.
    /// </summary>
    private int[] directionArray = new int[16];
    /// <summary>
    /// Key of the saved flag, read by GetJson and written by InitAndSendJson.
    /// </summary>
    private string str =  "isAlreadyOpenFengShaTa";
    /// <summary>
    /// Counts clicks on the door element, used only while the flag is not yet saved.
    /// </summary>
    private int clickTimes = 0;
    private void Start()
    {
        if (GetJson(str))
        {
            HCUtils.Show(fengshata_door[0]);
            HCUtils.Hide(fengshata_door[1]);
            fengshata_elementContent.AddL_ClickAction(() => {
                MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
            });
        }
        else
        {
            // Without the saved flag, the first click opens the door and saves the flag, and each
            // later click opens game panel 4.
            fengshata_elementContent.AddL_ClickAction(() => {
                clickTimes++;
                if (clickTimes == 1)
                {
                    HCUtils.Show(fengshata_door[0]);
                    HCUtils.Hide(fengshata_door[1]);
                    InitAndSendJson(str);
                }
                else if (clickTimes > 1)
                {
                    MonoSingleton<LevelSceneMananger>.Instance.Click_OpenGamePanel(4);
                }
            });
        }
        InitGame();
    }

    private void InitGame()
    {
        for (int i = 0; i < pintu.Length; i++)
        {
            // Random.Range(0, 4) gives 0 to 3, and index 1 sets z to -90. Only whether an entry is
            // zero matters later, so this count and the one ClickPinTu reads back agree on the
            // solved state.
            int rotateIndex = Random.Range(0, 4);
            directionArray[i] = rotateIndex;
            pintu[i].transform.localEulerAngles = new Vector3(0, 0, -rotateIndex * 90);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (skip_Button.gameObject.activeSelf)
        {
            HCUtils.Hide(skip_Button.gameObject);
        }
    }

    public override void OpenGameWindow(System.Action action)
    {
        base.OpenGameWindow(action);
        // The skip button appears 0.35 s after the panel opens.
        HCUtils.TimeTween(0.35f,null,()=> {
            HCUtils.Show(skip_Button.gameObject);
        });
       
    }


    public void ClickPinTu(int index)
    {
        // The button stays off during the 0.3 s turn so a second tap cannot start from a
        // half-turned angle.
        pintu_button[index].interactable = false;
        pintu[index].DOLocalRotate(pintu[index].localRotation.eulerAngles + new Vector3(0, 0, -90), 0.3f).OnComplete(() =>
        {
            pintu_button[index].interactable = true;
            // eulerAngles.z reads between 0 and 360 and is rounded to the nearest quarter turn, so
            // turning -90 from 0 reads 270 and gives index 3; taps cycle 0, 3, 2, 1, 0.
            float f = Mathf.RoundToInt(pintu[index].localRotation.eulerAngles.z / 90f) % 4 * 90f;
            if (0f.Equals(f))
            {
                directionArray[index] = 0;
            }
            else if (90f.Equals(f))
            {
                directionArray[index] = 1;
            }
            else if (180f.Equals(f))
            {
                directionArray[index] = 2;
            }
            else if (270f.Equals(f))
            {
                directionArray[index] = 3;
            }
            // Entries are 0 to 3, so the sum is 0 only when every piece is upright; for example,
            // 0,0,3,0 sums to 3 and keeps the puzzle open.
            int time = 0;
            for (int i = 0; i < directionArray.Length; i++)
            {
                time += directionArray[i];
            }
            if (time == 0)
            {
                if (skip_Button.gameObject.activeSelf)
                {
                    HCUtils.Hide(skip_Button.gameObject);
                }
                MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
                {
                    OpenFengShaTaDoor();
                }, -1);
            }
        });
    }
    /// <summary>
    /// 打开风沙塔的大门
    /// </summary>
    void OpenFengShaTaDoor()
    {
        // Shared by the solve path and the skip path: it closes the panel, shows the open door and
        // saves the flag.
        CloseWindow();
        HCUtils.Show(fengshata_door[0]);
        HCUtils.Hide(fengshata_door[1]);
        InitAndSendJson(str);
    }
    /// <summary>
    /// 初始化json
    /// </summary>
    /// <param name="str"></param>
    void InitAndSendJson(string str)
    {
        // Copies every key of the saved JSON object into a string map so that flags written by
        // other panels under the same LevelInfo survive. It adds this key with "true" only if the
        // key is missing and then writes the whole map back; an existing value for the key is left
        // as it is.
        Dictionary<string, string> tempDic = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            IDictionary strDic = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            foreach (var key in strDic.Keys)
            {
                tempDic.Add((string)key, HCUtils.DicToString(strDic, (string)key));
            }
        }
        if (!tempDic.ContainsKey(str))
        {
            tempDic.Add(str, "true");
        }
        MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo = Json.Serialize(tempDic);
    }
    bool GetJson(string str)
    {
        // No saved JSON means no flag; otherwise the value under the key is read through
        // DicToBool.
        if (string.IsNullOrEmpty(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo))
        {
            return false;
        }
        else
        {
            IDictionary strDic = Json.Deserialize(MonoSingleton<DataManager>.Instance.localSaveStruct.LevelDataAsset._AllLevelDatas[0].LevelInfo) as IDictionary;
            return HCUtils.DicToBool(strDic, str);
        }
    }

    private void SeeAd()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(SeeAdCallBack, 13); //播放广告
    }
    /// <summary>
    /// 看广告接口
    /// </summary>
    /// <param name="f"></param>
    private void SeeAdCallBack(bool f)
    {
        if (f)
        {
            Debug.Log("看广告成功，跳过玩法");
            SkipPinTuGame();
        }
        else
        {
            Debug.Log("看广告失败，无法跳过");
        }
    }

    public void OnClickSkipButton()
    {
        SeeAd();
    }
    /// <summary>
    /// 跳过风沙塔游戏
    /// </summary>
    void SkipPinTuGame()
    {
        HCUtils.Hide(skip_Button.gameObject);
        // Pieces already at 0 are left alone; the others turn to 0 over 1 s, and the success
        // window waits 1.2 s so it opens after they stop.
        for (int i = 0; i < pintu.Length; i++)
        {
            if (pintu[i].localRotation.eulerAngles.z != 0)
            {
                pintu[i].DOLocalRotate(new Vector3(0, 0, 0), 1f);
            }
        }
        HCUtils.TimeTween(1.2f, null, () =>
        {
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                OpenFengShaTaDoor();
            }, -1);
        });
    }
}
