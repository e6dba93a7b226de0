/*
 * Creates tip UI on demand from prefabs: one shared tips canvas and three windows, each built on
 * its first request and cached for later calls. Each window getter parents a new instance under
 * the canvas, makes it fill that canvas and reads its component. It then moves the window to the
 * last sibling, so the window just requested draws above the others. The checks on the cached
 * objects use Unity's overloaded null test, so a destroyed instance is built again on the next
 * call.
 */
using UnityEngine;
public class TipsMgr : MonoSingleton<TipsMgr>
{
    #region TipsCanvas
    public GameObject tipsCanvasPref;
    private Transform TipsCanvasTran;
    private Canvas tipsCavas;
    private Transform GetTipsCanvas()
    {
        if (TipsCanvasTran == null)
        {
            TipsCanvasTran = Instantiate(tipsCanvasPref).transform;
            tipsCavas = TipsCanvasTran.GetComponent<Canvas>();
            // The camera is read once, when the canvas is built. The sorting settings put tips on
            // the "Tips" layer, and planeDistance applies when the canvas renders in Screen Space
            // - Camera.
            tipsCavas.worldCamera = Camera.main;
            tipsCavas.sortingLayerName = "Tips";
            tipsCavas.sortingOrder = 1;
            tipsCavas.planeDistance = 15;
        }
        return TipsCanvasTran;
    }
    #endregion

    #region TipsFc
    public GameObject tipsFcPref;
    private GameObject tipsFcObj;
    private Transform tipsFcTran;
    private TipsFcService tipsFcService;
    public TipsFcService GetTipsFc()
    {
        if (!tipsFcObj)
        {
            tipsFcObj = Instantiate(tipsFcPref);
            tipsFcTran = tipsFcObj.transform;
            // SetParent keeps the world transform by default, so the position, size and scale are
            // reset just after.
            tipsFcTran.SetParent(GetTipsCanvas());
            // A zero sizeDelta makes the rect match its parent when the prefab's anchors stretch
            // to the parent's corners.
            tipsFcObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            tipsFcObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            tipsFcObj.transform.localScale = Vector3.one;
            tipsFcService = tipsFcObj.GetComponent<TipsFcService>();
        }
        tipsFcTran.SetAsLastSibling();
        return tipsFcService;
    }
    #endregion

    #region VipIntroduceWindow
    public GameObject vipIntroduceWindowPref;
    private GameObject vipIntroduceWindowObj;
    private Transform vipIntroduceWindowTran;
    private VipIntroduceWindow vipIntroduceWindow;
    public VipIntroduceWindow GetVipIntroduceWindow()
    {
        if (!vipIntroduceWindowObj)
        {
            vipIntroduceWindowObj = Instantiate(vipIntroduceWindowPref);
            vipIntroduceWindowTran = vipIntroduceWindowObj.transform;
            vipIntroduceWindowTran.SetParent(GetTipsCanvas());
            vipIntroduceWindowObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            vipIntroduceWindowObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            vipIntroduceWindowObj.transform.localScale = Vector3.one;
            vipIntroduceWindow = vipIntroduceWindowObj.GetComponent<VipIntroduceWindow>();
        }
        vipIntroduceWindowTran.SetAsLastSibling();
        return vipIntroduceWindow;
    }

    #endregion
    #region VipTipsWindow
    public GameObject vipTipsWindowPref;
    private GameObject vipTipsWindowObj;
    private Transform vipTipsWindowTran;
    private VipTipsWindow vipTipsWindow;
    public VipTipsWindow GetVipTipsWindow()
    {
        if (!vipTipsWindowObj)
        {
            vipTipsWindowObj = Instantiate(vipTipsWindowPref);
            vipTipsWindowTran = vipTipsWindowObj.transform;
            vipTipsWindowTran.SetParent(GetTipsCanvas());
            vipTipsWindowObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            vipTipsWindowObj.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            vipTipsWindowObj.transform.localScale = Vector3.one;
            vipTipsWindow = vipTipsWindowObj.GetComponent<VipTipsWindow>();
        }
        vipTipsWindowTran.SetAsLastSibling();
        return vipTipsWindow;
    }
    #endregion
}
