/*
 * One dial of the SZ_TC_05 puzzle. It tracks its position as a step index, turns perRotateVlaue
 * degrees per step with a 0.3 s tween, and lights an error marker whenever the index differs from
 * its target. A click checks both the panel-wide lock and its own, takes the panel lock, turns
 * itself, then asks the panel to turn its neighbours. Each tween's completion releases both locks
 * and, unless the game is over, asks the panel to check for a win.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SZ_TC_05_RotateModule : MonoBehaviour
{
    public int moduleID { get; private set; }

    private int _rotateCurrentIndex { get; set; }
    private int _rotateCurrectIndex { get; set; }
    
    private int _perRotateVlaue; 

    private SZ_TC_05 _tc05;
    private bool _isCanRotate { get; set; }
    public bool isCurrect { get; private set; }

    private Transform _rotateImg;
    private Button _clickButton;

    private GameObject _lightCurrect;
    private GameObject _lightError;

    public void InitMoudle(int _setCurrentIndex, int _setCurrectIndex, int _setPerRotateValue,int _id,SZ_TC_05 _tc)
    {
        moduleID = _id;
        
        _isCanRotate = true;

        _tc05 = _tc;
        // Expects child 0 to be the rotating image, children 1 and 2 the correct and error lights,
        // and a Button on this object.
        _rotateImg = transform.GetChild(0);
        
        _clickButton = GetComponent<Button>();

        _lightCurrect = transform.GetChild(1).gameObject;
        _lightError = transform.GetChild(2).gameObject;
        
        _clickButton?.onClick.RemoveAllListeners();
        _clickButton?.onClick.AddListener(() =>
        {
            Btn_Click();
        });

        _rotateCurrentIndex = _setCurrentIndex;
        _rotateCurrectIndex = _setCurrectIndex;
        _perRotateVlaue = _setPerRotateValue;
        
        SetRotateValueNoAni(_rotateCurrentIndex);
    }

    private void SetRotateValueNoAni(int _index)
    {
        _rotateImg.localEulerAngles = new Vector3(0, 0, _index * _perRotateVlaue);
        
        FlashFlgs();
    }
    
    public void Rotate(int _rotateCount = 1)
    {
        _isCanRotate = false;
        
        // Number of steps before the index wraps; with a step of 90, 360 % 89 gives 4, so the
        // index cycles 0–3.
        int count = 360 % (_perRotateVlaue - 1);

        // Wraps by subtracting count: with count 4, index 3 plus one step becomes 0.
        if (_rotateCurrentIndex + _rotateCount < count)
        {
            _rotateCurrentIndex += _rotateCount;
        }
        else
        {
            _rotateCurrentIndex = _rotateCurrentIndex + _rotateCount - count;
        }

        // Flags update at once from the new index, before the tween finishes, so a win check at
        // the tween's end sees the final state.
        FlashFlgs();
        
        // Rotates relative to the current angle, so the visible angle keeps growing past 360 while
        // the index wraps.
        _rotateImg.DOLocalRotate(new Vector3(0, 0, _rotateImg.localEulerAngles.z + _rotateCount * _perRotateVlaue),
            0.3f).OnComplete(() =>
        {
            _isCanRotate = true;
            // Every finishing tween re-opens the panel lock, including those of neighbour dials
            // turned by FollowRotate.
            _tc05.isCanRotate = true;
            
            if (!_tc05.isGameOver)
            {
                _tc05.GameCompelted();
            }
        });
    }

    private void FlashFlgs()
    {
        _lightError.SetActive(!(_rotateCurrentIndex == _rotateCurrectIndex));
        
        isCurrect = _rotateCurrentIndex == _rotateCurrectIndex;
    }

    private void Btn_Click(int _rotateCount = 1)
    {
        // The panel lock blocks all clicks while any turn it started is animating; the local lock
        // blocks only this dial.
        if (!_tc05.isCanRotate) return;
        
        if (!_isCanRotate) return;
        
        _tc05.isCanRotate = false;

        Rotate(_rotateCount);
        
        _tc05.FollowRotate(moduleID);
    }

    public void SetRotateVlaueAni(int _value,Action _action = null)
    {
        // Tweens to an absolute angle and refreshes the flags only afterwards, from the stored
        // index, which this method leaves unchanged.
        _rotateImg.DOLocalRotate(new Vector3(0, 0, _value),
            0.3f).OnComplete(() =>
        {
            FlashFlgs();

            _action?.Invoke();
        });
    }
}
