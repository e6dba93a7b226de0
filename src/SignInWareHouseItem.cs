/*
 * Slot that shows a resource sprite with an "X count" label, hidden as a whole through its image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignInWareHouseItem : MonoBehaviour
{
    private Image img_bg;
    private Text txt_Count;
    private void Awake()
    {
        img_bg = transform.Find("_sourceImg").GetComponent<Image>();
        txt_Count = transform.Find("_sourceImg/txt").GetComponent<Text>();
    }

    public void Show(Sprite sp = null,int count = -1)
    {
        HCUtils.Show(img_bg.gameObject);
        // With a null sprite only the image is shown again; the sprite and the label keep what an
        // earlier call set.
        if(sp != null)
        {
            img_bg.sprite = sp;
            txt_Count.text = "X " + count;
            HCUtils.Show(txt_Count.gameObject);
        }
    }

    public void Hide()
    {
        HCUtils.Hide(img_bg.gameObject);
    }
}
