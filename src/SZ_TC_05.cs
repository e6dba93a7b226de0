/*
 * Runs a linked-dial puzzle. Each SZ_TC_05_RotateModule dial starts startIndex[i] steps of
 * perRotateVlaue degrees round and is solved at currectIndex[i]. Clicking a dial also turns its
 * neighbours through FollowRotate. When each rotation finishes, the dial calls GameCompelted,
 * which opens the success window and completes the SZ_AT05 task once every dial reports isCurrect.
 * isCanRotate is a panel-wide lock that blocks clicks while a turn is animating, and isGameOver
 * stops further checks after success; the skip button's finished ad animates the dials to their
 * targets and completes the task.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SZ_TC_05 : BaseGamePanel
{
    public bool isCanRotate { get; set; }
    
    [Header("跳过按钮")]
    public Button jumpGameButton;

    [Header("初始旋转索引")]
    public int[] startIndex;
    
    [Header("最终正确旋转索引")]
    public int[] currectIndex;
    
    [Header("单位旋转量")]
    public int perRotateVlaue;
    
    private SZ_AT05 _at05;
    public bool isGameOver { get; set; }

    public SZ_TC_05_RotateModule[] RotateModules;
    private void Awake()
    {
        InitModules();

        jumpGameButton?.onClick.RemoveAllListeners();
        jumpGameButton?.onClick.AddListener(JumpGame);

        isCanRotate = true;
        isGameOver = false;
    }

    public override void CloseWindow()
    {
        base.CloseWindow();

        FlashJumpButton(false);
    }
    
    public override void OpenGameWindow(Action action)
    {
        base.OpenGameWindow(action);
        
        FlashJumpButton(true);
    }

    public void FlashData()
    {
        isCanRotate = true;
        isGameOver = false;
        
        for (int i = 0; i < RotateModules.Length; i++)
        {
            int _index = i;
            
            RotateModules[_index].InitMoudle(startIndex[_index], currectIndex[_index], perRotateVlaue, _index, this);
            // InitMoudle already snaps the dial to its start angle; this also tweens it there,
            // e.g. start index 2 with a step of 90 targets 180 degrees.
            RotateModules[_index].SetRotateVlaueAni(perRotateVlaue * startIndex[_index]);
        }
        
        FlashJumpButton(true);
    }

    private void SetClickCurrectValues()
    {
        for (int i = 0; i < RotateModules.Length; i++)
        {
            int _index = i;
            
            // Only the displayed angle changes; this call does not update any dial's stored index.
            RotateModules[_index].SetRotateVlaueAni(perRotateVlaue * currectIndex[_index]);
        }
    }
    
    private void InitModules()
    {
        for (int i = 0; i < RotateModules.Length; i++)
        {
            RotateModules[i].InitMoudle(startIndex[i],currectIndex[i],perRotateVlaue,i, this);
        }
    }

    public void Init(SZ_AT05 _at)
    {
        _at05 = _at;
    }

    public void FollowRotate(int _moduleid)
    {
        // Dial 0 drags dial 1, dial 1 drags dials 0 and 2, and dial 2 drags dial 1; any other ID
        // turns only itself. The clicked dial has already turned in its own click handler.
        switch (_moduleid)
        {
            case 0:
                RotateModules[1].Rotate();
                break;
            case 1:
                RotateModules[0].Rotate();
                RotateModules[2].Rotate();
                break;
            case 2:
                RotateModules[1].Rotate();
                break;
        }
    }

    public void GameCompelted()
    {
        // Called from each dial's rotation completion, so one click can trigger several checks;
        // setting isGameOver keeps later callbacks from opening a second window.
        if (CheckingGameCompleted())
        {
            isGameOver = true;
            
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                _at05.CompleteTask(Vector3.zero);
            
                 CloseWindow();
            },_at05.achievementID);
        }
    }
    
    private bool CheckingGameCompleted()
    {
        for (int i = 0; i < RotateModules.Length; i++)
        {
            if (!RotateModules[i].isCurrect)
            {
                return false;
            }
        }

        return true;
    }
    
    private void JumpGame()
    {
        EnterAD();
    }
    
    private void EnterAD()
    {
        MonoSingleton<ADMgr>.Instance.PlayAD(OnViewAdCompleted,10,HCUtils.ConvertToAbsoluteID(_at05.achievementID, MonoSingleton<LevelSceneMananger>.Instance.levelID));
    }
    
    private void OnViewAdCompleted(bool _f)
    {
        if (_f)
        {
            // The ad path skips the isCurrect check and goes straight to success.
            SetClickCurrectValues();
            
            FlashJumpButton(false);
            
            
            MonoSingleton<LevelCommonEffectMgr>.Instance.GetChallangeSucTC_YJTc().OpenWindow(() =>
            {
                _at05.CompleteTask(Vector3.zero);
                
                 CloseWindow();
            },_at05.achievementID);
        }
    }
    
    private void FlashJumpButton(bool _isshow)
    {
        jumpGameButton.interactable = _isshow;

        jumpGameButton.gameObject.SetActive(_isshow);
    }
}
