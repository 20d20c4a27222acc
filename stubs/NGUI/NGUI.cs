// Stand-in for the NGUI plug-in (widgets, labels, inputs, toggles, buttons, popup lists, scroll
// views, tables, EventDelegate): a plain headless replacement written from the scripts' calls.
// Nothing is drawn; the console (UnityEngine.Player) shows and drives these components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class EventDelegate : EventDelegateBase
{
    public delegate void Callback();
    public Callback callback;
    public MonoBehaviour target;
    public string methodName;
    public object[] parameters;

    public EventDelegate(Callback call) { callback = call; }
    /// <summary>Calls a method of a component by name, as an inspector-wired NGUI delegate does; Instantiate points it at the clone.</summary>
    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }

    public void Execute()
    {
        if (callback != null) { Player.Safe(() => callback()); return; }
        if (target == null) return;
        System.Reflection.MethodInfo m = (parameters?.Length ?? 0) == 0 ? Player.FindMethod(target.GetType(), methodName, null)
            : target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == parameters.Length);
        object result = Player.Safe(() => m.Invoke(target, parameters ?? new object[0]));
        if (result is System.Collections.IEnumerator e) target.StartCoroutine(e);
    }

    public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); list.Add(new EventDelegate(call)); }
    public static void Execute(List<EventDelegate> list) { foreach (EventDelegate d in list.ToList()) d.Execute(); }
}

public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public int absolute;
        /// <summary>
        /// The relative argument is dropped here and only the target and a rounded absolute offset
        /// are kept, unlike NGUI, whose AnchorPoint.Set also stores the relative factor.
        /// </summary>
        public void Set(Transform t, float rel, float abs) { target = t; absolute = Mathf.RoundToInt(abs); }
    }

    public int width = 100;
    public int height = 100;
    public int depth;
    public Color color = Color.white;
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();

    public float alpha { get { return color.a; } set { color.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    /// <summary>The nearest widget above this one.</summary>
    public UIWidget parent { get { return transform.parent == null ? null : transform.parent.GetComponentInParent<UIWidget>(); } }
    public void ResetAnchors() { }
    /// <summary>Places the widget by its top anchor's target: below it by the absolute offset.</summary>
    public void UpdateAnchors()
    {
        // Only the top anchor counts here, and only on y, as the target's world y plus the
        // absolute offset; the bottom anchor and every relative factor are ignored, unlike NGUI,
        // which resolves each anchored side of the widget.
        if (topAnchor.target != null)
            transform.position = new Vector3(transform.position.x, topAnchor.target.position.y + topAnchor.absolute, transform.position.z);
    }
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public int fontSize = 28;
    [SerializeField] string mText = string.Empty;
    /// <summary>The text; the width grows with it and the height with its lines.</summary>
    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? string.Empty;
            // The size is an estimate, not a measurement: each character counts as half the font
            // size and each line as one font size, and the width never shrinks. For "ab\nabcd" at
            // 28, the width stays at max(100, 4*28/2 = 56) = 100 and the height becomes 2*28 = 56.
            // NGUI sizes labels from the font and overflow mode instead.
            string[] lines = mText.Split('\n');
            width = Math.Max(width, lines.Max(l => l.Length) * fontSize / 2);
            height = lines.Length * fontSize;
        }
    }
    internal protected override string Describe() { return "\"" + text + "\"" + (alpha < 1 ? " (alpha " + alpha.ToString("0.##") + ")" : ""); }
}

public class UISprite : UIWidget { }

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public override void MakePixelPerfect()
    {
        if (sprite2D != null) { width = (int)sprite2D.rect.width; height = (int)sprite2D.rect.height; }
    }
    /// <summary>The picture's size and, when not white, its colour (the scripts colour buttons to show a state).</summary>
    internal protected override string Describe()
    {
        string tint = color == Color.white ? "" : "(colour " + color + ")";
        return ((sprite2D == null ? "" : "[picture " + (int)sprite2D.rect.width + "x" + (int)sprite2D.rect.height + " shown " + width + "x" + height + "] ") + tint).Trim();
    }
}

public class UIInput : MonoBehaviour, ITypeable
{
    public UILabel label;
    public bool isSelected;
    public bool selectAllTextOnFocus = true;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mValue = string.Empty;

    /// <summary>Setting the value also sets the label's text and fires onChange when it changes.</summary>
    public string value { get { return mValue; } set { Set(value, true); } }
    public void Set(string v, bool notify)
    {
        v = v ?? string.Empty;
        bool changed = v != mValue;
        mValue = v;
        if (label != null) label.text = v;
        if (changed && notify) EventDelegate.Execute(onChange);
    }
    public void Type(string text) { isSelected = true; value = text; }
    internal protected override string Describe() { return "[input \"" + value + "\"]"; }
}

public class UIToggle : MonoBehaviour
{
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool mValue;

    public bool value { get { return mValue; } set { Set(value, true); } }
    /// <summary>In a group, switching one on first switches the others off, each firing its onChange.</summary>
    public void Set(bool state, bool notify)
    {
        if (state == mValue) return;
        if (state && group != 0)
            foreach (UIToggle t in UnityEngine.Object.FindObjectsOfType<UIToggle>())
                if (t != this && t.group == group && t.mValue) t.Set(false, notify);
        mValue = state;
        if (notify) EventDelegate.Execute(onChange);
    }
    void OnClick()
    {
        if (mValue && group != 0) return;
        value = !mValue;
    }
    internal protected override string Describe() { return "[toggle " + (mValue ? "on" : "off") + "]"; }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    /// <summary>
    /// There is no enabled check, so every OnClick runs the list, and current goes back to the
    /// previous button rather than null, whereas NGUI skips a disabled button.
    /// </summary>
    void OnClick() { UIButton prev = current; current = this; EventDelegate.Execute(onClick); current = prev; }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onHoverOver = new List<EventDelegate>();
    public List<EventDelegate> onHoverOut = new List<EventDelegate>();
    void OnClick() { EventDelegate.Execute(onClick); }
    void OnHover(bool over) { EventDelegate.Execute(over ? onHoverOver : onHoverOut); }
}

public class UIPopupList : MonoBehaviour, ISelectable
{
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string mSelected;

    public void AddItem(string text) { AddItem(text, null); }
    public void AddItem(string text, object data) { items.Add(text); itemData.Add(data); }
    public void Clear() { items.Clear(); itemData.Clear(); }

    /// <summary>The chosen item's text; setting it from code notifies when it changes it.</summary>
    public string value
    {
        get { return mSelected; }
        set { if (value != mSelected) { mSelected = value; Notify(); } }
    }
    public object data
    {
        get { int i = items.IndexOf(mSelected); return i >= 0 && i < itemData.Count ? itemData[i] : null; }
    }
    void Notify() { EventDelegate.Execute(onChange); }
    void Start() { if (items.Count > 0 && string.IsNullOrEmpty(mSelected)) value = items[0]; }
    /// <summary>A person's choice: always notifies.</summary>
    public bool Choose(string item)
    {
        if (!items.Contains(item)) return false;
        mSelected = item;
        Notify();
        return true;
    }
    internal protected override string Describe() { return "[popup \"" + mSelected + "\" items: " + string.Join(" | ", items) + "]"; }
}

public class UIScrollablePopupList : UIPopupList { }

public class UIScrollView : MonoBehaviour
{
    public Vector3 currentMomentum;
    /// <summary>
    /// Only the momentum is cleared; NGUI's ResetPosition also moves the content back to its start.
    /// </summary>
    public void ResetPosition() { currentMomentum = Vector3.zero; }
    public void MoveRelative(Vector3 v) { transform.localPosition += v; }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
    /// <summary>
    /// GetViewSize returns this field, which is 1920x1080 unless it is set, rather than the panel's
    /// clip size as in NGUI.
    /// </summary>
    public Vector2 viewSize = new Vector2(1920, 1080);
    public Vector2 GetViewSize() { return viewSize; }
}

public class UITable : MonoBehaviour
{
    public int padding;
    /// <summary>Stacks the active children from the top, each below the one before.</summary>
    public void Reposition()
    {
        float y = 0;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(0, y, 0);
            UIWidget w = t.GetComponent<UIWidget>();
            // Rows stack in one column in child order, each stepping down by its widget height, or
            // by 50 without a widget, plus padding. For example, two rows of height 40 with
            // padding 5 sit at 0 and -45. NGUI's table also handles columns, sorting and
            // direction, which are ignored here.
            y -= (w != null ? w.height : 50) + padding;
        }
    }
}

public class UIScrollBar : MonoBehaviour { public float value; }
/// <summary>
/// These are plain value fields with no onChange list, unlike NGUI's scroll bar and slider, which
/// notify when their value changes.
/// </summary>
public class UISlider : MonoBehaviour { public float value; }
