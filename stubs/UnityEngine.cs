/*
 * Stand-in for the Unity engine core (UnityEngine): objects, components, transforms, the player
 * loop, time, math types, random, input, JSON and the media components the scripts hold. It does
 * no rendering, physics or sound; it keeps the state the scripts set so that they run as in a
 * scene. PlayerLoop does the engine's part: Awake/OnEnable at load, Start before the first
 * Update, Update every frame, Invoke timers, delayed Destroy and OnApplicationQuit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : false; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, map);
            copy.CopyFields(map);
            if (copy.activeInHierarchy) copy.Wake();
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            PlayerLoop.destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !c.destroyed)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform;
        public GameObject gameObject { get { return this; } }

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type t in types)
                if (t != typeof(RectTransform)) AddComponent(t);
            PlayerLoop.all.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Wake();
            else if (was && !activeInHierarchy) Sleep();
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            // The serializer gives a script's public strings "" rather than null.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(string) && !f.IsNotSerialized && f.GetValue(c) == null)) f.SetValue(c, "");
            Attach(c);
            if (activeInHierarchy) Wake(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }

        internal void Wake()
        {
            if (!PlayerLoop.loaded) return;
            foreach (GameObject g in Tree().ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!PlayerLoop.loaded || !(c is MonoBehaviour mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                mb.Call("Awake");
            }
            if (mb.enabled && !mb.onEnabled)
            {
                mb.onEnabled = true;
                mb.Call("OnEnable");
            }
        }

        void Sleep()
        {
            foreach (GameObject g in Tree().ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb.onEnabled)
                    {
                        mb.onEnabled = false;
                        mb.Call("OnDisable");
                    }
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            // Each object in the copied tree gets "(Clone)" added to its name here, while Unity
            // adds it only to the root copy and keeps the children's names.
            var copy = new GameObject(name + "(Clone)") { active = active };
            copy.components.Clear();
            copy.transform = (Transform)Activator.CreateInstance(transform.GetType());
            foreach (Component c in components)
            {
                Component n = c == transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            map[this] = copy;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            if (parent != null) copy.transform.SetParent(parent, false);
            // Only MonoBehaviour fields are copied afterwards in CopyFields. Engine components
            // such as Text, Image or Animator therefore come out with default values, whereas
            // Unity copies their serialized state.
            foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }

        internal void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map)
            {
                if (!(pair.Key is MonoBehaviour)) continue;
                foreach (FieldInfo f in Json.Fields(pair.Key.GetType(), true))
                {
                    object v = f.GetValue(pair.Key);
                    if (v is Object o && map.TryGetValue(o, out Object n)) v = n;
                    else if (v is System.Collections.IList list && !(v is Array))
                    {
                        var copy = (System.Collections.IList)Activator.CreateInstance(v.GetType());
                        foreach (object item in list)
                            copy.Add(item is Object io && map.TryGetValue(io, out Object ni) ? ni : item);
                        v = copy;
                    }
                    f.SetValue(pair.Value, v);
                }
                ((MonoBehaviour)pair.Value).enabled = ((MonoBehaviour)pair.Key).enabled;
            }
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy) Sleep();
            foreach (GameObject g in Tree().ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                PlayerLoop.all.Remove(g);
            }
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy && value != mb.onEnabled)
                {
                    mb.onEnabled = value;
                    mb.Call(value ? "OnEnable" : "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>Runs a message method (Awake, Update, a click handler...) by name if the script has one.</summary>
        public bool Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null);
            if (m == null) return false;
            m.Invoke(this, args);
            return true;
        }
    }

    /// <summary>The engine's frame loop, driven by the start program and the tests.</summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static bool loaded;

        public static IEnumerable<GameObject> Objects { get { return all.ToList(); } }

        /// <summary>Clears the scene, as a new start of the game does.</summary>
        public static void Reset()
        {
            all.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loaded = false;
            Time.time = 0f;
            Time.deltaTime = 0f;
        }

        /// <summary>The scene has been built: wakes every active object in order.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject g in all.Where(g => g.transform.parent == null).ToList()) g.Wake();
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live.Where(m => !m.started).ToList())
            {
                mb.started = true;
                mb.Call("Start");
            }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started) mb.Call("Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.target.destroyed) inv.target.Call(inv.method);
            }
            EndOfFrame();
        }

        /// <summary>Destroys what is due, as the end of the frame a click was handled in does.</summary>
        public static void EndOfFrame()
        {
            foreach (var d in destroyQueue.Where(i => i.at <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                Object.DestroyNow(d.obj);
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours()) mb.Call("OnApplicationQuit");
        }

        static List<MonoBehaviour> Behaviours()
        {
            return all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled && !m.destroyed).ToList();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // Only the parent's position is added, so the parent's rotation and scale have no
            // effect, unlike Unity, which applies both to the local offset.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// The world rotation is the local rotation even under a rotated parent, whereas Unity
        /// combines it with the parents' rotations.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void LookAt(Vector3 target)
        {
            // Through LookRotation this turns only about the vertical axis, so a target above or
            // below gives no pitch, unlike Unity's LookAt.
            rotation = Quaternion.LookRotation(target - position);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float dist = d.magnitude;
            if (dist <= maxDistanceDelta || dist == 0f) return target;
            return current + d / dist * maxDistanceDelta;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>The turn about the vertical axis that faces the direction (a yaw, as the heroes and enemies turn).</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            double half = Math.Atan2(forward.x, forward.z) / 2;
            return new Quaternion(0f, (float)Math.Sin(half), 0f, (float)Math.Cos(half));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color yellow { get { return new Color(1f, 0.92f, 0.016f); } }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color cyan { get { return new Color(0f, 1f, 1f); } }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        public static System.Random source = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.Error.WriteLine(message); }
    }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TowerDefense");
        public static bool isQuitting;
        /// <summary>
        /// Only the flag is set: nothing stops and no OnApplicationQuit is sent, whereas Unity's
        /// player closes and sends OnApplicationQuit. PlayerLoop.Quit sends it here.
        /// </summary>
        public static void Quit() { isQuitting = true; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>
        /// A key counts as pressed for as long as it stays in keysDown, while Unity's GetKeyDown is
        /// true only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    /// <summary>No colliders exist without the engine's physics, so a ray hits nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            return false;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        /// <summary>
        /// The screen point itself becomes the origin and the direction is fixed along z, whereas
        /// Unity projects the point through the camera's position and view.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position, direction = new Vector3(0f, 0f, 1f) }; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public int plays;
        public void Play() { plays++; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length;
        public bool IsName(string name) { return stateName == name; }
    }

    /// <summary>Records the state played and the floats set; a state lasts clipLength seconds.</summary>
    public class Animator : Behaviour
    {
        public string state = "";
        public float clipLength = 1f;
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void Play(string stateName) { state = stateName; }
        public void SetFloat(string key, float value) { floats[key] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = state, length = clipLength }; }
    }

    /// <summary>Records each clip played; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
    }

    public class CanvasRenderer : Component
    {
        public float alpha = 1f;
        public void SetAlpha(float value) { alpha = value; }
    }

    /// <summary>JsonUtility writes and reads a script's serializable fields.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            var node = new JsonObject();
            foreach (FieldInfo f in Json.Fields(obj.GetType(), false))
                node[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType, Json.options);
            return node.ToJsonString();
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonObject node = JsonNode.Parse(json).AsObject();
            foreach (FieldInfo f in Json.Fields(objectToOverwrite.GetType(), false))
                if (node.TryGetPropertyValue(f.Name, out JsonNode value))
                    f.SetValue(objectToOverwrite, value.Deserialize(f.FieldType, Json.options));
        }
    }

    internal static class Json
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

        /// <summary>Public instance fields of the script's own classes that are not NonSerialized;
        /// engine-object references are kept only when cloning.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type t, bool withReferences)
        {
            for (; t != null && t.Assembly != typeof(Json).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool reference = typeof(Object).IsAssignableFrom(f.FieldType) || (f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]));
                    if (withReferences || !reference) yield return f;
                }
        }
    }
}
