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
        /// <summary>
        /// Image does not override this empty body, so its size never follows its sprite, while
        /// Unity's Image sizes itself to the sprite's native size.
        /// </summary>
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic { }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => _override ?? sprite; set => _override = value; }
        [NonSerialized] Sprite _override;
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
        float _fill = 1;
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    public class TextGenerator
    {
        public int fontSizeUsedForBestFit { get; internal set; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public bool resizeTextForBestFit { get; }
        public int resizeTextMaxSize { get; } = 40;
        /// <summary>
        /// Always reports 14 on a fresh generator, whatever the text or rect; Unity's reports the
        /// size that its last text generation chose.
        /// </summary>
        public TextGenerator cachedTextGenerator => new TextGenerator { fontSizeUsedForBestFit = 14 };
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Image image => GetComponent<Image>();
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
        public ButtonClickedEvent onClick => m_OnClick;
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
        public ToggleGroup group { set { _group?.toggles.Remove(this); _group = value; value?.toggles.Add(this); } }
        [SerializeField] ToggleGroup _group;
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            // Turning a grouped toggle off from code leaves the group with none on here; Unity's
            // group turns it back on when no other toggle is on and switching off is not allowed.
            if (value && _group != null) foreach (var t in _group.toggles.ToList()) if (t != this && t.m_IsOn) t.Set(false, notify);
            if (notify) onValueChanged.Invoke(value);
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            // Acts as a Unity group with allowSwitchOff false, which this stub's ToggleGroup
            // cannot change: a click never turns off the toggle that is on.
            if (m_IsOn && _group != null) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;
        public float value { set => Set(value, true); }
        void Set(float v, bool notify)
        {
            v = Mathf.Clamp01(v);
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
            value = (x - rt.rect.x) / rt.rect.width;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        /// <summary>
        /// Setting text only stores the string, since this stub's InputField has no onValueChanged;
        /// Unity's text setter raises onValueChanged when the text changes.
        /// </summary>
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content { get; set; }
        public RectTransform viewport { get; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; } = new ScrollRectEvent();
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
        public float verticalNormalizedPosition { set => SetNormalized(1, value); }
        public Vector2 normalizedPosition { get => new Vector2(Normalized(0), Normalized(1)); set { SetNormalized(0, value.x); SetNormalized(1, value.y); } }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        /// <summary>
        /// Moves the content by each step's delta with no bounds, elasticity or inertia, while
        /// Unity's ScrollRect limits or springs the content back by its movement type.
        /// </summary>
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
    public abstract class LayoutGroup : UIBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv1;
    }

    /// <summary>Holds the vertices a mesh effect edits; nothing is drawn, so a graphic starts with none.</summary>
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> stream = new List<UIVertex>();
        public VertexHelper() { }
        /// <summary>
        /// Ignores the mesh and starts with no vertices; Unity's constructor reads the mesh's
        /// vertices.
        /// </summary>
        public VertexHelper(Mesh m) { }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(this.stream); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) => stream.AddRange(verts);
        public void Clear() => stream.Clear();
        /// <summary>
        /// Writes nothing into the mesh, while Unity's FillMesh writes the held vertices into it.
        /// </summary>
        public void FillMesh(Mesh mesh) { }
        public void Dispose() { }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
        public virtual void ModifyMesh(Mesh mesh) { }
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor { get; } = new Color(0, 0, 0, 0.5f);
        public Vector2 effectDistance { get; } = new Vector2(1, -1);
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
                c.a = (byte)(c.a * verts[i].color.a / 255);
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
}
