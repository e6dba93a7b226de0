/*
 * A sign-in button with a get look and a finished look: Awake starts in the get look, SetBtnState
 * replaces any earlier click handler and sets the label only for non-empty info, and ShowFinishBtn
 * switches looks.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignInBtn : MonoBehaviour
{
    public Button btn_SignIn;
    public Text txt_Info;
    public GameObject obj_Get;
    public GameObject obj_Finish;


    private void Awake()
    {
        HCUtils.Show(obj_Get);
        HCUtils.Hide(obj_Finish);
    }

    public void SetFont(Font font)
    {
        txt_Info.font = font;
    }

    public void SetBtnState(UnityEngine.Events.UnityAction action,string info = "")
    {
        // Clearing first keeps exactly one handler however often the state is set.
        btn_SignIn.onClick.RemoveAllListeners();
        btn_SignIn.onClick.AddListener(action);
        
        if (!string.IsNullOrEmpty(info))
        {
            txt_Info.text = info;  
        }
    }

    public void ShowFinishBtn()
    {
        HCUtils.Hide(obj_Get);
        HCUtils.Show(obj_Finish);
    }
}
