/*
 * Base for level-choose list items. Each child part is found by a fixed child path on first access
 * and then cached, so subclasses only go through the properties. Init here only sets the target
 * sprite. Subclasses override Init, and the souvenir item also overrides the image lookup to use a
 * deeper path.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChoose_BaseItem : MonoBehaviour
{
    protected Image img_Target;
    private Button btn_Item;
    private Text txt_Title;


    protected GameObject alreadyGot_Img;
    /// <summary>
    /// The lock flag and id are not used at this level; overrides read them.
    /// </summary>
    public virtual void Init(Sprite sprite, bool isLock, int id)
    {
        Img_Target.sprite = sprite;
    }

    protected virtual Image Img_Target
    {
        get
        {
            if (img_Target == null)
            {
                img_Target = transform.Find("target").GetComponent<Image>();
            }
            // Reading the image activates its GameObject when needed, so any access through this
            // property makes the image's object active.
            if (!img_Target.isActiveAndEnabled)
            {
                img_Target.gameObject.SetActive(true);
            }
            return img_Target;
        }
    }

    protected virtual GameObject AlreadyGot_Img
    {
        get 
        {
            // Unity's overloaded null check treats a destroyed object as null, so a destroyed
            // child is looked up again by path.
            if (alreadyGot_Img == null)
            {
                alreadyGot_Img = transform.Find("AlreadyGot").gameObject;
            }
            return alreadyGot_Img;
        }
    }

    protected virtual Button Btn_Item
    {
        get
        {
            if (btn_Item == null)
            {
                btn_Item = transform.Find("btn").GetComponent<Button>();
            }
            return btn_Item;
        }
    }

    protected virtual Text Txt_Title
    {
        get
        {
            if (txt_Title == null)
            {
                txt_Title = transform.Find("txt_title").GetComponent<Text>();
            }
            return txt_Title;
        }
    }

}
