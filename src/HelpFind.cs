/*
 * Highlights an element by moving the camera to it and darkening the screen except for a masked
 * window over its box collider. Init must run first, because it looks up the child objects and the
 * camera component. Find then kills any running sequence and places the mask on the collider. It
 * plays one timeline that pans the camera, fades in the shade, shrinks the mask, fades the shade
 * out and hides everything.
 */
using DG.Tweening;
using UnityEngine;

public class HelpFind : MonoBehaviour
{
    public enum ShadeMode
    {
        Circle,
        Diamond

    }

    public Sprite[] sprite_Mode;
    private GameObject mainObj;
    private Transform mask;
    private SpriteMask maskSp;
    private SpriteRenderer shadeSR;
    private MobileTouchCamera touchCamera;
    private Sequence amSeq;
    public void Init()
    {
        mainObj = transform.Find("main").gameObject;
        mask = transform.Find("main/mask").transform;
        maskSp = transform.Find("main/mask").GetComponent<SpriteMask>();
        shadeSR = transform.Find("main/shade").GetComponent<SpriteRenderer>();
        touchCamera = Camera.main.GetComponent<MobileTouchCamera>();
        HCUtils.Hide(mainObj);
        HCUtils.Alpha(shadeSR, 0);
    }

    public void Find(ElementContent element, ShadeMode mode = ShadeMode.Diamond)
    {
        if (amSeq!=null)
        {
            amSeq.Kill();
        }
        HCUtils.Hide(mainObj);
        // sprite_Mode needs two entries: index 0 for Circle and index 1 for Diamond.
        maskSp.sprite = mode == ShadeMode.Circle ? sprite_Mode[0] : sprite_Mode[1];
        HCUtils.Alpha(shadeSR, 0);
        mask.localScale = Vector3.zero;
        mask.position = new Vector3(element.transform.position.x, element.transform.position.y, transform.position.z) + HCUtils.ToV3(element.Box2D.offset, 0);
        Vector3 camPos = touchCamera.transform.position;
        // Subtracting the z gap keeps the camera's own depth. For an element at z 0 and a camera
        // at z -10, z ends at -10.
        Vector3 targetPos = element.transform.position - Vector3.forward * (element.transform.position.z - touchCamera.transform.position.z) + HCUtils.ToV3(element.Box2D.offset, 0);
        Vector3 targetScale = HCUtils.ToV3(element.Box2D.size, 1);
        // Leaves a margin around the box, e.g. a 2x1 collider gives a mask scale of 2.4x1.2.
        targetScale *= 1.2f;
        HCUtils.Show(mainObj);
        touchCamera.ScaleCameTo(0, 0.3f);
        amSeq = DOTween.Sequence();
        amSeq.Insert(0, DOTween.To(()=>camPos, value=>camPos=value, targetPos, 0.3f).SetEase(Ease.OutQuad).OnUpdate(() => { touchCamera.MoveCamTo(camPos); }));
        amSeq.Insert(0.3f, DOTween.To(()=>shadeSR.color, value=>shadeSR.color=value, HCUtils.SetAlphaColor(shadeSR.color, 0.5f), 0.5f));
        // The getter sets the scale to 5 when the tween starts, so the window closes in from large
        // onto the element.
        amSeq.Insert(0.3f, DOTween.To(() => mask.localScale = Vector3.one *5, value => mask.localScale = value, targetScale, 0.5f).SetEase(Ease.Linear));
        // Timeline: the pan runs 0–0.3 s, the fade-in and shrink run 0.3–0.8 s, the fade-out runs
        // 1.2–1.5 s, and then the sequence hides the object.
        amSeq.Insert(1.2f, DOTween.To(() => shadeSR.color, value => shadeSR.color = value, HCUtils.SetAlphaColor(shadeSR.color, 0), 0.3f));
        amSeq.OnComplete(() =>
        {
            HCUtils.Hide(mainObj);
        });
    }
}
