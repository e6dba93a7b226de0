/*
 * Base element component that finds the "main" child, its "content" ElementContent and its
 * "chatPos" transform on first access and caches them. It also exposes the content sprite and that
 * sprite's scaled size.
 */
using UnityEngine;

public class IElmement : MonoBehaviour
{
    public bool isTopElement;
    private GameObject mainObj;
    private ElementContent elementContent;
    private Transform chatPos;
    public virtual void Awake()
    {
        // Copies isTopElement into isTcElementContent during Awake, before other code reads the
        // element.
        ElementContent.isTcElementContent = isTopElement;
    }
    public GameObject MainObj
    {
        get
        {
            if (mainObj == null)
            {
                mainObj = transform.Find("main").gameObject;
            }
            return mainObj;
        }
    }

    public ElementContent ElementContent
    {
        get
        {
            if (elementContent == null)
            {
                elementContent = MainObj.transform.Find("content").GetComponent<ElementContent>();
            }
            return elementContent;
        }
    }

    public Transform ChatPos
    {
        get
        {
            if (chatPos == null)
            {
                chatPos = MainObj.transform.Find("chatPos").transform;
            }
            return chatPos;
        }
    }

    public Sprite ElementSprite
    {
        get
        {
            return ElementContent.SprteR.sprite;
        }
        set
        {
            ElementContent.SprteR.sprite = value;
        }
    }

    public Vector2 ELementSpriteSize
    {
        get
        {
            // The result is in sprite pixels times this object's local scale, e.g. 100x50 at scale
            // 2 gives 200x100. Parent scale is not included.
            return new Vector2(ElementContent.SprteR.sprite.rect.width * transform.localScale.x, ElementContent.SprteR.sprite.rect.height * transform.localScale.y);
        }
    }

}
