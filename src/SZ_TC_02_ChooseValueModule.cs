/*
 * Lets the player enter a five-digit guess with up and down buttons for each digit and confirm it
 * against the panel's target value. A correct guess closes the task as a success. A wrong guess
 * locks input, shows a higher-or-lower hint and hands control back to the panel. isGuessCompleted
 * locks all buttons and decides whether the hint or the confirm button is shown.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SZ_TC_02_ChooseValueModule : MonoBehaviour
{

    public Sprite[] slowOrAddFlagsSpr;

    public Button[] addVlaueButtons;
    public Button[] slowValueButtons;

    public Button comfirmButton;

    public Text[] valueShowTexs;

    public Image slowOraddImg;
    /// <summary>
    /// One digit per slot, with index 0 the most significant.
    /// </summary>
    int[] values = new int[5];

    public bool isGuessCompleted { get; private set; } = false;
    private SZ_TC_02_ChooseValuePanel _valuePanel;

    private void Awake()
    {
        for (int i = 0; i < addVlaueButtons.Length; i++)
        {
            // Copied on each pass so each listener keeps its own index.
            int _index = i;
            addVlaueButtons[_index]?.onClick.RemoveAllListeners();
            addVlaueButtons[_index]?.onClick.AddListener(() => Btn_AddVlaue(_index));

            // Indexed with the add-button count, so slowValueButtons must be at least as long.
            slowValueButtons[_index]?.onClick.RemoveAllListeners();
            slowValueButtons[_index]?.onClick.AddListener(() => Btn_SlowValue(_index));

        }

        comfirmButton?.onClick.RemoveAllListeners();
        comfirmButton?.onClick.AddListener(Btn_ClickComfirm);

    }

    public void InitMoudle(SZ_TC_02_ChooseValuePanel _pal)
    {
        _valuePanel = _pal;
        // Passing the module's own array rewrites each digit with its current value and unlocks
        // input.
        ResetModule(values);



        FLashAddOrSlowFlag(null);
    }


    public void ResetModule(int[] _setvalues = null)
    {

        isGuessCompleted = false;
        // Null or empty input only unlocks; otherwise the first five entries are copied, so a
        // shorter array throws.
        if (_setvalues == null || _setvalues.Length == 0)
            return;
        for (int i = 0; i < values.Length; i++)
        {
            FlashVlaueToShow(i, _setvalues[i]);
        }
    }

    public void ResetModuelValue(int[] _resetvalues)
    {

        // Shows the given digits with input locked.
        isGuessCompleted = true;
        for (int i = 0; i < values.Length; i++)
        {
            FlashVlaueToShow(i, _resetvalues[i]);
        }
    }

    private void Btn_AddVlaue(int _index)
    {
        if (isGuessCompleted)
            return;

        // Wraps 9 round to 0; the down button wraps 0 round to 9.
        if (values[_index] < 9)
        {
            values[_index] += 1;
        }
        else
        {
            values[_index] = 0;

        }
        FlashVlaueToShow(_index);
    }

    private void Btn_SlowValue(int _index)
    {
        if (isGuessCompleted)
            return;

        if (values[_index] > 0)
        {
            values[_index] -= 1;

        }
        else
        {
            values[_index] = 9;
        }

        FlashVlaueToShow(_index);

    }

    private void Btn_ClickComfirm()
    {
        if (isGuessCompleted)
            return;

        // Locked before comparing so a second press cannot compare again.
        isGuessCompleted = true;

        CompareVlaue();
    }

    /// <summary>
    /// 刷新显示值
    /// </summary>
    /// <param name="_index"></param>

    private void FlashVlaueToShow(int _index)
    {
        valueShowTexs[_index].text = values[_index].ToString();
    }

    private void FlashVlaueToShow(int _index, int _value)
    {
        values[_index] = _value;
        valueShowTexs[_index].text = values[_index].ToString();
    }

    /// <summary>
    /// 刷新大小提示
    /// </summary>
    /// <param name="_isbigger"></param>
    private void FLashAddOrSlowFlag(Action _showendAction, bool _isbigger = false)
    {
        // Sprite 1 when the guess is higher than the target, sprite 0 otherwise.
        slowOraddImg.overrideSprite = slowOrAddFlagsSpr[_isbigger ? 1 : 0];
        slowOraddImg.gameObject.SetActive(isGuessCompleted);
        comfirmButton.gameObject.SetActive(!isGuessCompleted);

        // Pops from double size down to 0.485 over 0.2 s; the callback runs at once, not after the
        // tween.
        slowOraddImg.transform.localScale = new Vector3(2, 2, 0);
        slowOraddImg.transform.DOScale(0.485f, 0.2f).SetEase(Ease.InOutBack);
        _showendAction?.Invoke();
    }

    int GetPlayerInputVlaue()
    {
        int _value = 0;

        for (int i = 0; i < values.Length; i++)
        {
            // Digit i is weighted by 10^(4-i); for example, 1,2,0,4,5 gives 12045.
            _value += (int)(values[i] * Mathf.Pow(10, (4 - i) * 1));
            Debug.Log(_value);
        }

        return _value;


    }

    private void CompareVlaue()
    {
        // itemVlaue must parse as an integer; otherwise an error is logged and input stays locked.
        if (int.TryParse(_valuePanel.itemVlaue, out int _curruntvlaue))
        {
            int _playeVlaue = GetPlayerInputVlaue();

            if (_curruntvlaue == _playeVlaue)
            {
                _valuePanel.ManualCloseTaskSuccess();
            }
            else
            {
                isGuessCompleted = true;
                // _isbigger is true when the guess is above the target; CorrectParams runs after
                // the hint has been set.
                FLashAddOrSlowFlag(_valuePanel.CorrectParams, _curruntvlaue < _playeVlaue);
            }


        }
        else
        {
            Debug.LogError("字符串有误");
        }

    }

}
