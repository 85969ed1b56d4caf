// Stand-in for Unity's player loop: the host API (EngineHost), message dispatch and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static event Action Resetting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<string, int> levels = new Dictionary<string, int>();
        internal static string pendingLevel;
        internal static int frameCount, suspend;

        public static void Post(Action action) { lock (posted) posted.Add(action); }

        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            if (pendingLevel != null) LoadPendingLevel();
            Action[] actions;
            lock (posted) { actions = posted.ToArray(); posted.Clear(); }
            foreach (var a in actions)
            {
                try { a(); }
                catch (Exception e) { Debug.LogError(e); }
            }
            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
                if (b.live && !b.started) { b.started = true; Messages.Call(b, "Start"); }
            foreach (var b in snapshot) if (b.live && b.started) Messages.Call(b, "Update");
            foreach (var c in coroutines.ToArray()) c.Tick();
            coroutines.RemoveAll(c => c.done);
            ProcessDestroys();
            if (pendingLevel != null) LoadPendingLevel();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        // Sleeps a millisecond between frames so that HTTP answers (WWW) can arrive.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 1000, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) { Frame(deltaTime); Thread.Sleep(1); }
            return condition();
        }

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); levels.Clear();
            lock (posted) posted.Clear();
            Scenes.Clear();
            Resources.Clear();
            Input.Reset();
            Application.OpenedURLs.Clear();
            Application.loadedLevelName = "";
            Application.systemLanguage = SystemLanguage.English;
            Application.platform = RuntimePlatform.Android;
            pendingLevel = null;
            Time.time = Time.deltaTime = 0f;
            Resetting?.Invoke();
        }

        static void LoadPendingLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.isAsset && !g.keepOnLoad) DestroyNow(g);
            Application.loadedLevelName = name;
            // Level indices count scenes in the order they are first loaded since Reset, starting
            // at 0; Unity passes the scene's index in the build settings, so the numbers agree
            // only when scenes are first loaded in build order.
            if (!levels.TryGetValue(name, out int index)) levels[name] = index = levels.Count;
            if (Scenes.TryGetValue(name, out Action build)) build();
            else Debug.LogWarning("Application.LoadLevel: no scene registered for '" + name + "'");
            object[] args = { index };
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.InScene && b.gameObject.activeInHierarchy) Messages.Call(b, "OnLevelWasLoaded", args);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (suspend > 0 || b.destroyed) return;
            bool run = b.gameObject.InScene && b.gameObject.activeInHierarchy;
            if (run && !b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake");
                if (b.destroyed) return;
                run = b.gameObject.InScene && b.gameObject.activeInHierarchy;
            }
            bool on = run && b.enabled;
            if (on == b.live) return;
            b.live = on;
            Messages.Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
            foreach (var t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroyQueue.Where(d => d.Value <= Time.time).ToList();
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.Value <= Time.time);
                foreach (var d in due) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject g:
                    foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                    foreach (var t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
                    g.transform.SetParentKeepLocal(null);
                    g.transform.destroyed = g.destroyed = true;
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of " + t.name);
                    break;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        if (b.live) { b.live = false; Messages.Call(b, "OnDisable"); }
                        if (b.awoken) Messages.Call(b, "OnDestroy");
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The method named `name` declared by the type or a base (any visibility), preferring `argc` parameters, else none.
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo none = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argc) { found = m; break; }
                    if (n == 0 && none == null) none = m;
                }
            return cache[key] = found ?? none;
        }

        internal static bool Call(MonoBehaviour b, string name, object[] args = null)
        {
            MethodInfo m = Find(b.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return false;
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }
    }

    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.ShallowCopy();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            EngineHost.suspend++;
            try
            {
                root = Copy(src, null, map);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = position ?? src.transform.position;
                // Without a position the clone keeps the source's local rotation from Copy;
                // Unity's Instantiate takes the source's world rotation, so the two differ when
                // the source sits under a rotated parent.
                if (position.HasValue) root.transform.localRotation = rotation;
                foreach (var copy in map.Values.OfType<Component>()) Remap(copy, map);
            }
            finally { EngineHost.suspend--; }
            EngineHost.RefreshTree(root);
            return map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.self = src.self;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            g.transform.SetParentKeepLocal(parent);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                // Every field of the component is copied, private and non-serialized ones
                // included, and Remap below then fixes up only object references, arrays and
                // lists; Unity's Instantiate copies only serialized fields, so other fields start
                // at their declared defaults there.
                var copy = (Component)c.ShallowCopy();
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour b)
                {
                    b.awoken = b.started = b.live = false;
                    EngineHost.behaviours.Add(b);
                }
            }
            foreach (var child in src.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }

        // Points references into the original hierarchy at the clone's; arrays and lists get their own copy.
        // Delegates are not carried over (Unity does not serialize them).
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (c is Transform) return;
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o) { if (map.TryGetValue(o, out Object n)) f.SetValue(c, n); }
                    else if (v is Delegate) f.SetValue(c, null);
                    else if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        // Elements are remapped but not copied, so plain class instances in the
                        // array stay shared with the original; Unity's clone gets its own copies
                        // of serializable ones.
                        if (a.Rank == 1) for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var item in l) copy.Add(Map(item, map));
                        f.SetValue(c, copy);
                    }
                }
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            return v is Object o && map.TryGetValue(o, out Object n) ? n : v;
        }
    }
}
