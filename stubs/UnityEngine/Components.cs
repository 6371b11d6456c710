// Stand-in for Unity 4's built-in components (Transform, Collider, Rigidbody, Renderer, Material,
// Animation, AudioSource, Camera, ParticleSystem) and assets (AudioClip, Texture, Resources).
// They keep the state the scripts set and read back; nothing is drawn, sounded or simulated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Positions: a child's world position is its parent's plus its local position (parents are not
    // rotated or scaled in the scenes); angles add the same way and read back in 0..360.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos, localEuler;
        public Vector3 localScale = Vector3.one;

        internal static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; if (a >= 359.9995f) a = 0; return a; }
        internal static Vector3 Wrap(Vector3 e) { return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.position + localPos; }
            set { localPos = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Vector3 localEulerAngles { get { return Wrap(localEuler); } set { localEuler = value; } }
        public Vector3 eulerAngles
        {
            get { return Wrap(parentTransform == null ? localEuler : parentTransform.eulerAngles + localEuler); }
            set { localEuler = parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }
        public Quaternion rotation { get { return Quaternion.Euler(eulerAngles); } set { eulerAngles = value.euler; } }
        public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.euler; } }
        public Vector3 lossyScale { get { return localScale; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position, e = eulerAngles;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p; eulerAngles = e;
            }
        }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public Transform Find(string n)
        {
            foreach (Transform c in children) if (c.name == n) return c;
            return null;
        }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
        public void Translate(Vector3 v) { position = position + v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 e) { localEuler = localEuler + e; }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            eulerAngles = new Vector3(eulerAngles.x, (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), eulerAngles.z);
        }
        public void SetParent(Transform p) { parent = p; }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }
        internal override void AfterClone() { children = new List<Transform>(children); }
    }

    // A box of collider size times the transform's scale, centred on the transform.
    public class Collider : Component
    {
        internal bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;
        public Rigidbody attachedRigidbody { get { return go.rigidbody; } }
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public float radius = 0.5f; public float height = 2f; }
    public class MeshCollider : Collider { }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Vector3 relativeVelocity;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public void AddForce(Vector3 f) { }
        public void AddForce(Vector3 f, ForceMode mode) { }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        internal Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        public Texture mainTexture;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string prop, Color c) { colors[prop] = c; }
        public Color GetColor(string prop) { Color c; return colors.TryGetValue(prop, out c) ? c : Color.white; }
        public void SetTextureOffset(string prop, Vector2 o) { offsets[prop] = o; }
        public Vector2 GetTextureOffset(string prop) { Vector2 o; return offsets.TryGetValue(prop, out o) ? o : Vector2.zero; }
        public void SetTextureScale(string prop, Vector2 s) { scales[prop] = s; }
        public Vector2 GetTextureScale(string prop) { Vector2 s; return scales.TryGetValue(prop, out s) ? s : new Vector2(1, 1); }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
    }

    // Like Unity, .material gives this renderer a material of its own on first use.
    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        bool own;
        public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }
        public Material material
        {
            get
            {
                if (!own) { shared = shared == null ? new Material() : new Material(shared); own = true; }
                return shared;
            }
            set { shared = value; own = true; }
        }
        public Material[] materials { get { return new Material[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        internal override void AfterClone() { own = false; }
    }
    public class MeshRenderer : Renderer { }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers, PlayNow }
    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float weight;
        public float normalizedTime;
        public bool enabled;
        public WrapMode wrapMode;
        public int layer;
        public float length = 1f;
        public AnimationBlendMode blendMode;
        public void AddMixingTransform(Transform mix) { }
    }
    public enum AnimationBlendMode { Blend, Additive }

    // Keeps named states, made on first use, and which one plays. No clip data: a clip plays
    // until another one is started or it is stopped.
    public class Animation : Behaviour, IEnumerable
    {
        internal Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        internal string playing;
        internal readonly List<string> queued = new List<string>();
        public WrapMode wrapMode;
        public bool playAutomatically = true;
        public AnimationClip clip;
        public AnimationState this[string n]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(n, out s)) { s = new AnimationState { name = n }; states[n] = s; }
                return s;
            }
        }
        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string n) { return playing == n; }
        public bool Play() { return playing != null || clip == null ? true : Play(clip.name); }
        public bool Play(string n) { AnimationState s = this[n]; s.enabled = true; s.weight = 1f; s.time = 0f; playing = n; queued.Clear(); return true; }
        public bool Play(string n, PlayMode mode) { return Play(n); }
        public void CrossFade(string n) { Play(n); }
        public void CrossFade(string n, float fadeLength) { Play(n); }
        public void CrossFade(string n, float fadeLength, PlayMode mode) { Play(n); }
        public AnimationState PlayQueued(string n) { return PlayQueued(n, QueueMode.CompleteOthers); }
        public AnimationState PlayQueued(string n, QueueMode mode)
        {
            if (mode == QueueMode.PlayNow || playing == null) Play(n); else queued.Add(n);
            return this[n];
        }
        public void Rewind(string n) { this[n].time = 0f; }
        public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0f; }
        public void Stop() { playing = null; queued.Clear(); }
        public void Stop(string n) { if (playing == n) playing = null; }
        public void Sample() { }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
        internal override void AfterClone()
        {
            Dictionary<string, AnimationState> d = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> p in states) d[p.Key] = new AnimationState { name = p.Key, speed = p.Value.speed, wrapMode = p.Value.wrapMode };
            states = d;
        }
    }
    public class AnimationClip : Object { public float length = 1f; }

    public class AudioClip : Object
    {
        public float length = 1f;
        public static AudioClip Create(string name) { return new AudioClip { name = name }; }
    }

    // Keeps clip, volume, pitch, loop and isPlaying; PlayOneShot calls are recorded.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerVolume;
        public float time;
        internal bool playingFlag, pausedFlag;
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public bool isPlaying { get { return playingFlag && !pausedFlag; } }
        public void Play() { playingFlag = true; pausedFlag = false; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { playingFlag = false; pausedFlag = false; }
        public void Pause() { pausedFlag = true; }
        public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
        public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(c); }
    }
    public class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public bool loop;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public bool isPaused;
        public void Play() { isPlaying = true; isPaused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { isPaused = true; }
        public void Pause(bool withChildren) { Pause(); }
        public void Clear() { }
        public void Emit(int count) { }
    }

    // A plain orthographic camera over a screen of Screen.width x Screen.height pixels.
    public class Camera : Behaviour
    {
        public float orthographicSize = 35f;
        public bool orthographic = true;
        public float fieldOfView = 60f;
        public Color backgroundColor;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main
        {
            get { GameObject g = Engine.Find("Main Camera"); return g ? g.GetComponent<Camera>() : null; }
        }
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }

    public class Light : Behaviour { public float intensity = 1f; public Color color = Color.white; }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        // No asset files ship: a named asset is a blank placeholder of the asked type.
        public static Object Load(string path) { return Load(path, typeof(AudioClip)); }
        public static Object Load(string path, Type t)
        {
            Object o;
            if (!loaded.TryGetValue(path, out o)) { o = (Object)Activator.CreateInstance(t); o.name = path; loaded[path] = o; }
            return o;
        }
    }
}
