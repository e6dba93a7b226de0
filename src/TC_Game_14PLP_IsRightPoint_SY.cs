/*
 * Answer marker that shows its Right or Mistake child and records the answer in isAnswerRight. The
 * children are found by name in Awake, so Show must run after Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TC_Game_14PLP_IsRightPoint_SY : MonoBehaviour
{
    private GameObject Right;
    private GameObject Mistake;

    public bool isAnswerRight;

    private void Awake()
    {
        Right = transform.Find("Right").gameObject;
        Mistake = transform.Find("Mistake").gameObject;
    }
    public void Show(bool isRight)
    {
        if (isRight)
        {
            isAnswerRight = true;
            HCUtils.Show(Right);
            HCUtils.Hide(Mistake);
        }
        else
        {
            isAnswerRight = false;
            HCUtils.Hide(Right);
            HCUtils.Show(Mistake);
        }
    }

}
