/*
 * Refreshes the warehouse capacity bar. It takes the saved warehouse data on first use, writes a
 * localized label with used and total capacity in shortened units, tweens the fill image to
 * used/total over 0.3 seconds, and shows the full icon once usage reaches capacity.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
public class OrderWareHourseShow : MonoBehaviour
{
    private WareHourseDataAsset _hourseDataAsset;   // 创建一个仓库数据引用
    public Image _slider;        // 仓库渲染图片
    public Text _sliderinfo;      // 仓库库存容量
                                  // 库存已满的图标
    public GameObject _fullSlider;

    public void FlashInfo()
    {
        if (_hourseDataAsset == null)
        {
            _hourseDataAsset = DataManager.Instance.localSaveStruct.WareHourseDataAsset;
        }
        var textInfoTupel = CFGMananger.Instance.GetDynamicText(30016);
        _sliderinfo.font = textInfoTupel.Item2;
        _sliderinfo.text = textInfoTupel.Item1 + HCUtils.ConventUnits_K_1(_hourseDataAsset.WarehourseUseCount()) + "/" + HCUtils.ConventUnits_K_1(_hourseDataAsset.WarehourseCount);

        // Fill is a 0–1 ratio; the float cast avoids integer division, so 750 used of 1000 gives
        // 0.75 instead of 0.
        DOTween.To(() => _slider.fillAmount,
            (xx) => _slider.fillAmount = xx,
            (float)_hourseDataAsset.WarehourseUseCount() / _hourseDataAsset.WarehourseCount,
            0.3f);

        _fullSlider.gameObject.SetActive(_hourseDataAsset.WarehourseUseCount() >= _hourseDataAsset.WarehourseCount);
    }
}
