// Stand-in for the engine's player loop: the scene's objects, the life cycle (Awake, Start, Update,
// LateUpdate), Invoke, coroutines, SendMessage, Instantiate, Destroy and scene loading.
// The player program and the tests drive it: they register scene builders and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly PriorityQueue<Invocation, (float, long)> s_Invokes = new PriorityQueue<Invocation, (float, long)>();
        static readonly List<Invocation> s_Pending = new List<Invocation>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static long s_Sequence;
        static bool s_Building;
        static string s_PendingScene;

        class Invocation { public MonoBehaviour target; public string method; public float due, repeat; public bool cancelled; }

        public static string ActiveScene { get; private set; }

        // ---- what the player and the tests call ----
        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        /// <summary>Keeps an object (and its children) out of the scene until it is cloned.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go)) { g.m_Prefab = true; s_Objects.Remove(g); }
            return go;
        }

        public static void LoadSceneNow(string name) { s_PendingScene = name; LoadPendingScene(); }

        /// <summary>Drops every object, timer and pending load, as at a fresh start of the game.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToList()) DestroyNow(go);
            s_Invokes.Clear(); s_Pending.Clear(); s_Coroutines.Clear(); s_Destroys.Clear();
            s_PendingScene = null; ActiveScene = null;
            Time.timeScale = 1f; Time.time = 0f; Time.deltaTime = 0f;
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.CeilToInt(seconds / FrameTime - 0.001f); i > 0; i--) Frame();
        }

        /// <summary>
        /// A frame here runs Start, Update, Invoke, coroutines and LateUpdate, but never
        /// FixedUpdate, OnGUI or a physics step, all of which Unity also runs each frame.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    if (Call(mb, "Start", false, null) is IEnumerator routine) StartCoroutine(mb, routine);
                }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update", false, null);
            RunInvokes();
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", false, null);
            ResumeCoroutines(true);
            foreach (var d in s_Destroys.ToList())
                if (d.at <= Time.time) { s_Destroys.Remove(d); DestroyNow(d.obj); }
            LoadPendingScene();
            Input.Clear();
        }

        // ---- objects ----
        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return s_Objects.SelectMany(g => g.m_Components).OfType<MonoBehaviour>().ToList();
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            return s_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components)
                .Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToList();
        }

        /// <summary>Awake, once, for each script of an active object in the scene, unless a scene is being built.</summary>
        internal static void Wake(GameObject go)
        {
            // Wake calls Awake only, while Unity follows the Awake of each enabled script with
            // OnEnable.
            if (s_Building || go.m_Prefab || !go.activeInHierarchy) return;
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToList())
                    if (!mb.m_Awoken && !mb.m_Destroyed) { mb.m_Awoken = true; Call(mb, "Awake", false, null); }
            }
        }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            bool building = s_Building;
            s_Building = true;
            GameObject copy = CloneTree(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            s_Building = building;
            Wake(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, m_Active = source.m_Active };
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            if (parent != null) ct.SetParent(parent, false);
            ct.m_LocalPosition = st.m_LocalPosition; ct.m_LocalRotation = st.m_LocalRotation; ct.m_LocalScale = st.m_LocalScale;
            foreach (Component c in source.m_Components.Skip(1).Where(c => !c.m_Destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in st) CloneTree(child.gameObject, ct, map);
            return copy;
        }

        // As the engine does, public and [SerializeField] fields are copied, and references to
        // objects inside the clone point at their copies.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Unity serializes and deep-copies arrays, lists and [Serializable] class fields on
            // Instantiate, but here only arrays and lists of Objects get new copies. Any other
            // reference value, such as an int[] or a List<int>, is shared by the original and the
            // clone. Public fields of types Unity can't serialize, such as a Dictionary, are
            // copied too, where Unity leaves them at their initial value.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) s_Destroys.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            // Objects and components are only marked destroyed and taken out of the scene here,
            // with no OnDisable or OnDestroy, which Unity calls on the scripts of a destroyed
            // object.
            if (!obj) return;
            if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                g.m_Destroyed = true;
                foreach (Component comp in g.m_Components) comp.m_Destroyed = true;
                s_Objects.Remove(g);
            }
            go.transform.SetParent(null, false);
        }

        static void LoadPendingScene()
        {
            string name = s_PendingScene;
            if (name == null) return;
            s_PendingScene = null;
            if (!s_Scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded."); return; }
            foreach (GameObject go in s_Objects.ToList())
                if (!go.transform.root.gameObject.m_Keep) DestroyNow(go);
            ActiveScene = name;
            s_Building = true;
            try { build(); }
            finally { s_Building = false; }
            foreach (GameObject go in s_Objects.ToList()) Wake(go);
        }

        internal static void RequestScene(string name) { s_PendingScene = name; }

        // ---- calls by name: messages, Invoke, life cycle ----
        static MethodInfo FindMethod(Type type, string name, bool hasArg, object arg)
        {
            var key = (type, name, hasArg);
            if (!s_Methods.TryGetValue(key, out MethodInfo found))
            {
                var all = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    all.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                found = hasArg ? all.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m, arg)) : null;
                found = found ?? all.FirstOrDefault(m => m.GetParameters().Length == 0) ?? all.FirstOrDefault(m => m.GetParameters().Length == 1);
                if (!hasArg || all.Count(m => m.GetParameters().Length == 1) < 2) s_Methods[key] = found;
            }
            return found;
        }

        static bool Fits(MethodInfo m, object arg)
        {
            Type p = m.GetParameters()[0].ParameterType;
            return arg == null ? !p.IsValueType : p.IsInstanceOfType(arg) || (arg is IConvertible && p.IsPrimitive);
        }

        /// <summary>Calls a method by name; an exception in it is logged and the caller goes on.</summary>
        static object Call(Component target, string name, bool hasArg, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name, hasArg, arg);
            if (m == null) return null;
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                args = new[] { arg == null || p.IsInstanceOfType(arg) ? (arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null)) : Convert.ChangeType(arg, p) };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + (at != null ? " " + at : ""));
        }

        internal static bool Send(GameObject go, string name, bool hasArg, object arg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (MonoBehaviour mb in go.m_Components.OfType<MonoBehaviour>().ToList())
                    if (FindMethod(mb.GetType(), name, hasArg, arg) != null) { received = true; Call(mb, name, hasArg, arg); }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
            return received;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            var inv = new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat };
            s_Pending.Add(inv);
            s_Invokes.Enqueue(inv, (inv.due, s_Sequence++));
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (Invocation inv in s_Pending.Where(i => i.target == (object)target && (method == null || i.method == method)))
                inv.cancelled = true;
            s_Pending.RemoveAll(i => i.cancelled);
        }

        // A repeat shorter than the frame runs as often as it falls due.
        static void RunInvokes()
        {
            while (s_Invokes.TryPeek(out Invocation inv, out var due) && due.Item1 <= Time.time)
            {
                s_Invokes.Dequeue();
                if (inv.cancelled) continue;
                if (inv.target.m_Destroyed) { inv.cancelled = true; s_Pending.Remove(inv); continue; }
                if (inv.repeat < 0) s_Pending.Remove(inv);
                else { inv.due += Math.Max(inv.repeat, 0.001f); s_Invokes.Enqueue(inv, (inv.due, s_Sequence++)); }
                Call(inv.target, inv.method, false, null);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try { co.m_Done |= !co.m_Routine.MoveNext(); }
            catch (Exception e) { co.m_Done = true; LogException(e); }
            if (co.m_Done) return;
            // Any yielded value other than WaitForSeconds or WaitForEndOfFrame, including a
            // Coroutine or a nested IEnumerator, just resumes on the next frame. Unity waits for a
            // yielded coroutine to finish and runs a yielded IEnumerator as a nested coroutine.
            object y = co.m_Routine.Current;
            co.m_EndOfFrame = y is WaitForEndOfFrame;
            co.m_Frame = Time.frameCount;
            co.m_ResumeAt = y is WaitForSeconds w ? Time.time + w.m_Seconds : Time.time;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToList())
            {
                if (co.m_Done || !co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (co.m_EndOfFrame == endOfFrame && co.m_ResumeAt <= Time.time && (endOfFrame || co.m_Frame < Time.frameCount)) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
