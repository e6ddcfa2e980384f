// Plain stand-in for the Unity engine (headless): objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    // Engine object: identity, name, and the engine's fake null once destroyed.
    public partial class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int id = ++lastId;
        static int lastId;
        internal string m_Name = "";
        public virtual string name { get => m_Name; set => m_Name = value; }
        public int GetInstanceID() => id;
        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? ReferenceEquals(this, other) : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Instantiate(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false, null, null);
        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.persistent = true;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects<T>();
        public static T FindObjectOfType<T>() where T : Object { var a = Engine.FindObjects<T>(); return a.Length > 0 ? a[0] : null; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public sealed partial class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal bool self = true, asset, inScene, persistent;
        /// <summary>
        /// Any string is taken as a tag, and tags compare as plain strings, so a tag that is not
        /// defined gives false, null or an empty array in CompareTag and the tag searches below.
        /// Unity rejects a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is taken as the layer here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            m_Name = name;
            Engine.Attach(this, new Transform());
            Engine.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        public void SetActive(bool value) { if (self != value) Engine.ChangeActive(this, () => self = value); }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);
        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        // The object itself is always searched; only inactive children are skipped unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (var ch in m_Transform.children) { if (!includeInactive && !ch.gameObject.activeInHierarchy) continue; t = ch.gameObject.GetComponentInChildren<T>(includeInactive); if (t != null) return t; }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            void Walk(GameObject g) { if (!includeInactive && !g.activeInHierarchy) return; l.AddRange(g.GetComponents<T>()); foreach (var ch in g.m_Transform.children) Walk(ch.gameObject); }
            Walk(this);
            return l.ToArray();
        }
        /// <summary>
        /// Each object up the chain is searched, whether it is active or not. Unity's overload
        /// without includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        /// <summary>
        /// Only whole object names are compared. A path such as "a/b" is not resolved through the
        /// hierarchy as it is in Unity's GameObject.Find.
        /// </summary>
        public static GameObject Find(string name) { foreach (var g in Engine.scene) if (!g.destroyed && g.name == name && g.activeInHierarchy) return g; return null; }
        public static GameObject FindGameObjectWithTag(string tag) { foreach (var g in Engine.scene) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g; return null; }
        public static GameObject[] FindGameObjectsWithTag(string tag) { var l = new List<GameObject>(); foreach (var g in Engine.scene) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) l.Add(g); return l.ToArray(); }
    }

    public partial class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject?.name; set => m_GameObject.name = value; }
        public bool CompareTag(string t) => m_GameObject.tag == t;
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public partial class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set { if (m_Enabled != value) { m_Enabled = value; Engine.EnabledChanged(this); } } }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
    }

    public class YieldInstruction { }
    // Reusable: a duration of scaled game time.
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal bool done;
        internal double wakeAt;
        internal object waitFor;
        internal int lastFrame;
    }

    public partial class Transform : Component
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public Transform GetChild(int index) => children[index];
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set
            {
                // As the engine, a position that is not a number is reported and not taken.
                if (float.IsNaN(value.x) || float.IsNaN(value.y) || float.IsNaN(value.z)) { Engine.Log($"{name}: position {value} is not valid"); return; }
                localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
            }
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return m_Parent == null ? q : m_Parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            q = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (var t = p; t != null; t = t.m_Parent) if (t == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Engine.ChangeActive(gameObject, () =>
            {
                m_Parent?.children.Remove(this);
                m_Parent = p;
                p?.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
        }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    // UI transform: anchoredPosition is the local position's x and y.
    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
