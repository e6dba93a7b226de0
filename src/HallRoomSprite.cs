/*
 * Holds the hall's sprite atlases and, in InitSprite, unpacks them into cached sprite arrays that
 * other hall code reads by index. The specialty, staff, order-head and souvenir-head atlases are
 * looked up in _Atlases by name. The souvenir atlases are joined in list order into one list, so a
 * souvenir sprite's index depends on that order. InitSprite also initialises and then closes the
 * order, purchasing and recruitment windows, and HallRoomService calls it at the start of its
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class HallRoomSprite : MonoSingleton<HallRoomSprite>
{
    [InspectorAddTileAndStyle("纪念品图片资源", "")]
    public SpriteAtlas[] atlas_SouIcon;

    [InspectorAddTileAndStyle("纪念品发布人小头像", "")]
    public SpriteAtlas[] atlas_SouHeadIcon;
    [InspectorAddTileAndStyle("特产物图片资源", "")]
    public SpriteAtlas[] atlas_Specialty;
    [InspectorAddTileAndStyle("城市大图标图", "")]
    public SpriteAtlas[] atlas_CityIcon;
    [InspectorAddTileAndStyle("招募员工图片资源", "")]
    public SpriteAtlas[] atlas_Staff;
    [InspectorAddTileAndStyle("订单人头像资源", "")]
    public SpriteAtlas[] atlas_OrderHead;

    Sprite sp;


    string rule;

    public List<SpriteAtlas> _Atlases;
    public List<SpriteAtlas> souvenirAtlas;
    #region 图片资源汇总
    [Header("城市大图")]
    [SerializeField]
    private List<Sprite> _cityBigSprites;

    private Sprite[] specialtySprites;
    private List<Sprite> souvenirSprites;
    private Sprite[] staffSprites;
    private Sprite[] orderHeadSprites;
    private Sprite[] souHeadSprites;
    private Sprite[] tempArr;

    #endregion
    /// <summary>
    /// 获取对应的特产图片
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Sprite GetSpecialSprite(int id)
    {
        // The sprite name is the ID plus a fixed suffix, so 7 gives "7_t_160". The first atlas hit
        // in array order is returned, or null when no atlas has it. Uses the shared sp and rule
        // fields.
        rule = "_t_160";
        sp = null;

        Debug.Log("dsada" + id);
        for (int i=0;i< atlas_Specialty.Length;i++)
        {
            sp = atlas_Specialty[i].GetSprite(id + rule);
            if (sp != null)
            {
                break;
            }
        }
        return sp;
    }
    #region 返回城市背景
    /// <summary>
    /// Falls back to the first sprite when the ID is out of range, and returns null when the list
    /// is empty. A negative ID throws.
    /// </summary>
    public Sprite GetCityBg(int _bgid)
    {
        if (_bgid < _cityBigSprites.Count)
        {
            return _cityBigSprites[_bgid];
        }
        else if (_cityBigSprites.Count > 0)
        {
            return _cityBigSprites[0];
        }
        else
        {
            return null;
        }
    }
    #endregion

    #region 优秀封装
    /// <summary>
    /// Linear search by exact atlas name; the first match wins, and null is returned when none
    /// matches.
    /// </summary>
    public SpriteAtlas TryGetAltas(string _altasName)
    {
        for (int i = 0; i < _Atlases.Count; i++)
        {
            if (_Atlases[i].name.Equals(_altasName))
            {
                return _Atlases[i];
            }
        }
        return null;
    }

    #region lazy_set_get

    /// <summary>
    /// These getters return null until InitSprite fills the arrays.
    /// </summary>
    public Sprite[] _specialtySprites {
        get {
            return specialtySprites;
        }
    }

    public List<Sprite> _souvenirSprites {
        get {
            return souvenirSprites;
        }
    }

    public Sprite[] _staffSprites {
        get {
            return staffSprites;
        }
    }

    public Sprite[] _OrderHeadSprites {
        get {
            return orderHeadSprites;
        }
    }

    #endregion

    /// <summary>
    /// Any failed lookup, such as an out-of-range id, falls back to the sprite at the fixed index
    /// 42.
    /// </summary>
    public Sprite GetSouHead(int id)
    {
        try
        {
            return souHeadSprites[id];
        }
        catch
        {
            return souHeadSprites[42];
        }
    }

    public void InitSprite()
    {

        // An existing list is reused, so sprites added by earlier calls stay in it.
        souvenirSprites = souvenirSprites ?? new List<Sprite>();

        SpriteAtlas _altas_Specialty = TryGetAltas("Altas_Specialty");
        SpriteAtlas _altas_Staff = TryGetAltas("Altas_Staff");
        SpriteAtlas _altas_OrderHead = TryGetAltas("Altas_OrderHead");
        SpriteAtlas _altas_SouHead = TryGetAltas("Altas_SouHead");
        ExpandCommon.DealWithSpriteAltasOrder(ref specialtySprites, _altas_Specialty, false);

        // Each souvenir atlas is unpacked into the shared tempArr and then copied onto the end of
        // the list.
        for (int i=0;i< souvenirAtlas.Count;i++)
        {
            ExpandCommon.DealWithSpriteAltasOrder(ref tempArr, souvenirAtlas[i], false);
            souvenirSprites.AddRange(new List<Sprite>( tempArr));
        }

        ExpandCommon.DealWithSpriteAltasOrder(ref staffSprites, _altas_Staff, false);
        ExpandCommon.DealWithSpriteAltasOrder(ref orderHeadSprites, _altas_OrderHead, false);
        ExpandCommon.DealWithSpriteAltasOrder(ref souHeadSprites, _altas_SouHead, true);


        // The windows are initialised and then closed, so they start hidden.
        HallRoomBuilder.instance.GetOrderWindow(true).Init();
        HallRoomBuilder.instance.GetPurchasingWindow().Init();
        HallRoomBuilder.instance.GetRecruitmentWindow().Init();

        HallRoomBuilder.instance.GetPurchasingWindow().BtnClick_CloseWindow();
        HallRoomBuilder.instance.GetOrderWindow(true).BtnClick_CloseWindow();
        HallRoomBuilder.instance.GetRecruitmentWindow().BtnClick_CloseWindow();
    }
    #endregion
}
