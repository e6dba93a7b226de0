using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 二级面板: 一键甩卖的金币特效
/// The one-key-sell gold effect of the warehouse: coins fly from where they are laid out into the
/// gold counter when the player confirms the sale's reward. Hidden outside the effect.
/// </summary>
public class WareHourseDeleteWindow : MonoBehaviour
{
    public GameObject _effectObj;//特效根节点

    public List<Transform> _coins = new List<Transform>();//飞行的金币

    public Transform _goldTarget;//金币飞向的金币数值

    //金币的起始位置
    private readonly List<Vector3> _coinStartPos = new List<Vector3>();

    private Sequence _seq;

    /// <summary>
    /// Readies the effect before a sale: stops one still running, puts the coins back at their
    /// start and hides them with the layer.
    /// </summary>
    public void InitAddGoldEffect()
    {
        _seq?.Kill();
        _seq = null;

        // The coins' laid-out positions are their starts; taken once, before any flight.
        if (_coinStartPos.Count != _coins.Count)
        {
            _coinStartPos.Clear();
            for (int i = 0; i < _coins.Count; i++)
            {
                _coinStartPos.Add(_coins[i].localPosition);
            }
        }

        for (int i = 0; i < _coins.Count; i++)
        {
            _coins[i].localPosition = _coinStartPos[i];
            _coins[i].gameObject.SetActive(false);
        }
        _effectObj.SetActive(false);
    }

    /// <summary>
    /// Shows the layer and flies each coin into the gold counter in 0.6 s, 0.05 s apart; 0.1 s after
    /// the last lands the effect resets and hides.
    /// </summary>
    public void PlayAddGoldEffect()
    {
        InitAddGoldEffect();
        _effectObj.SetActive(true);

        _seq = DOTween.Sequence();
        for (int i = 0; i < _coins.Count; i++)
        {
            Transform _coin = _coins[i];
            _coin.gameObject.SetActive(true);
            _seq.Insert(i * 0.05f, _coin.DOMove(_goldTarget.position, 0.6f).SetEase(Ease.InBack));
        }
        _seq.AppendInterval(0.1f);
        _seq.OnComplete(() =>
        {
            _seq = null;
            InitAddGoldEffect();
        });
    }
}
