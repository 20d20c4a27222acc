using System;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Small builders for the scenes' objects: the parts a scene file would hold, made in code.
    /// Art is blank.
    /// </summary>
    public static class Ui
    {
        public static GameObject Obj(string name, Transform parent, bool active = true)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.SetActive(active);
            return g;
        }

        public static T Add<T>(this GameObject g) where T : Component { return g.AddComponent<T>(); }

        /// <summary>A label; with a vocab key its text is that word (OnSwitchLang).</summary>
        public static UILabel Label(Transform parent, string name, string text = "", string vocab = null)
        {
            GameObject g = Obj(name, parent);
            UILabel label = g.Add<UILabel>();
            label.text = text;
            if (vocab != null) g.Add<OnSwitchLang>().description = vocab;
            return label;
        }

        /// <summary>A clickable labelled object; the callback runs on its click (UIButton).</summary>
        public static GameObject Button(Transform parent, string name, string vocab, EventDelegate.Callback click = null)
        {
            GameObject g = Label(parent, name, name, vocab).gameObject;
            g.Add<BoxCollider>();
            if (click != null) g.Add<UIButton>().onClick.Add(new EventDelegate(click));
            return g;
        }

        /// <summary>A button whose click calls a method of a component by name, so that copies made from a prefab call their own.</summary>
        public static GameObject Button(Transform parent, string name, string vocab, MonoBehaviour target, string method, params object[] args)
        {
            GameObject g = Button(parent, name, vocab);
            g.Add<UIButton>().onClick.Add(new EventDelegate(target, method, args));
            return g;
        }

        /// <summary>A text input with its label as child 0.</summary>
        public static UIInput Input(Transform parent, string name, string value = "")
        {
            GameObject g = Obj(name, parent);
            g.Add<BoxCollider>();
            UIInput input = g.Add<UIInput>();
            input.label = Label(g.transform, "Label");
            input.value = value;
            return input;
        }

        public static UIToggle Toggle(Transform parent, string name, string vocab, int group = 0)
        {
            GameObject g = Label(parent, name, name, vocab).gameObject;
            g.Add<BoxCollider>();
            UIToggle toggle = g.Add<UIToggle>();
            toggle.group = group;
            return toggle;
        }

        /// <summary>A blank picture (UI2DSprite), clickable when a callback is given.</summary>
        public static UI2DSprite Picture(Transform parent, string name, EventDelegate.Callback click = null)
        {
            GameObject g = Obj(name, parent);
            UI2DSprite sprite = g.Add<UI2DSprite>();
            if (click != null)
            {
                g.Add<BoxCollider>();
                g.Add<UIButton>().onClick.Add(new EventDelegate(click));
            }
            return sprite;
        }

        public static Sprite BlankSprite(string name, int width = 64, int height = 64)
        {
            Sprite s = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        /// <summary>Hovering shows the button's word as a tip after a second (OnGuide).</summary>
        public static void Guide(GameObject tip, params GameObject[] buttons)
        {
            foreach (GameObject button in buttons)
            {
                OnGuide guide = button.Add<OnGuide>();
                guide.PrefPopupGuide = tip;
                guide.description = button.GetComponent<OnSwitchLang>().description;
                guide.addPosFromOrigin = new Vector3(0, -50, 0);
                UIEventTrigger hover = button.Add<UIEventTrigger>();
                hover.onHoverOver.Add(new EventDelegate(guide.OnBtnHover));
                hover.onHoverOut.Add(new EventDelegate(guide.OnBtnHoverOut));
            }
        }

        /// <summary>An icon button that grows under the mouse and bounces when clicked (OnHoverBtn).</summary>
        public static GameObject Icon(GameObject button)
        {
            OnHoverBtn hover = button.Add<OnHoverBtn>();
            UIEventTrigger trigger = button.Add<UIEventTrigger>();
            trigger.onHoverOver.Add(new EventDelegate(hover.OnOver));
            trigger.onHoverOut.Add(new EventDelegate(hover.OnOverOut));
            trigger.onClick.Add(new EventDelegate(hover.OnClickBtn));
            return button;
        }

        /// <summary>A hidden box that asks for a name: its component, a title, an input, and Create and Close buttons.</summary>
        public static GameObject NameBox<T>(Transform parent, Action<T, UILabel, UIInput, UIButton> wire, Func<T, EventDelegate.Callback> onCreate, Func<T, EventDelegate.Callback> onClose) where T : MonoBehaviour
        {
            GameObject g = Obj("InputBox", parent, false);
            T box = g.Add<T>();
            UILabel title = Label(g.transform, "Title");
            UIInput input = Input(g.transform, "Input");
            wire(box, title, input, Button(g.transform, "Create", "CCC_CREATE", onCreate(box)).GetComponent<UIButton>());
            Button(g.transform, "Close", "CCC_CLOSE", onClose(box));
            return g;
        }

        public static void OnChange(UIPopupList popup, Action<UIPopupList> action)
        {
            popup.onChange.Add(new EventDelegate(() => action(popup)));
        }
    }
}
