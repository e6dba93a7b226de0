/*
 * Sets a tip's font and two-line text. Each line is a configured label followed by one of the
 * first two passed strings, so at least two strings are needed.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 订单提示信息项
/// </summary>
public class OrderTipsInfoItem : MonoBehaviour , IPoolItem
{
    public Text _infoTex;

    public void InitItem(params string[]  _infostrs)
    {
        var tuple=MonoSingleton<CFGMananger>.Instance.GetDynamicText(30017,30018);
        _infoTex.font= tuple.Item2;
        _infoTex.text = tuple.Item1[0]+_infostrs[0]+"\n"+tuple.Item1[1] + _infostrs[1];
    }
}
