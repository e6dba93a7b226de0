/*
 * On Awake, hides both entries, then shows one of them picked at random with equal odds; at least
 * two entries are needed.
 */
using UnityEngine;

public class AT_TenAndEleven_DALSAVEX : MonoBehaviour
{
    public GameObject[] tenAndeleven;
    private void Awake()
    {
        tenAndeleven[0].gameObject.Hide();
        tenAndeleven[1].gameObject.Hide();
        if (Random.Range(0, 2) == 0)
        {
            tenAndeleven[0].gameObject.Show();
        }
        else
        {
            tenAndeleven[1].gameObject.Show();
        }
    }
}
