// Not a Unity API: the host's part (what the Unity player does around the scripts): runs frames,
// calls the scripts' messages, coroutines, Invoke timers, Destroy, and resets the world for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        static bool inFrame;

        class Timer { public MonoBehaviour target; public string method; public float at; }

        /// <summary>Runs one frame of that many (unscaled) seconds.</summary>
        public static void Step(float seconds = 1f / 60f)
        {
            frame++;
            Time.Advance(seconds);
            inFrame = true;
            try
            {
                foreach (MonoBehaviour mb in Scripts()) StartIfDue(mb);
                // Physics here only moves each active Rigidbody2D by velocity times deltaTime once
                // per frame; no FixedUpdate message is sent and no collisions are found, unlike
                // Unity's fixed-step physics.
                foreach (Component c in components.ToArray())
                    if (c is Rigidbody2D body && !c.destroyed && c.go.activeInHierarchy)
                        c.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                foreach (MonoBehaviour mb in Scripts())
                    if (Live(mb)) { StartIfDue(mb); if (Live(mb)) Call(mb, "Update", null); }
                RunTimers();
                foreach (Coroutine co in coroutines.ToArray())
                    if (!co.done && co.yieldFrame < frame && Ready(co)) Advance(co);
                coroutines.RemoveAll(c => c.done);
                foreach (MonoBehaviour mb in Scripts())
                    if (Live(mb) && mb.started) Call(mb, "LateUpdate", null);
            }
            finally
            {
                inFrame = false;
                while (pendingDestroy.Count > 0)
                {
                    Object o = pendingDestroy[0];
                    pendingDestroy.RemoveAt(0);
                    DestroyNow(o);
                }
            }
        }

        /// <summary>Runs frames of 1/60 s for that much unscaled time.</summary>
        public static void Run(float seconds)
        {
            const float dt = 1f / 60f;
            for (float t = 0; t < seconds - dt * 0.5f; t += dt) Step(dt);
        }

        /// <summary>Runs frames (sleeping 2 ms of real time between them, for HTTP) until the condition holds.</summary>
        public static bool RunUntil(Func<bool> condition, float timeoutRealSeconds = 10f)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutRealSeconds);
            while (!condition() && DateTime.UtcNow < end)
            {
                Step();
                Thread.Sleep(2);
            }
            return condition();
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run, as on a scene change), drops timers and
        /// coroutines, clears PlayerPrefs, sets timeScale 1, the clocks to 0 and the loaded scene to "".</summary>
        public static void Reset()
        {
            inFrame = false;
            for (int i = 0; i < 10 && objects.Count > 0; i++)
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            timers.Clear();
            pendingDestroy.Clear();
            PlayerPrefs.DeleteAll();
            Time.ResetClocks();
            Application.loadedLevelName = "";
            frame = 0;
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledCalled; }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) yield return mb;
        }

        static void StartIfDue(MonoBehaviour mb)
        {
            if (!Live(mb) || mb.started) return;
            mb.started = true;
            Call(mb, "Start", null);
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; if (m.GetParameters().Length == 0) break; }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the named method if the script has it; an exception is logged, as Unity does.</summary>
        internal static bool Call(Object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            object result = Invoke(target, m, arg);
            if (result is IEnumerator routine && target is MonoBehaviour mb && mb.go.activeInHierarchy) StartCoroutine(mb, routine);
            return true;
        }

        internal static object CallReturning(Object target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name);
            return m == null ? null : Invoke(target, m, arg);
        }

        static object Invoke(Object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- activation ----

        /// <summary>Brings the scripts of go and its children in line with their active state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Refresh(mb);
            if (!go.activeInHierarchy)
                foreach (Component c in go.components) if (c is MonoBehaviour mb) StopCoroutines(mb);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>Awake on first activation; OnEnable/OnDisable when active-and-enabled changes.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken && mb.go.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
                if (mb.destroyed) return;
            }
            bool want = mb.awoken && mb.enabledSelf && mb.go.activeInHierarchy;
            if (want && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable", null); }
            else if (!want && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Outside Step the object goes at once here; Unity always delays Destroy until the end
            // of the current frame.
            if (inFrame) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); }
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
            var gos = new List<GameObject>();
            var parts = new List<Component>();
            if (obj is GameObject root) Subtree(root, gos, parts);
            else if (obj is Component comp) parts.Add(comp);
            foreach (Component c in parts)
                if (c is MonoBehaviour mb && mb.enabledCalled && !mb.destroyed) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
            foreach (Component c in parts)
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) { Call(mb, "OnDestroy", null); }
            foreach (Component c in parts)
            {
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                components.RemoveAll(x => ReferenceEquals(x, c));
                c.destroyed = true;
                if (c is MonoBehaviour mb) { StopCoroutines(mb); timers.RemoveAll(t => ReferenceEquals(t.target, mb)); }
            }
            foreach (GameObject go in gos)
            {
                if (go.transform.parent != null) go.transform.parent.children.RemoveAll(x => ReferenceEquals(x, go.transform));
                objects.RemoveAll(x => ReferenceEquals(x, go));
                go.destroyed = true;
            }
            obj.destroyed = true;
        }

        static void Subtree(GameObject go, List<GameObject> gos, List<Component> parts)
        {
            if (go.destroyed) return;
            gos.Add(go);
            parts.AddRange(go.components);
            foreach (Transform child in go.transform.children) Subtree(child.gameObject, gos, parts);
        }

        /// <summary>Live components of that type on active objects (enabled, for Behaviours), in creation order.</summary>
        internal static IEnumerable<Object> Alive(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (Component c in components.ToArray())
                if (type.IsInstanceOfType(c) && !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabledSelf))
                    yield return c;
        }

        // ---- Invoke timers (scaled time; they keep running while the object is inactive) ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time)
        {
            timers.Add(new Timer { target = mb, method = method, at = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            timers.RemoveAll(t => ReferenceEquals(t.target, mb) && (method == null || t.method == method));
        }

        static void RunTimers()
        {
            var due = timers.FindAll(t => t.at <= Time.time + 1e-5f);
            due.Sort((a, b) => a.at != b.at ? a.at.CompareTo(b.at) : timers.IndexOf(a).CompareTo(timers.IndexOf(b)));
            foreach (Timer t in due)
            {
                if (!timers.Remove(t) || t.target.destroyed) continue;
                if (!Call(t.target, t.method, null))
                    Debug.LogError("Trying to Invoke method: " + t.target.GetType().Name + "." + t.method + " couldn't be called.");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, mb)) co.Stop();
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-5f >= co.resumeAt;
                case Coroutine other: return other.done;
                // Any other yielded value resumes on the next frame here; Unity resumes after
                // WaitForEndOfFrame at the end of the same frame.
                default: return true;
            }
        }

        /// <summary>Runs the coroutine up to its next yield; a yielded IEnumerator runs as a sub-routine.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Stop(); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.yieldFrame = frame;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }
    }
}
