// Stand-in for Unity UI (UnityEngine.UI plus Canvas, CanvasGroup, RectOffset, UIVertex): state holders with their events; nothing is drawn or laid out.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public bool pixelPerfect;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public float scaleFactor = 1f;
        public bool isRootCanvas { get { var p = transform.parent; return p == null || p.GetComponentInParent<Canvas>() == null; } }
        public Canvas rootCanvas { get { var all = GetComponentsInParent<Canvas>(true); return all.Length > 0 ? all[all.Length - 1] : this; } }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0, uv1;
        public static UIVertex simpleVert = new UIVertex { color = new Color32(255, 255, 255, 255), normal = new Vector3(0, 0, -1) };
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();
        public int currentVertCount { get { return verts.Count; } }
        public int currentIndexCount { get { return indices.Count; } }
        public void Clear() { verts.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) { verts.Add(v); }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { var v = UIVertex.simpleVert; v.position = position; v.color = color; v.uv0 = uv0; verts.Add(v); }
        public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); foreach (int i in indices) stream.Add(verts[i]); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { foreach (var v in verts) { indices.Add(this.verts.Count); this.verts.Add(v); } }
        public void Dispose() { }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        protected Color m_Color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public virtual Texture mainTexture { get { return null; } }
        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = m_Color; c.a = alpha; m_Color = c; }
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { m_Color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, m_Color.a); }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Text : MaskableGraphic
    {
        static readonly Regex tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");
        protected string m_Text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public float lineSpacing = 1f;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public bool supportRichText = true;
        public bool resizeTextForBestFit;
        public bool alignByGeometry;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        // Estimated metrics: CJK characters a full em wide, others about half; lines 1.15 em high.
        string Plain { get { return supportRichText ? tags.Replace(m_Text, "") : m_Text; } }
        float Width(string line) { float w = 0; foreach (char c in line) w += fontSize * (c >= 0x2E80 ? 1f : 0.55f); return w; }
        public virtual float preferredWidth { get { float w = 0; foreach (var l in Plain.Split('\n')) w = Math.Max(w, Width(l)); return w; } }
        public virtual float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0) return 0f;
                float box = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (var l in Plain.Split('\n'))
                    lines += horizontalOverflow == HorizontalWrapMode.Wrap && box > 0f ? Math.Max(1, (int)Math.Ceiling(Width(l) / box)) : 1;
                return lines * fontSize * 1.15f * lineSpacing;
            }
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;
        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        public bool fillClockwise = true;
        public bool fillCenter = true;
        public bool preserveAspect;
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
        public override void SetNativeSize()
        {
            var s = overrideSprite;
            if (s != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public override Texture mainTexture { get { return texture; } }
        public override void SetNativeSize() { if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            foreach (var g in GetComponentsInParent<CanvasGroup>())
            {
                if (g.enabled && !g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
        public virtual void Select() { EventSystem.current?.SetSelectedGameObject(gameObject); }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData == null || eventData.button == PointerEventData.InputButton.Left) Press(); }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff;
        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }
        public void NotifyToggleOn(Toggle toggle) { foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false; }
        public bool AnyTogglesOn() { return toggles.Exists(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.FindAll(t => t.isOn); }
        public void SetAllTogglesOff() { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (var t in toggles.ToArray()) t.isOn = false; allowSwitchOff = keep; }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool m_IsOn;
        ToggleGroup m_Group;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group?.UnregisterToggle(this); m_Group = value; if (value != null) { value.RegisterToggle(this); if (m_IsOn) value.NotifyToggleOn(this); } }
        }
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.AnyTogglesOn() && !HasOtherOn()) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.NotifyToggleOn(this);
            if (notify) onValueChanged.Invoke(value);
        }
        bool HasOtherOn() { foreach (var t in m_Group.ActiveToggles()) if (t != this) return true; return false; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnSubmit(BaseEventData eventData) { OnPointerClick(null); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float m_Value;
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public RectTransform fillRect, handleRect;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value { get { return m_Value; } set { Set(value, true); } }
        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, m_Value); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }
        public void SetValueWithoutNotify(float input) { Set(input, false); }
        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        float m_Value;
        public float size = 0.2f;
        public int numberOfSteps;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value
        {
            get { return m_Value; }
            set { float v = Mathf.Clamp01(value); if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public int characterLimit;
        public ContentType contentType;
        public LineType lineType;
        public bool readOnly;
        public Text textComponent;
        public Graphic placeholder;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public bool isFocused { get; private set; }
        public string text { get { return m_Text; } set { SetText(value, true); } }
        public void SetTextWithoutNotify(string input) { SetText(input, false); }
        void SetText(string value, bool notify)
        {
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', value.Length) : value;
            if (notify) onValueChanged.Invoke(value);
        }
        public void ActivateInputField() { isFocused = true; }
        public void DeactivateInputField() { if (!isFocused) return; isFocused = false; onEndEdit.Invoke(m_Text); }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 m_Normalized = new Vector2(0f, 1f);
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
        public MovementType movementType = MovementType.Elastic;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public float scrollSensitivity = 1f;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public Vector2 normalizedPosition { get { return m_Normalized; } set { if (m_Normalized == value) return; m_Normalized = value; onValueChanged.Invoke(value); } }
        public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { normalizedPosition = new Vector2(value, m_Normalized.y); } }
        public float verticalNormalizedPosition { get { return m_Normalized.y; } set { normalizedPosition = new Vector2(m_Normalized.x, value); } }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
        public float scaleFactor = 1f;
        public float referencePixelsPerUnit = 100f;
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }
        public abstract void ModifyMesh(VertexHelper vh);
        public virtual void ModifyMesh(Mesh mesh) { }
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;
        public override void ModifyMesh(VertexHelper vh) { }
    }

    public class Outline : Shadow { }

    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }

    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true, childForceExpandHeight = true;
        public bool childControlWidth = true, childControlHeight = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public Corner startCorner;
        public Axis startAxis;
        public Constraint constraint;
        public int constraintCount = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
