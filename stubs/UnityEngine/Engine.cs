// Stand-in of Unity's player loop: the host (tests, example/) builds objects, marks prefabs and
// steps frames. Messages go by name to the most-derived type, private ones too, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly object NoArg = new object();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> pendingAwake = new List<GameObject>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double fixedTime;
        internal static bool inFixed;

        /// <summary>Live scene objects (not destroyed, not prefabs), in creation order.</summary>
        internal static IEnumerable<GameObject> Objects() => objects.Where(o => !o.destroyed && !o.prefab).ToArray();

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is T t && !c.destroyed) yield return t;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            pendingAwake.Add(go);
        }

        internal static void Added(Component c)
        {
            GameObject go = c.gameObject;
            if (go.awoken && !go.prefab && go.activeInHierarchy) Wake(c);
        }

        /// <summary>Host API: marks a built object and its children as a prefab template, which
        /// takes no part in the frame loop until it is cloned.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            MarkPrefab(go);
            return obj;
        }

        internal static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            pendingAwake.Remove(go);
            foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
        }

        /// <summary>Host API: runs Awake and OnEnable on the objects built since the last call
        /// (the frame loop does it too, before each frame).</summary>
        public static void Flush()
        {
            while (pendingAwake.Count > 0)
            {
                GameObject[] batch = pendingAwake.ToArray();
                pendingAwake.Clear();
                int before = destroys.Count;
                foreach (GameObject go in batch)
                    if (!go.destroyed && !go.prefab && !go.awoken && go.activeInHierarchy) WakeObject(go);
                // An object that destroys itself in Awake (a duplicate singleton) is gone before
                // its Start, as in Unity.
                RunDestroys(before);
            }
        }

        static void WakeObject(GameObject go)
        {
            go.awoken = true;
            foreach (Component c in go.components.ToArray()) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            Send(mb, "Awake", NoArg);
            if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable", NoArg);
        }

        internal static void Activated(GameObject go)
        {
            if (go.prefab) return;
            if (!go.awoken) { if (!pendingAwake.Contains(go)) WakeObject(go); }
            else foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled) Send(mb, "OnEnable", NoArg);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject go)
        {
            if (go.prefab || !go.awoken) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabled) Send(mb, "OnDisable", NoArg);
                    foreach (Coroutine co in mb.routines) co.done = true;
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message on one behaviour; exceptions are logged as Unity does.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null || mb.destroyed) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg == NoArg ? null : arg };
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Send(mb, name, arg);
        }

        // ---- instantiate ----

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c) CopyFields(pair.Key, c, map);
            Transform t = copy.transform;
            t.parentT = null;
            if (parent != null) t.SetParent(parent, worldPositionStays);
            place?.Invoke(t);
            Flush();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(true) { name = src.name, layer = src.layer, tag = src.tag };
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            foreach (Component c in src.components)
            {
                Component copy = c is Transform ? new Transform() : (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            objects.Add(go);
            pendingAwake.Add(go);
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Transform child in st.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.parentT = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>Copies what Unity serializes (public or [SerializeField] fields of game
        /// scripts, every field of stand-in components) and points references into the copied
        /// hierarchy at the copies; other fields keep their initial values.</summary>
        static void CopyFields(object from, Component to, Dictionary<object, object> map)
        {
            if (to is Transform) return;
            for (Type t = to.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    bool serialized = standIn || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)));
                    if (!serialized || f.FieldType.IsSubclassOf(typeof(Delegate)) || (standIn && f.IsDefined(typeof(EngineStateAttribute)))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map, standIn ? 0 : 1));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            if (depth == 0 || depth > 3 || value is string) return value;
            Type type = value.GetType();
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (object item in (System.Collections.IList)value) list.Add(Remap(item, map, depth + 1));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add((obj, Time.timeAsDouble + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // A Transform passed here takes its whole GameObject with it; Unity refuses to destroy
            // a Transform and logs an error.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, go.awoken);
                go.destroyed = true;
                go.transform.parentT?.children.Remove(go.transform);
                objects.Remove(go);
                pendingAwake.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.awoken);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool awoken)
        {
            if (c is MonoBehaviour mb)
            {
                if (awoken && mb.gameObject.activeInHierarchy && mb.enabled) Send(mb, "OnDisable", NoArg);
                if (awoken) Send(mb, "OnDestroy", NoArg);
                foreach (Coroutine co in mb.routines) co.done = true;
            }
            c.destroyed = true;
        }

        /// <summary>Destroys what is due among the requests from index <paramref name="from"/> on.</summary>
        static void RunDestroys(int from = 0)
        {
            double now = Time.timeAsDouble + 1e-6;
            var due = destroys.Skip(from).Where(d => d.at <= now).ToList();
            destroys.RemoveAll(due.Contains);
            foreach (var d in due) DestroyNow(d.obj);
        }

        // ---- the frame ----

        /// <summary>Host API: runs frames of 0.02 s each.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Application.quitCalled; i++) Frame();
        }

        static MonoBehaviour[] Behaviours() => Live<MonoBehaviour>().ToArray();

        static void Starts()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.enabled && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start", NoArg);
                }
        }

        static void Pass(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, message, NoArg);
        }

        static void Frame()
        {
            Flush();
            Time.Advance();
            Input.BeginFrame();
            Starts();
            inFixed = true;
            while (fixedTime + Time.fixedDeltaTime <= Time.timeAsDouble + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Pass("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }
            inFixed = false;
            Starts();
            Pass("Update");
            Animator.UpdateAll(Time.deltaTime);
            RunRoutines();
            Pass("LateUpdate");
            RunDestroys();
            SceneManagement.SceneManager.LoadPending();
            Flush();
            Input.EndFrame();
        }

        static void RunRoutines()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                foreach (Coroutine co in mb.routines.ToArray())
                    if (!co.done && co.Ready()) co.Advance();
                mb.routines.RemoveAll(co => co.done);
                foreach (Timer t in mb.timers.ToArray())
                {
                    if (mb.destroyed || !mb.timers.Contains(t) || Time.timeAsDouble + 1e-6 < t.due) continue;
                    t.due += Math.Max(t.repeat, 1e-4);
                    Send(mb, t.method, NoArg);
                }
            }
        }

        internal sealed class Timer
        {
            internal readonly string method;
            internal readonly float repeat;
            internal double due;
            internal Timer(string method, float time, float repeat)
            {
                this.method = method;
                this.repeat = repeat;
                due = Time.timeAsDouble + time;
            }
        }

        /// <summary>Host API: removes every object and resets time, input, scenes and logs
        /// (between tests). Stale references then compare equal to null.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear();
            pendingAwake.Clear();
            destroys.Clear();
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Debug.logged.Clear();
            Application.quitCalled = false;
            Cursor.visible = true;
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Host API: destroys everything not kept by DontDestroyOnLoad (a scene unload).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.keep && !go.prefab) DestroyNow(go);
            destroys.RemoveAll(d => d.obj == null);
        }
    }

    /// <summary>Marks stand-in fields that are runtime state, not serialized (not copied on Instantiate).</summary>
    [AttributeUsage(AttributeTargets.Field)] internal sealed class EngineStateAttribute : Attribute { }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public const float frameTime = 0.02f;
        static float frameDelta;
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime * (timeScale > 0 ? 1 : 0) : frameDelta;
        internal static double timeAsDouble => now;

        internal static void Advance()
        {
            // Every frame lasts exactly frameTime scaled by timeScale, so a run repeats the same
            // way each time; Unity measures the real time between frames.
            frameDelta = frameTime * timeScale;
            now += frameDelta;
        }

        internal static void Reset()
        {
            now = 0; frameDelta = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }

    public static class Debug
    {
        /// <summary>Everything logged since Engine.Reset (the host reads it).</summary>
        public static readonly List<string> logged = new List<string>();
        static void Write(string line) { logged.Add(line); Console.WriteLine(line); }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception e) => Write("Exception: " + e);
    }

    public static class Application
    {
        public static bool quitCalled;
        /// <summary>
        /// Only sets a flag, which ends Engine.Step; Unity closes the player and ignores the call
        /// in the editor.
        /// </summary>
        public static void Quit() => quitCalled = true;
    }

    public class MissingReferenceException : Exception { }

    public static class Cursor { public static bool visible = true; }
    public static class Screen { public static bool fullScreen = true; }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing here; Unity draws the sphere in the Scene view when gizmos are shown.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
