/*
 * Shows or hides the assigned red-dot object to match the given flag.
 */
using UnityEngine;

public class RecruitmentWindow_New_RedPointModule : MonoBehaviour
{
    public GameObject _redPointObj;

    public void InitRedPoint(bool _isshow)
    {
        _redPointObj.SetActive(_isshow);
    }
    
}
