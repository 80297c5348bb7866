// Stand-in for the Unity player loop: the life cycle messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, end-of-frame destruction, scene loads,
// and the placeholder rule for prefab contents. EngineHost is what the host (the Player, the
// tests) calls to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: runs frames, resets, and hears a quit.</summary>
    public static class EngineHost
    {
        /// <summary>
        /// Every Step advances time by this fixed sixtieth of a second, unlike Unity, whose frame
        /// time varies with the real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Set when the application quit (Application.Quit, or the host's Quit).</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Quits as Unity does: OnApplicationQuit goes once to the started, active behaviours.</summary>
        public static void Quit() { Engine.Quit(); }

        /// <summary>Builds the objects of a scene when it is loaded (the first one included).</summary>
        public static Action<string> SceneBuilder { get; set; }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step() { Engine.Step(FrameTime); }

        public static void Step(int frames) { for (int i = 0; i < frames && !QuitRequested; i++) Engine.Step(FrameTime); }

        /// <summary>Every live object, roots first in creation order, each followed by its children.</summary>
        public static IEnumerable<GameObject> Hierarchy() { return Paths().Select(p => p.Value); }

        /// <summary>
        /// Every live object in hierarchy order with its path, "Canvas/Title/Button". Where
        /// siblings share a name, each segment carries its place among them: "selection[1]".
        /// </summary>
        public static IEnumerable<KeyValuePair<string, GameObject>> Paths()
        {
            return Paths(null, Engine.Roots().Select(r => r.transform).ToList());
        }

        private static IEnumerable<KeyValuePair<string, GameObject>> Paths(string parent, List<Transform> siblings)
        {
            foreach (Transform t in siblings)
            {
                List<Transform> same = siblings.Where(x => x.name == t.name).ToList();
                string segment = same.Count > 1 ? t.name + "[" + same.IndexOf(t) + "]" : t.name;
                string path = parent == null ? segment : parent + "/" + segment;
                yield return new KeyValuePair<string, GameObject>(path, t.gameObject);
                foreach (KeyValuePair<string, GameObject> p in Paths(path, t.children.Where(c => !c.destroyed).ToList())) yield return p;
            }
        }

        /// <summary>Finds a live object by hierarchy path; active objects first.</summary>
        public static GameObject FindByPath(string path)
        {
            List<GameObject> all = Paths().Where(p => p.Key == path).Select(p => p.Value).ToList();
            return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
        }
    }

    internal static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        private static string pendingScene;
        internal static event Action<float> Ticked;
        /// <summary>After LateUpdate, before end-of-frame coroutines: canvases rebuild what changed (Canvas.willRenderCanvases).</summary>
        internal static event Action WillRenderCanvases;

        private sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

        internal static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray(); }

        internal static int RootIndex(GameObject g) { return Roots().ToList().IndexOf(g); }

        /// <summary>
        /// The object and its children, depth first. Without includeInactive, an object whose own
        /// flag is off is left out with its subtree; the parents above the object are not asked.
        /// </summary>
        internal static IEnumerable<GameObject> SelfAndDescendants(GameObject g, bool includeInactive)
        {
            if (g.destroyed || (!includeInactive && !g.activeSelfFlag && !g.asset)) yield break;
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
            {
                foreach (GameObject d in SelfAndDescendants(c.gameObject, includeInactive)) yield return d;
            }
        }

        internal static GameObject FindActive(string name)
        {
            if (name.Contains("/"))
            {
                // "a/b" finds b under any active a; "/a/b" only under a root a.
                string trimmed = name.TrimStart('/');
                string first = trimmed.Split('/')[0];
                IEnumerable<GameObject> starts = name.StartsWith("/") ? Roots() : LiveObjects();
                foreach (GameObject root in starts.Where(r => r.name == first && r.activeInHierarchy))
                {
                    string rest = trimmed.Substring(first.Length).TrimStart('/');
                    Transform t = rest.Length == 0 ? root.transform : root.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }

        internal static Transform TransformOf(Object o)
        {
            if (o is GameObject g) return g.transform;
            if (o is Component c) return c.transform;
            return null;
        }

        internal static GameObject NewPlaceholder(string name, Transform parent)
        {
            GameObject g = new GameObject(name, true, parent != null && parent.gameObject.asset);
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        // ---- life cycle ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).ToArray();
                found = named.FirstOrDefault();
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, new object[m.GetParameters().Length]);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static void Message(MonoBehaviour b, string name)
        {
            object r = Invoke(b, name);
            // Any message that returns an IEnumerator is started here as a coroutine, Awake
            // included, unlike Unity, where Awake cannot be a coroutine.
            if (r is IEnumerator routine && b.gameObject.activeInHierarchy) StartCoroutine(b, routine);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.asset) behaviours.Add(mb);
            if (!(c is Behaviour b) || !c.gameObject.activeInHierarchy) return;
            if (c is MonoBehaviour m) Awake(m);
            if (b.enabledFlag && !b.destroyed) Enable(b);
        }

        private static void Awake(MonoBehaviour m)
        {
            if (m.awoken) return;
            m.awoken = true;
            Message(m, "Awake");
        }

        private static void Enable(Behaviour b)
        {
            if (b is MonoBehaviour m) Message(m, "OnEnable");
            else if (b is IEngineBehaviour e) e.OnEngineEnable();
        }

        private static void Disable(Behaviour b)
        {
            if (b is MonoBehaviour m) Message(m, "OnDisable");
            else if (b is IEngineBehaviour e) e.OnEngineDisable();
        }

        internal static List<Behaviour> ActiveBehaviours(GameObject g)
        {
            return SelfAndDescendants(g, true).SelectMany(x => x.components).OfType<Behaviour>()
                .Where(b => b.isActiveAndEnabled).ToList();
        }

        internal static void ApplyActivation(GameObject g, List<Behaviour> before)
        {
            List<GameObject> all = SelfAndDescendants(g, true).ToList();
            foreach (GameObject x in all)
            {
                if (!x.activeInHierarchy) StopCoroutines(c => c.owner.gameObject == x);
            }
            foreach (GameObject x in all.Where(x => x.activeInHierarchy))
            {
                foreach (MonoBehaviour m in x.components.OfType<MonoBehaviour>().ToArray()) Awake(m);
            }
            List<Behaviour> now = ActiveBehaviours(g);
            foreach (Behaviour b in before.Where(b => !now.Contains(b))) Disable(b);
            foreach (Behaviour b in now.Where(b => !before.Contains(b))) Enable(b);
        }

        internal static void EnabledChanged(Behaviour b, bool wasActive)
        {
            if (wasActive && !b.isActiveAndEnabled) Disable(b);
            else if (!wasActive && b.isActiveAndEnabled) Enable(b);
        }

        internal static void MarkDontDestroy(Object target)
        {
            Transform t = TransformOf(target);
            if (t != null) t.root.gameObject.dontDestroy = true;
        }

        // ---- placeholder rule ----

        /// <summary>
        /// A component added to a placeholder object gets its null serialized fields of engine
        /// object types filled: a component or GameObject becomes a placeholder child named after
        /// the field, an asset a blank asset of that name. Lists stay empty.
        /// </summary>
        internal static void FillSerializedFields(Component c)
        {
            // Unity leaves an unassigned reference field null; this stub instead fills it with
            // placeholders, and it stops filling once the component sits more than six placeholder
            // objects deep, which bounds how far placeholders can nest inside placeholders.
            int depth = 0;
            for (Transform t = c.transform; t != null && t.gameObject.placeholder; t = t.parent) depth++;
            if (depth > 6) return;
            for (Type type = c.GetType(); type != null && type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), true);
                    if (!serialized || f.IsInitOnly || !typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    if (f.GetValue(c) is Object existing && existing) continue;
                    object value = PlaceholderFor(f.FieldType, f.Name, c.transform);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        private static object PlaceholderFor(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject)) return parent.Find(name).gameObject;
            if (typeof(Transform).IsAssignableFrom(type)) return parent.Find(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                return GameObject.CanAdd(type) ? parent.Find(name).gameObject.GetComponent(type) : null;
            }
            if (type.IsAbstract) return null;
            Object asset = Resources.Blank(type, name);
            return asset;
        }

        // ---- instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject g) return CloneObject(g, parent, true);
            if (original is Component c)
            {
                GameObject copy = CloneObject(c.gameObject, parent, true);
                return copy.GetComponent(c.GetType());
            }
            return original.CloneAsset();
        }

        private static GameObject CloneObject(GameObject source, Transform parent, bool root)
        {
            GameObject copy = new GameObject(root ? source.name + "(Clone)" : source.name, source.placeholder, false);
            copy.viewed = source.viewed;
            copy.activeSelfFlag = false;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)source.transform).sizeDelta;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children.ToArray()) CloneObject(child.gameObject, copy.transform, false);
            foreach (Component c in source.components.Where(x => !(x is Transform)))
            {
                // Each component is added fresh by its type, so its serialized field values are
                // not copied from the source, unlike Unity's Instantiate, which copies them; of
                // the transform, only local position, scale and sizeDelta are carried over above.
                copy.AddComponent(c.GetType());
            }
            copy.SetActive(source.activeSelfFlag);
            return copy;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null) StopCoroutines(c => c == routine);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) { StopCoroutines(c => c.owner == owner); }

        private static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        coroutines.Remove(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = y;
                co.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.waitingFor;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.resumeTime - 0.00001f;
            if (y is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (y is Coroutine other) return other.done;
            return Time.frameCount >= co.resumeFrame;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || !co.owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time });
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!i.target) { invokes.Remove(i); continue; }
                if (Time.time < i.time || !i.target.isActiveAndEnabled) continue;
                invokes.Remove(i);
                Invoke(i.target, i.method);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject g) DestroyObject(g);
            else if (obj is Transform t) DestroyObject(t.gameObject);
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.isActiveAndEnabled) Disable(b);
                if (c is MonoBehaviour m && m.awoken && !m.destroyCalled) { m.destroyCalled = true; Message(m, "OnDestroy"); }
                c.destroyed = true;
                // A component made with new (a scene wrapper) is on no object.
                c.gameObject?.components.Remove(c);
                StopCoroutines(x => x.owner == c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyObject(GameObject g)
        {
            if (g.destroyed) return;
            List<GameObject> all = SelfAndDescendants(g, true).ToList();
            foreach (Behaviour b in ActiveBehaviours(g)) Disable(b);
            foreach (GameObject x in all)
            {
                foreach (MonoBehaviour m in x.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (m.awoken && !m.destroyCalled) { m.destroyCalled = true; Message(m, "OnDestroy"); }
                }
            }
            foreach (GameObject x in all)
            {
                StopCoroutines(c => c.owner.gameObject == x);
                foreach (Component c in x.components) c.destroyed = true;
                x.destroyed = true;
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            g.transform.parentTransform = null;
            objects.RemoveAll(x => x.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> p in pendingDestroy.ToArray())
            {
                if (Time.time + 0.00001f < p.Value) continue;
                pendingDestroy.Remove(p);
                if (p.Key) DestroyNow(p.Key);
            }
        }

        // ---- scenes ----

        internal static void RequestScene(string name) { pendingScene = name; }

        private static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in Roots().Where(r => !r.dontDestroy)) DestroyObject(root);
            SceneManagement.SceneManager.activeName = name;
            EngineHost.SceneBuilder?.Invoke(name);
        }

        internal static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            foreach (MonoBehaviour m in behaviours.ToArray().Where(b => b.started && b.isActiveAndEnabled)) Invoke(m, "OnApplicationQuit");
        }

        // ---- the frame ----

        internal static void Step(float dt)
        {
            // This loop has no FixedUpdate, physics or rendering step, unlike Unity's player loop;
            // a frame runs Start, Update, invokes, coroutines, LateUpdate, canvas rebuilds,
            // end-of-frame coroutines, destroys and a pending scene load, in that order.
            Time.Advance(dt);
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (!m.started && m.isActiveAndEnabled)
                {
                    m.started = true;
                    Message(m, "Start");
                }
            }
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (m.started && m.isActiveAndEnabled) Invoke(m, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            Ticked?.Invoke(dt);
            foreach (MonoBehaviour m in behaviours.ToArray())
            {
                if (m.started && m.isActiveAndEnabled) Invoke(m, "LateUpdate");
            }
            WillRenderCanvases?.Invoke();
            RunCoroutines(true);
            RunDestroys();
            LoadPendingScene();
            Input.EndFrame();
        }
    }

    /// <summary>Engine-side behaviours (UI, audio) that react to enable and disable.</summary>
    internal interface IEngineBehaviour
    {
        void OnEngineEnable();
        void OnEngineDisable();
    }
}
