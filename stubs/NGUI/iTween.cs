// Stand-in for the iTween plug-in: each tween is a component on its object that moves the value
// linearly over its time and then sends oncomplete. A plain replacement written from the calls.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Scale, Rotate, Fade, Camera }

    Kind kind;
    Vector3 from, to;
    float fromAlpha, toAlpha, time, delay, elapsed;
    bool local, ignoreTimeScale, started;
    string oncomplete;
    GameObject oncompleteTarget;
    object oncompleteParams;
    Hashtable args;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // A trailing key without a value is dropped silently, while iTween logs an error for an
        // odd argument count.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    static float F(Hashtable h, string key, float d) { return h.ContainsKey(key) ? Convert.ToSingle(h[key]) : d; }

    static void Launch(GameObject go, Kind kind, Hashtable args, Func<iTween, Vector3> target, bool fromMode = false)
    {
        if (go == null) return;
        foreach (iTween old in go.GetComponents<iTween>()) if (old.kind == kind) { old.enabled = false; Destroy(old); }
        iTween t = go.AddComponent<iTween>();
        t.kind = kind;
        t.args = args;
        t.time = F(args, "time", 1);
        t.delay = F(args, "delay", 0);
        t.local = args.ContainsKey("islocal") && (bool)args["islocal"];
        t.ignoreTimeScale = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        t.oncomplete = args["oncomplete"] as string;
        t.oncompleteTarget = args["oncompletetarget"] as GameObject ?? go;
        t.oncompleteParams = args["oncompleteparams"];
        t.from = t.Current;
        t.to = target(t);
        if (fromMode) { Vector3 swap = t.from; t.from = t.to; t.to = swap; t.Apply(0); }
    }

    Vector3 Current
    {
        get
        {
            switch (kind)
            {
                case Kind.Move: return local ? transform.localPosition : transform.position;
                case Kind.Scale: return transform.localScale;
                case Kind.Rotate: return local ? transform.localEulerAngles : transform.eulerAngles;
                default: return Vector3.zero;
            }
        }
    }

    Vector3 Target(string vectorKey, Vector3 start)
    {
        Vector3 v = args.ContainsKey(vectorKey) ? (Vector3)args[vectorKey] : start;
        return new Vector3(F(args, "x", v.x), F(args, "y", v.y), F(args, "z", v.z));
    }

    void Apply(float t)
    {
        // Every tween here is linear, and easetype and looptype are ignored, unlike iTween, whose
        // default ease is not linear.
        Vector3 v = Vector3.Lerp(from, to, t);
        switch (kind)
        {
            case Kind.Move: if (local) transform.localPosition = v; else transform.position = v; break;
            case Kind.Scale: transform.localScale = v; break;
            case Kind.Rotate: if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
            case Kind.Fade:
                // Fade sets the alpha of every UIWidget among the children. It starts from the
                // first widget's alpha as read when the delay ends. iTween fades renderer or
                // material colours instead.
                foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
                break;
        }
    }

    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < delay) return;
        if (!started && kind == Kind.Fade) { UIWidget w = GetComponentInChildren<UIWidget>(); fromAlpha = w != null ? w.alpha : 1; }
        started = true;
        float t = time <= 0 ? 1 : (elapsed - delay) / time;
        Apply(Math.Min(t, 1));
        if (t < 1) return;
        enabled = false;
        Destroy(this);
        if (oncomplete != null && oncompleteTarget != null)
            oncompleteTarget.SendMessage(oncomplete, oncompleteParams, SendMessageOptions.DontRequireReceiver);
    }

    public static void MoveTo(GameObject go, Hashtable h) { Launch(go, Kind.Move, h, t => t.Target("position", t.from)); }
    public static void MoveTo(GameObject go, Vector3 p, float time) { MoveTo(go, Hash("position", p, "time", time)); }
    public static void MoveFrom(GameObject go, Hashtable h) { Launch(go, Kind.Move, h, t => t.Target("position", t.from), true); }
    public static void MoveFrom(GameObject go, Vector3 p, float time) { MoveFrom(go, Hash("position", p, "time", time)); }
    public static void MoveBy(GameObject go, Hashtable h)
    {
        Launch(go, Kind.Move, h, t => t.from + (h.ContainsKey("amount") ? (Vector3)h["amount"] : new Vector3(F(h, "x", 0), F(h, "y", 0), F(h, "z", 0))));
    }
    public static void ScaleTo(GameObject go, Hashtable h) { Launch(go, Kind.Scale, h, t => t.Target("scale", t.from)); }
    public static void ScaleTo(GameObject go, Vector3 s, float time) { ScaleTo(go, Hash("scale", s, "time", time)); }
    public static void ScaleFrom(GameObject go, Hashtable h) { Launch(go, Kind.Scale, h, t => t.Target("scale", t.from), true); }
    public static void ScaleFrom(GameObject go, Vector3 s, float time) { ScaleFrom(go, Hash("scale", s, "time", time)); }
    public static void RotateTo(GameObject go, Hashtable h) { Launch(go, Kind.Rotate, h, t => t.Target("rotation", t.from)); }
    public static void RotateTo(GameObject go, Vector3 r, float time) { RotateTo(go, Hash("rotation", r, "time", time)); }
    public static void RotateFrom(GameObject go, Hashtable h) { Launch(go, Kind.Rotate, h, t => t.Target("rotation", t.from), true); }
    public static void RotateFrom(GameObject go, Vector3 r, float time) { RotateFrom(go, Hash("rotation", r, "time", time)); }
    public static void FadeTo(GameObject go, Hashtable h)
    {
        // The target alpha comes from "alpha", then from "amount", and is 0 when neither key is
        // given.
        Launch(go, Kind.Fade, h, t => { t.toAlpha = F(h, "alpha", F(h, "amount", 0)); return Vector3.zero; });
    }
    public static void FadeTo(GameObject go, float alpha, float time) { FadeTo(go, Hash("alpha", alpha, "time", time)); }

    /// <summary>The camera fade draws nothing: its tweens only take their time.</summary>
    public static GameObject CameraFadeAdd()
    {
        GameObject fade = GameObject.Find("iTween Camera Fade");
        return fade != null ? fade : new GameObject("iTween Camera Fade");
    }
    public static void CameraFadeTo(Hashtable h) { Launch(CameraFadeAdd(), Kind.Camera, h, t => Vector3.zero); }
    public static void CameraFadeTo(float amount, float time) { CameraFadeTo(Hash("amount", amount, "time", time)); }
    public static void CameraFadeFrom(Hashtable h) { Launch(CameraFadeAdd(), Kind.Camera, h, t => Vector3.zero); }
    public static void CameraFadeFrom(float amount, float time) { CameraFadeFrom(Hash("amount", amount, "time", time)); }

    public static void Stop() { foreach (iTween t in FindObjectsOfType<iTween>()) { t.enabled = false; Destroy(t); } }
    public static void Stop(GameObject go) { if (go != null) foreach (iTween t in go.GetComponents<iTween>()) { t.enabled = false; Destroy(t); } }
    public static void Stop(GameObject go, string type)
    {
        if (go != null) foreach (iTween t in go.GetComponents<iTween>().Where(t => t.kind.ToString().Equals(type.Replace("to", "").Replace("from", ""), StringComparison.OrdinalIgnoreCase))) { t.enabled = false; Destroy(t); }
    }
}
