using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仓库页面生成帮助
/// Lays the warehouse stock out on pages of slots: each specialty held (count above 0) takes one
/// slot, in id order, so a city's specialties sit together; the slots left over stay empty. One
/// page shows at a time and the page buttons switch between them.
/// </summary>
public class WareHoursePagesHelper : MonoBehaviour
{
    /// <summary>
    /// The pages; a page's slots are the WareWoodModules under it, in hierarchy order. When the
    /// stock needs more slots, pages are cloned from the first.
    /// </summary>
    [Header("页面")]
    public List<Transform> _pages = new List<Transform>();

    /// <summary>
    /// One button per page; its first child marks the page shown. Cloned from the first when pages
    /// are added.
    /// </summary>
    [Header("翻页按钮")]
    public List<Button> _pageButtons = new List<Button>();

    private WareHourseWindow _hourseWindow;

    //所有页面的格子，按页排列
    private readonly List<WareWoodModule> _modules = new List<WareWoodModule>();

    //每一页格子的起始下标
    private readonly List<int> _pageStarts = new List<int>();

    private int _curPage;

    /// <summary>
    /// Rebuilds every page from the window's warehouse data: slots are emptied, then filled with the
    /// held specialties in id order; pages with nothing on them (after the first) are hidden.
    /// </summary>
    public void InitHelper(WareHourseWindow _window)
    {
        _hourseWindow = _window;

        //仓库中持有的特产
        List<int> _ids = new List<int>();
        List<int> _counts = new List<int>();
        List<int> _woods = _hourseWindow._wareHourseData.CurObtainWoodsCount;
        for (int i = 0; i < _woods.Count; i++)
        {
            if (_woods[i] > 0)
            {
                _ids.Add(i);
                _counts.Add(_woods[i]);
            }
        }

        CollectModules();

        // Clones pages until every held specialty has a slot; a first page with no slots cannot grow.
        while (_modules.Count < _ids.Count && _pages.Count > 0 && SlotCount(0) > 0)
        {
            AddPage();
            CollectModules();
        }

        for (int i = 0; i < _modules.Count; i++)
        {
            _modules[i].InitItem(_hourseWindow);
        }
        for (int i = 0; i < _ids.Count && i < _modules.Count; i++)
        {
            _modules[i].SetWoodData(_ids[i], _counts[i]);
        }

        BindPageButtons();
        // Stays on the page shown, or the last one still in use.
        ShowPage(_curPage);
    }

    /// <summary>
    /// 点击指定格子: selects the slot at that index, counted across pages, without the click
    /// sound, and turns to its page. An empty slot leaves the selection and info as they are.
    /// </summary>
    public void ClickFingerPageItemModule(int _index)
    {
        if (_index < 0 || _index >= _modules.Count)
        {
            return;
        }

        ShowPage(PageOfSlot(_index));
        _modules[_index].Btn_Click(false);
    }

    /// <summary>
    /// Lists the slots of all pages in page order and where each page's slots start.
    /// </summary>
    private void CollectModules()
    {
        _modules.Clear();
        _pageStarts.Clear();
        for (int i = 0; i < _pages.Count; i++)
        {
            _pageStarts.Add(_modules.Count);
            _modules.AddRange(_pages[i].GetComponentsInChildren<WareWoodModule>(true));
        }
    }

    private int SlotCount(int _page)
    {
        int _end = _page + 1 < _pageStarts.Count ? _pageStarts[_page + 1] : _modules.Count;
        return _end - _pageStarts[_page];
    }

    /// <summary>
    /// Clones the first page, and the first page button when there is one, beside the originals.
    /// </summary>
    private void AddPage()
    {
        Transform _page = Instantiate(_pages[0], _pages[0].parent, false);
        _page.localScale = _pages[0].localScale;
        _pages.Add(_page);

        if (_pageButtons.Count > 0)
        {
            Button _button = Instantiate(_pageButtons[0], _pageButtons[0].transform.parent, false);
            _button.transform.localScale = _pageButtons[0].transform.localScale;
            _pageButtons.Add(_button);
        }
    }

    /// <summary>
    /// Pages in use: the first, and every later page whose first slot holds a specialty.
    /// </summary>
    private int UsedPageCount()
    {
        int _count = 1;
        for (int i = 1; i < _pages.Count; i++)
        {
            if (SlotCount(i) > 0 && _modules[_pageStarts[i]].ItemIsFull())
            {
                _count = i + 1;
            }
        }
        return _count;
    }

    private int PageOfSlot(int _index)
    {
        int _page = 0;
        for (int i = 0; i < _pageStarts.Count; i++)
        {
            if (_pageStarts[i] <= _index && SlotCount(i) > 0)
            {
                _page = i;
            }
        }
        return _page;
    }

    private void BindPageButtons()
    {
        // _page is copied per iteration so each listener keeps its own page number.
        for (int i = 0; i < _pageButtons.Count; i++)
        {
            int _page = i;
            _pageButtons[i].onClick.RemoveAllListeners();
            _pageButtons[i].onClick.AddListener(() =>
            {
                Singleton<AudioSourceManager>.Instance.PlayButtonAudioClip();
                ShowPage(_page);
            });
        }
    }

    /// <summary>
    /// Shows that page only; the buttons of unused pages are hidden and the shown page's button is
    /// marked.
    /// </summary>
    private void ShowPage(int _page)
    {
        if (_pages.Count == 0)
        {
            return;
        }
        int _used = UsedPageCount();
        _curPage = Mathf.Clamp(_page, 0, _used - 1);

        for (int i = 0; i < _pages.Count; i++)
        {
            _pages[i].gameObject.SetActive(i == _curPage);
        }
        for (int i = 0; i < _pageButtons.Count; i++)
        {
            // A single page needs no buttons.
            _pageButtons[i].gameObject.SetActive(_used > 1 && i < _used);
            if (_pageButtons[i].transform.childCount > 0)
            {
                _pageButtons[i].transform.GetChild(0).gameObject.SetActive(i == _curPage);
            }
        }
    }
}
