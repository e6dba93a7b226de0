/*
 * Per-item data: item_id picks the expected weight, and weight is the value that gets measured.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game2_Item_YST_LS : MonoBehaviour
{
    public int item_id;
    public int weight = 5;
}
