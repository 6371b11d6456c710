// Stand-in for the iTween tweening plug-in: tweens driven by the engine stand-in's frames, for the
// calls and hash keys the game's scripts use. "delay" and "time" are honoured, easing is linear,
// and callbacks go by SendMessage to oncompletetarget/onupdatetarget or the tweened object,
// never requiring a receiver. Hash keys are read without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    enum Kind { Move, Scale, Rotate, RotateAdd, Value, Shake, Audio, Fade, Path }

    class Tween
    {
        public Kind kind;
        public GameObject target;
        public Hashtable args;
        public float delay, time, elapsed;
        public bool started, local, paused;
        public Vector3 from, to;
        public float fromValue, toValue, fromPitch, toPitch;
        public Vector3[] path;
        public Action<Tween> init;
    }

    static readonly List<Tween> tweens = new List<Tween>();
    static Action hooked;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[(string)args[i]] = args[i + 1];
        return h;
    }
    static Hashtable Clean(Hashtable h)
    {
        Hashtable c = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in h) c[(string)e.Key] = e.Value;
        return c;
    }
    static float F(Hashtable h, string key, float def)
    {
        return h.ContainsKey(key) ? Convert.ToSingle(h[key]) : def;
    }

    static void Add(Kind kind, GameObject target, Hashtable args, Action<Tween> init)
    {
        if (hooked == null || Engine.onUpdate == null || !Array.Exists(Engine.onUpdate.GetInvocationList(), d => d.Equals(hooked)))
        {
            tweens.Clear();
            hooked = Tick;
            Engine.onUpdate += hooked;
        }
        args = Clean(args);
        Tween t = new Tween { kind = kind, target = target, args = args, init = init };
        t.delay = F(args, "delay", 0f);
        // A speed key is ignored here, so such a tween takes the default second; iTween derives
        // the time from speed.
        t.time = F(args, "time", 1f);
        t.local = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
        tweens.Add(t);
        if (t.delay <= 0f) Begin(t);
    }
    static void Begin(Tween t)
    {
        t.started = true;
        if (t.init != null) t.init(t);
        Callback(t, "onstart", null);
    }

    static Vector3 Axes(Hashtable a, string whole, Vector3 current)
    {
        if (a.ContainsKey(whole)) return (Vector3)a[whole];
        return new Vector3(F(a, "x", current.x), F(a, "y", current.y), F(a, "z", current.z));
    }
    static Vector3 Pos(Tween t) { return t.local ? t.target.transform.localPosition : t.target.transform.position; }
    static void SetPos(Tween t, Vector3 p) { if (t.local) t.target.transform.localPosition = p; else t.target.transform.position = p; }
    static Vector3 Rot(Tween t) { return t.local ? t.target.transform.localEulerAngles : t.target.transform.eulerAngles; }
    static void SetRot(Tween t, Vector3 r) { if (t.local) t.target.transform.localEulerAngles = r; else t.target.transform.eulerAngles = r; }
    static float Near(float from, float to) { float d = (to - from) % 360f; if (d > 180f) d -= 360f; if (d < -180f) d += 360f; return from + d; }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Hashtable a = Clean(args);
        // A path of Transforms fails this cast in the stub; iTween accepts Transform[] as well as
        // Vector3[].
        if (a.ContainsKey("path")) { Add(Kind.Path, target, a, t => { t.path = (Vector3[])t.args["path"]; }); return; }
        Add(Kind.Move, target, a, t => { t.from = Pos(t); t.to = Axes(t.args, "position", t.from); });
    }
    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Hashtable a = Clean(args);
        bool local = a.ContainsKey("islocal") && Convert.ToBoolean(a["islocal"]);
        Vector3 home = local ? target.transform.localPosition : target.transform.position;
        Vector3 start = Axes(a, "position", home);
        if (local) target.transform.localPosition = start; else target.transform.position = start;
        Add(Kind.Move, target, a, t => { t.from = Pos(t); t.to = home; });
    }
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Add(Kind.Scale, target, args, t => { t.from = t.target.transform.localScale; t.to = Axes(t.args, "scale", t.from); });
    }
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 home = target.transform.localScale;
        target.transform.localScale = Axes(Clean(args), "scale", home);
        Add(Kind.Scale, target, args, t => { t.from = t.target.transform.localScale; t.to = home; });
    }
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Add(Kind.Rotate, target, args, t =>
        {
            t.from = Rot(t);
            Vector3 to = Axes(t.args, "rotation", t.from);
            t.to = new Vector3(Near(t.from.x, to.x), Near(t.from.y, to.y), Near(t.from.z, to.z));
        });
    }
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Add(Kind.Rotate, target, args, t => { t.from = Rot(t); t.to = t.from + Axes(t.args, "amount", Vector3.zero); });
    }
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Add(Kind.Value, target, args, t => { t.fromValue = F(t.args, "from", 0f); t.toValue = F(t.args, "to", 0f); });
    }
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Add(Kind.Shake, target, args, t => { t.from = Pos(t); t.to = Axes(t.args, "amount", Vector3.zero); });
    }
    public static void AudioTo(GameObject target, Hashtable args)
    {
        Add(Kind.Audio, target, args, t =>
        {
            AudioSource s = t.target.audio;
            t.fromValue = s ? s.volume : 0f; t.fromPitch = s ? s.pitch : 1f;
            t.toValue = F(t.args, "volume", t.fromValue); t.toPitch = F(t.args, "pitch", t.fromPitch);
        });
    }
    public static void AudioFrom(GameObject target, Hashtable args)
    {
        AudioSource s = target.audio;
        if (!s) return;
        float volume = s.volume, pitch = s.pitch;
        Hashtable a = Clean(args);
        s.volume = F(a, "volume", volume); s.pitch = F(a, "pitch", pitch);
        Add(Kind.Audio, target, a, t => { t.fromValue = s.volume; t.fromPitch = s.pitch; t.toValue = volume; t.toPitch = pitch; });
    }

    // The camera fade is a full-screen overlay in iTween; here its amount is only kept.
    static GameObject fade;
    public static float cameraFadeAmount;
    public static GameObject CameraFadeAdd()
    {
        if (!fade) fade = new GameObject("iTween Camera Fade");
        return fade;
    }
    public static void CameraFadeFrom(Hashtable args)
    {
        Hashtable a = Clean(args);
        CameraFadeAdd();
        cameraFadeAmount = F(a, "amount", 1f);
        Add(Kind.Fade, fade, a, t => { t.fromValue = cameraFadeAmount; t.toValue = 0f; });
    }
    public static void CameraFadeTo(Hashtable args)
    {
        CameraFadeAdd();
        Add(Kind.Fade, fade, args, t => { t.fromValue = cameraFadeAmount; t.toValue = F(t.args, "amount", 1f); });
    }
    public static void CameraFadeDestroy() { if (fade) UnityEngine.Object.Destroy(fade); }

    public static void Stop() { tweens.Clear(); }
    public static void Stop(GameObject target) { tweens.RemoveAll(t => t.target == target); }
    public static void Stop(string type)
    {
        tweens.RemoveAll(t => type.ToLowerInvariant() == "camera" ? t.kind == Kind.Fade : t.kind.ToString().ToLowerInvariant().StartsWith(type.ToLowerInvariant()));
    }
    // As in iTween, Pause and Resume act on the tweens running now; later tweens are not paused.
    public static void Pause() { foreach (Tween t in tweens) t.paused = true; }
    public static void Resume() { foreach (Tween t in tweens) t.paused = false; }
    public static void Destructor() { CameraFadeDestroy(); }
    /// <summary>Tweens still running on the object (for the host's show).</summary>
    public static int Count(GameObject target) { return tweens.FindAll(t => t.target == target).Count; }

    static void Callback(Tween t, string key, object value)
    {
        if (!t.args.ContainsKey(key)) return;
        object targetArg = t.args[key + "target"];
        GameObject to = targetArg as GameObject ?? (targetArg is Component ? ((Component)targetArg).gameObject : t.target);
        if (!to) return;
        object param = t.args.ContainsKey(key + "params") ? t.args[key + "params"] : value;
        if (param != null) to.SendMessage((string)t.args[key], param, SendMessageOptions.DontRequireReceiver);
        else to.SendMessage((string)t.args[key], SendMessageOptions.DontRequireReceiver);
    }

    static void Tick()
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (!tweens.Contains(t)) continue;
            if (!t.target) { tweens.Remove(t); continue; }
            if (!t.target.activeInHierarchy || t.paused) continue;
            t.elapsed += Time.deltaTime;
            if (!t.started) { if (t.elapsed + 1e-4f < t.delay) continue; Begin(t); }
            float p = t.time <= 0f ? 1f : Mathf.Clamp01((t.elapsed - t.delay) / t.time);
            if (t.elapsed - t.delay >= t.time - 1e-4f) p = 1f;
            // Progress goes to Apply unchanged, so every tween is linear and easetype is ignored;
            // iTween's own default ease type is easeOutExpo.
            Apply(t, p);
            if (p >= 1f)
            {
                tweens.Remove(t);
                Callback(t, "oncomplete", null);
            }
        }
    }
    static void Apply(Tween t, float p)
    {
        switch (t.kind)
        {
            case Kind.Move: SetPos(t, Vector3.Lerp(t.from, t.to, p)); break;
            case Kind.Scale: t.target.transform.localScale = Vector3.Lerp(t.from, t.to, p); break;
            case Kind.Rotate: SetRot(t, Vector3.Lerp(t.from, t.to, p)); break;
            case Kind.Value:
                Callback(t, "onupdate", t.fromValue + (t.toValue - t.fromValue) * p);
                break;
            case Kind.Shake:
                Vector3 a = t.to * (1f - p);
                SetPos(t, p >= 1f ? t.from : t.from + new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z)));
                break;
            case Kind.Audio:
                AudioSource s = t.target.audio;
                if (s) { s.volume = t.fromValue + (t.toValue - t.fromValue) * p; s.pitch = t.fromPitch + (t.toPitch - t.fromPitch) * p; }
                break;
            case Kind.Fade: cameraFadeAmount = t.fromValue + (t.toValue - t.fromValue) * p; break;
            case Kind.Path:
                if (t.path == null || t.path.Length == 0) break;
                // The path runs along straight lines between nodes in this stub, unlike iTween,
                // which follows a curve through them.
                float f = p * (t.path.Length - 1);
                int i = Math.Min((int)f, t.path.Length - 1);
                SetPos(t, i + 1 < t.path.Length ? Vector3.Lerp(t.path[i], t.path[i + 1], f - i) : t.path[i]);
                break;
        }
        if (t.kind != Kind.Value) Callback(t, "onupdate", p);
    }
}

// Stand-in for iTween's path component: the scene set-up registers named paths.
public class iTweenPath : MonoBehaviour
{
    public static readonly Dictionary<string, Vector3[]> paths = new Dictionary<string, Vector3[]>(StringComparer.OrdinalIgnoreCase);
    public string pathName = "";
    public Vector3[] nodes = new Vector3[0];
    void Awake() { if (pathName != "") paths[pathName] = nodes; }
    public static Vector3[] GetPath(string requestedName)
    {
        Vector3[] p;
        if (paths.TryGetValue(requestedName, out p)) return p;
        Debug.Log("iTweenPath: no path named " + requestedName);
        return null;
    }
}
