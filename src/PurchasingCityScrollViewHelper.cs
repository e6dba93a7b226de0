/*
 * Lays the pages out side by side, each one canvas width wide, and sizes the content to fit all of
 * them. Each tip button moves the content with a 0.2-second tween to its page and highlights that
 * tip's first child; Start shows page 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.UI.Extensions;

/// <summary>
/// 代购城市滚动条帮助脚本
/// </summary>
public class PurchasingCityScrollViewHelper : MonoBehaviour
{
    public ScrollRect _scrollbar;

    RectTransform _scrollRec;

    [SerializeField]
    private int _curIndex;

    public List<RectTransform> _pages = new List<RectTransform>();

    public List<Transform> _tips = new List<Transform>();

    private float _downPos;

    private float _dragPos;
    private float _screenWidth;


    private void Awake()
    {
        // Caches the content RectTransform in Awake so it exists before Start's FlashCurIndex
        // tweens it.
        _scrollRec = _scrollbar.content.GetComponent<RectTransform>();
    }


    void Start()
    {
        _screenWidth = HallCanvasSize.GetCavasSize().x;
        _scrollbar.content.sizeDelta = Vector2.zero;
        for (int i = 0; i < _pages.Count; i++)
        {
                //每一页都是当前视野的大小
                _pages[i].sizeDelta = new Vector2(_screenWidth, _pages[i].sizeDelta.y);
                //依次在X方向排列
                _pages[i].anchoredPosition3D = new Vector3(i * _screenWidth, _pages[i].anchoredPosition3D.y, _pages[i].anchoredPosition3D.z);
          
        }
        //重新设置content的大小尺寸
        _scrollbar.content.sizeDelta = new Vector2(_screenWidth * _pages.Count, _scrollbar.content.sizeDelta.y);

        // Each tip needs a Button component and at least one child, which FlashTips uses as its
        // highlight. Copying i into _index gives each lambda its own page number.
        for (int i = 0; i < _tips.Count; i++)
        {
            int _index = i;
            var _button = _tips[_index].GetComponent<Button>();
            _button.onClick?.RemoveAllListeners();
            _button.onClick.AddListener(() =>
            {
                FlashCurIndex(_index);
            });
        }

        _curIndex = 0;
        FlashCurIndex(_curIndex);
    }

    public void InitHelper()
    {

    }

    private void FlashTips(int _tipsindex)
    {
        for (int i = 0; i < _tips.Count; i++)
        {
            _tips[i].GetChild(0).gameObject.SetActive(false);
        }
        _tips[_tipsindex].GetChild(0).gameObject.SetActive(true);
    }

    private void FlashCurIndex(int _indexTo)
    {
        _curIndex = _indexTo;
        // Page n sits at x = n × width, so the content moves to −n × width; for example, with a
        // width of 1080, page 2 moves to −2160.
        _scrollRec.DOAnchorPos3D(new Vector3(-_screenWidth * _curIndex, 0), 0.2f);
        FlashTips(_curIndex);
    }

    private void OnGUI()
    {
    }
}
