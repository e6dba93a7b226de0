/*
 * Holds references to a panel and its mask object, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class SouInfoWindow : MonoBehaviour
{
    public GameObject main;
    public GameObject zhezhao;
}
