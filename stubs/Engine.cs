// Plain stand-in for the Unity engine (headless): the scene, the frame loop, messages, coroutines,
// Instantiate/Destroy and scene loading. The host and the tests drive it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Engine
    {
        // Set by the host: builds the named scene, false when that scene has no builder yet.
        public static Func<string, bool> BuildScene;
        // One line per engine effect (scene loaded, clip played, animator state, Debug.Log ...).
        public static Action<string> Log = Console.WriteLine;
        // Resources.Load<GameObject>(path) builds the template once from here.
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        // Components of these types (or derived) get each message before all others.
        public static readonly HashSet<Type> RunFirst = new HashSet<Type>();
        public static IReadOnlyList<GameObject> Objects => scene.Where(g => !g.destroyed).ToList();

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> toDestroy = new List<(Object, double)>();
        static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static string pendingScene;
        internal static int templateDepth, deferDepth;
        static bool inFrame;

        public static void Frame()
        {
            if (inFrame) return;
            inFrame = true;
            try
            {
                foreach (var op in asyncOps.ToList())
                    if (op.allowSceneActivation && !op.isDone) { asyncOps.Remove(op); LoadNow(op.scene); op.isDone = true; }
                Time.Advance();
                foreach (var mb in Behaviours()) if (mb.live && !mb.started) { mb.started = true; Send(mb, "Start"); }
                Time.fixedAccum += Time.deltaTime;
                while (Time.fixedAccum >= Time.fixedDeltaTime - 1e-6)
                {
                    Time.fixedAccum -= Time.fixedDeltaTime;
                    float dt = Time.deltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    foreach (var mb in Behaviours()) if (mb.live) { Begin(mb); Send(mb, "FixedUpdate"); }
                    Physics2D.Step(Time.fixedDeltaTime);
                    Time.deltaTime = dt;
                }
                foreach (var mb in Behaviours()) if (mb.live) { Begin(mb); Send(mb, "Update"); }
                StepCoroutines();
                foreach (var a in comps.OfType<Animator>().ToList()) a.Tick(Time.deltaTime);
                foreach (var mb in Behaviours()) if (mb.live && mb.started) Send(mb, "LateUpdate");
                foreach (var d in toDestroy.Where(d => d.at <= Time.timeD + 1e-6).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
                Input.EndFrame();
                if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
            }
            finally { inFrame = false; }
        }

        // Frames of 1/60 s of unscaled time.
        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame(); }

        // Drops every object, coroutine, pending load and loaded asset; time starts again at 0.
        public static void Reset()
        {
            // As at quit: objects are disabled and destroyed, so static events lose their listeners.
            inFrame = false;
            foreach (var g in scene.Where(g => !g.destroyed && (object)g.m_Transform.m_Parent == null).ToList()) DestroyNow(g);
            foreach (var g in scene) g.destroyed = true;
            foreach (var c in comps) c.destroyed = true;
            scene.Clear(); comps.Clear(); coroutines.Clear(); toDestroy.Clear(); asyncOps.Clear(); assets.Clear();
            Physics2D.Clear();
            pendingScene = null; templateDepth = deferDepth = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
        }

        // Builds a template outside the scene: an asset that gets no messages and that Find does not see.
        public static GameObject Prefab(Func<GameObject> build)
        {
            templateDepth++;
            try { return build(); } finally { templateDepth--; }
        }

        // Loads a scene at once (the host's first scene; SceneManager.LoadScene outside a frame).
        public static void LoadScene(string name) { if (inFrame) pendingScene = name; else LoadNow(name); }
        /// <summary>
        /// The whole scene is built in one go at the start of the first frame that allows it, with
        /// no progress over several frames; Unity loads in the background across frames and, while
        /// allowSceneActivation is false, keeps isDone false.
        /// </summary>
        internal static AsyncOperation LoadSceneAsync(string name) { var op = new AsyncOperation { scene = name }; asyncOps.Add(op); return op; }

        static void LoadNow(string name)
        {
            foreach (var g in scene.Where(g => !g.destroyed && (object)g.m_Transform.m_Parent == null && !g.persistent).ToList()) DestroyNow(g);
            bool built;
            deferDepth++;
            try { built = BuildScene != null && BuildScene(name); } finally { deferDepth--; }
            Log((built ? $"Scene {name} loaded" : $"Scene {name} is not built yet") + $" (game time {Time.time:0.00} s)");
            if (deferDepth == 0) WakeAll(scene.ToList());
        }

        // Sets a field by name (private too, up the class chain), as the inspector does.
        public static void Set(object target, string field, object value)
        {
            var f = FindField(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, Convert(value, f.FieldType));
        }
        // Reads a field by name, or a public property.
        public static object Get(object target, string field) => FindField(target.GetType(), field) is FieldInfo f ? f.GetValue(target)
            : (target.GetType().GetProperty(field) ?? throw new MissingFieldException(target.GetType().Name, field)).GetValue(target);
        static FieldInfo FindField(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }
        static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t == typeof(LayerMask) && v is int i) return (LayerMask)i;
            if (t.IsArray && v is IEnumerable e)
            {
                var items = e.Cast<object>().ToList();
                var a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int k = 0; k < items.Count; k++) a.SetValue(Convert(items[k], t.GetElementType()), k);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && v is IEnumerable e2)
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var o in e2) l.Add(Convert(o, t.GetGenericArguments()[0]));
                return l;
            }
            if (t.IsEnum) return Enum.ToObject(t, v);
            if (v is Vector2 v2 && t == typeof(Vector3)) return (Vector3)v2;
            if (v is Vector3 v3 && t == typeof(Vector2)) return (Vector2)v3;
            if (v is Color32 c && t == typeof(Color)) return (Color)c;
            return System.Convert.ChangeType(v, t);
        }

        // ---- registration and activation ----

        internal static void Register(GameObject g)
        {
            g.asset = templateDepth > 0;
            g.inScene = !g.asset;
            if (g.inScene) scene.Add(g);
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.m_GameObject = g;
            if (c is Transform t) { g.m_Transform = t; g.components.Insert(0, t); }
            else g.components.Add(c);
            if (g.inScene) comps.Add(c);
            if (!(c is Transform)) InitSerialized(c);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (type == typeof(Transform)) return g.transform;
            if (type == typeof(RectTransform))
            {
                if (g.transform is RectTransform rt0) return rt0;
                var old = g.m_Transform;
                var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
                g.components.Remove(old); comps.Remove(old);
                old.destroyed = true;
                Attach(g, rt);
                rt.m_Parent = old.m_Parent;
                if ((object)old.m_Parent != null) old.m_Parent.children[old.m_Parent.children.IndexOf(old)] = rt;
                foreach (var ch in old.children) { ch.m_Parent = rt; rt.children.Add(ch); }
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            if (c is MonoBehaviour mb && Awakeable(g)) WakeOne(mb);
            return c;
        }

        static bool Awakeable(GameObject g) => g.inScene && !g.destroyed && deferDepth == 0 && g.activeInHierarchy;

        static void WakeOne(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.live = true; Send(mb, "OnEnable"); }
        }

        // A batch (a loaded scene, an instantiated prefab) wakes the RunFirst types first, as a script execution order does.
        static void WakeAll(List<GameObject> gs)
        {
            foreach (var g in gs) if (Awakeable(g)) foreach (var c in g.components.ToList()) if (c is MonoBehaviour mb && First(mb.GetType())) WakeOne(mb);
            foreach (var g in gs) Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            if (!Awakeable(g)) return;
            foreach (var c in g.components.ToList()) if (c is MonoBehaviour mb) WakeOne(mb);
        }

        static List<GameObject> Subtree(GameObject g)
        {
            var l = new List<GameObject>();
            void Walk(Transform t) { l.Add(t.gameObject); foreach (var c in t.children) Walk(c); }
            Walk(g.m_Transform);
            return l;
        }

        // Runs the change and sends OnDisable/OnEnable (Awake first time) to what left or entered the active hierarchy.
        internal static void ChangeActive(GameObject g, Action change)
        {
            var sub = Subtree(g);
            var before = sub.Select(o => o.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < sub.Count; i++) if (before[i] && !sub[i].activeInHierarchy) Deactivated(sub[i]);
            for (int i = 0; i < sub.Count; i++) if (!before[i] && sub[i].activeInHierarchy) Wake(sub[i]);
        }

        static void Deactivated(GameObject g)
        {
            foreach (var c in g.components.ToList())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                }
                else if (c is Animator a) a.Deactivated();
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled && mb.awoken && !mb.live && deferDepth == 0) { mb.live = true; Send(mb, "OnEnable"); }
            else if (!mb.enabled && mb.live) { mb.live = false; Send(mb, "OnDisable"); }
        }

        internal static T[] FindObjects<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return scene.Where(g => !g.destroyed && g.activeInHierarchy).Cast<T>().ToArray();
            return comps.Where(c => !c.destroyed && c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The first declaration of that name walking up from the runtime type, whatever its visibility.
        static MethodInfo Message(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Message(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException, $"{mb.GetType().Name}.{name}"); }
        }

        internal static bool Has(MonoBehaviour mb, string name) => Message(mb.GetType(), name) != null;

        internal static void Guard(Action a, string where) { try { a(); } catch (Exception e) { Report(e, where); } }

        static void Report(Exception e, string where)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Log($"Exception in {where}: {e.GetType().Name}: {e.Message} {at}");
        }

        static void Begin(MonoBehaviour mb) { if (!mb.started) { mb.started = true; Send(mb, "Start"); } }

        static readonly Dictionary<Type, bool> first = new Dictionary<Type, bool>();
        static int firstCount;
        static bool First(Type t) { if (!first.TryGetValue(t, out bool f)) first[t] = f = RunFirst.Any(r => r.IsAssignableFrom(t)); return f; }

        static List<MonoBehaviour> Behaviours()
        {
            var all = comps.OfType<MonoBehaviour>().ToList();
            if (RunFirst.Count == 0) return all;
            if (firstCount != RunFirst.Count) { first.Clear(); firstCount = RunFirst.Count; }
            return all.Where(m => First(m.GetType())).Concat(all.Where(m => !First(m.GetType()))).ToList();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || !mb.gameObject.inScene || !mb.gameObject.activeInHierarchy)
            {
                Log($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator root)
        {
            foreach (var c in coroutines) if (c.owner == (object)mb && (root == null || c.root == root)) c.done = true;
        }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.lastFrame == Time.frameCount) continue;
                if (c.waitFor is Coroutine w && !w.done) continue;
                if (c.waitFor is AsyncOperation op && !op.isDone) continue;
                if (Time.timeD + 1e-6 < c.wakeAt) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            c.wakeAt = 0;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { c.done = true; Report(e, $"coroutine of {c.owner.GetType().Name}"); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: c.wakeAt = Time.timeD + w.seconds; return;
                    case IEnumerator e: c.stack.Push(e); continue;
                    case Coroutine co: if (co.done) continue; c.waitFor = co; return;
                    case AsyncOperation op: if (op.isDone) continue; c.waitFor = op; return;
                    // A yielded value of a type not matched above waits one frame, as null does;
                    // Unity resumes WaitForFixedUpdate after the physics step and
                    // WaitForEndOfFrame at the end of the same frame.
                    default: return;
                }
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object o, float delay)
        {
            // A Transform is skipped with no message here, where Unity refuses to destroy a
            // Transform and logs an error.
            if (Object.IsNull(o) || o is Transform) return;
            if (!toDestroy.Any(d => d.obj == (object)o)) toDestroy.Add((o, Time.timeD + delay));
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is GameObject g)
            {
                var sub = Subtree(g);
                foreach (var x in sub) if (x.activeInHierarchy) Deactivated(x);
                foreach (var x in sub) foreach (var c in x.components.ToList()) if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                foreach (var x in sub)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) { c.destroyed = true; comps.Remove(c); }
                    scene.Remove(x);
                }
                g.m_Transform.m_Parent?.children.Remove(g.m_Transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- Instantiate: deep clone with serialized fields, references inside the source remapped ----

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            deferDepth++;
            GameObject root;
            try
            {
                root = CloneObject(src, map, pairs);
                foreach (var (s, d) in pairs) CopyFields(s, d, map);
                root.name = src.name + "(Clone)";
                Transform rt = root.m_Transform;
                if (position.HasValue) { rt.localPosition = position.Value; rt.localRotation = rotation.Value; }
                else if ((object)parent == null || worldSpace) { rt.localPosition = src.transform.position; rt.localRotation = src.transform.rotation; }
                if ((object)parent != null) rt.SetParent(parent, position.HasValue || worldSpace);
            }
            finally { deferDepth--; }
            if (deferDepth == 0) WakeAll(Subtree(root));
            return original is Component oc ? (Object)map[oc] : root;
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
            map[src] = g;
            foreach (var c in src.components)
            {
                Component d = c is Transform ? (c is RectTransform ? AddComponent(g, typeof(RectTransform)) : g.transform) : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) Attach(g, d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var ch in src.m_Transform.children)
            {
                var cg = CloneObject(ch.gameObject, map, pairs);
                cg.m_Transform.m_Parent = g.m_Transform;
                g.m_Transform.children.Add(cg.m_Transform);
            }
            return g;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Engine types copy every field not marked [NonSerialized]; game types what the engine serializes.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && t.Assembly != engineAssembly) continue;
                    if (t.Assembly == engineAssembly) { if (!f.IsInitOnly) yield return f; continue; }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)) yield return f;
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == engineAssembly) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == engineAssembly) return v;
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in list) nl.Add(CopyValue(x, map));
                return nl;
            }
            if (v is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, map);
                return nd;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object copy = t.IsValueType ? Activator.CreateInstance(t) : (t.GetConstructor(Declared, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }

        // As the engine's serializer does for a new component: empty arrays, lists and strings, and new
        // serializable class instances where the script's fields hold null.
        static void InitSerialized(Component c)
        {
            if (c.GetType().Assembly == engineAssembly) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && t.GetConstructor(Declared, Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t, true));
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)timeD;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 1f / 60;
        public static int frameCount { get; private set; }
        internal static double timeD, fixedAccum;
        internal static void Advance()
        {
            frameCount++;
            // Each frame lasts a fixed 1/60 s scaled by timeScale, so game time never depends on
            // wall-clock time or on Application.targetFrameRate; in Unity deltaTime is the
            // measured length of the last frame.
            deltaTime = timeScale / 60;
            timeD += deltaTime;
        }
        internal static void Reset() { deltaTime = 0; timeScale = 1; fixedDeltaTime = 1f / 60; frameCount = 0; timeD = fixedAccum = 0; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only writes a log line; Unity hands the address to the system, which opens it in a
        /// browser or another handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log($"OpenURL {url}");
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        /// <summary>
        /// The context object is ignored, and the warning goes to the same log as Debug.Log with a
        /// prefix; Unity uses the context to point at that object in the editor.
        /// </summary>
        public static void LogWarning(object message, Object context) => Engine.Log("Warning: " + message);
        /// <summary>
        /// DrawLine and DrawRay have empty bodies and draw nothing; Unity draws these lines in the
        /// Scene view, and in the Game view when gizmos are shown.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Empty body; Unity draws the wire box while gizmos are drawn in the editor.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the current frame (at once between frames).
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        // The load happens at the start of the first frame where allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
    }
}
