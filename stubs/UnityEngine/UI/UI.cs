// Stand-in for UnityEngine.UI: graphics hold their values and draw nothing; selectables react to
// the pointer events that StandIn sends.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
        public virtual bool Raycast(Vector2 sp, Camera eventCamera) => true;
    }

    public class MaskableGraphic : Graphic { }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => _override ?? sprite; set => _override = value; }
        [NonSerialized] Sprite _override;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
        float _fill = 1;
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public float lineSpacing { get; set; } = 1;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public TextGenerator cachedTextGenerator => new TextGenerator { fontSizeUsedForBestFit = fontSize };
        /// <summary>A fixed-width layout: half the font size per character, longest line.</summary>
        public float preferredWidth => (m_Text ?? "").Split('\n').Max(l => l.Length) * fontSize * 0.5f;
        public float preferredHeight => (m_Text ?? "").Split('\n').Length * fontSize * lineSpacing;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image ?? GetComponent<Image>(); set => targetGraphic = value; }
        public virtual bool IsInteractable() => m_Interactable && !GetComponentsInParent().Any(g => !g.interactable);
        IEnumerable<CanvasGroup> GetComponentsInParent()
        {
            for (var t = transform; t != null; t = t.parent) foreach (var g in t.gameObject.GetComponents<CanvasGroup>()) yield return g;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group { get => _group; set { _group?.toggles.Remove(this); _group = value; value?.toggles.Add(this); } }
        [SerializeField] ToggleGroup _group;
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (value && _group != null) foreach (var t in _group.toggles.ToList()) if (t != this && t.m_IsOn) t.Set(false, notify);
            if (notify) onValueChanged.Invoke(value);
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_IsOn && _group != null && !_group.allowSwitchOff) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
    }

    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public float value { get => m_Value; set => Set(value, true); }
        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
        public virtual void OnPointerDown(PointerEventData eventData) => UpdateDrag(eventData);
        public virtual void OnDrag(PointerEventData eventData) => UpdateDrag(eventData);
        /// <summary>
        /// The value from the pointer's place along the slider, left to right: the slider's own rect stands for the area
        /// its handle moves in, and screen pixels count as the canvas's units (as ScrollRect takes a drag).
        /// </summary>
        void UpdateDrag(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || !(transform is RectTransform rt) || rt.rect.width <= 0) return;
            float x = eventData.position.x - Camera.main.WorldToScreenPoint(transform.position).x;
            value = Mathf.Lerp(minValue, maxValue, (x - rt.rect.x) / rt.rect.width);
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public string text { get => m_Text; set { if (m_Text == value) return; m_Text = value ?? ""; onValueChanged.Invoke(m_Text); } }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        RectTransform View => viewport != null ? viewport : transform as RectTransform;
        float Normalized(int axis)
        {
            if (content == null || View == null) return 0;
            float hidden = content.rect.size[axis] - View.rect.size[axis];
            if (hidden <= 0) return 0;
            float offset = axis == 0 ? -content.anchoredPosition.x : content.anchoredPosition.y;
            return Mathf.Clamp01(axis == 0 ? offset / hidden : 1 - offset / hidden);
        }
        void SetNormalized(int axis, float v)
        {
            if (content == null || View == null) return;
            float hidden = Math.Max(0, content.rect.size[axis] - View.rect.size[axis]);
            Vector2 p = content.anchoredPosition;
            if (axis == 0) p.x = -v * hidden; else p.y = (1 - v) * hidden;
            content.anchoredPosition = p;
            onValueChanged.Invoke(normalizedPosition);
        }
        public float horizontalNormalizedPosition { get => Normalized(0); set => SetNormalized(0, value); }
        public float verticalNormalizedPosition { get => Normalized(1); set => SetNormalized(1, value); }
        public Vector2 normalizedPosition { get => new Vector2(Normalized(0), Normalized(1)); set { SetNormalized(0, value.x); SetNormalized(1, value.y); } }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector2 d = eventData.delta;
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0, vertical ? d.y : 0);
            onValueChanged.Invoke(normalizedPosition);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class GraphicRaycaster : UIBehaviour { }
    public class Mask : UIBehaviour { }
    public abstract class LayoutGroup : UIBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv0, uv1;
        public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    /// <summary>Holds the vertices a mesh effect edits; nothing is drawn, so a graphic starts with none.</summary>
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> stream = new List<UIVertex>();
        public VertexHelper() { }
        public VertexHelper(Mesh m) { }
        public int currentVertCount => stream.Count;
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(this.stream); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) => stream.AddRange(verts);
        public void Clear() => stream.Clear();
        public void FillMesh(Mesh mesh) { }
        public void Dispose() { }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
        public virtual void ModifyMesh(Mesh mesh) { }
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
        public bool useGraphicAlpha { get; set; } = true;
        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int needed = verts.Count + end - start;
            if (verts.Capacity < needed) verts.Capacity = needed;
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                verts.Add(v);
                v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
                Color32 c = color;
                if (useGraphicAlpha) c.a = (byte)(c.a * verts[i].color.a / 255);
                v.color = c;
                verts[i] = v;
            }
        }
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            var output = new List<UIVertex>();
            vh.GetUIVertexStream(output);
            ApplyShadowZeroAlloc(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(output);
        }
    }

    public class Outline : Shadow { }
}
