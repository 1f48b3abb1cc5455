// Stand-in for the Unity player loop, driven by the host: object registry, Awake/OnEnable/Start/
// Update/FixedUpdate/LateUpdate/OnDisable/OnDestroy messages found by reflection, coroutines, Invoke,
// end-of-frame Destroy, scene loading through builders the host registers, Resources lookup, mouse
// messages and trigger physics. Time runs on a simulated clock: each Frame advances FrameStep seconds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time one frame advances (60 frames a second).</summary>
        public static float FrameStep = 1f / 60f;
        /// <summary>Receives every Debug.Log line.</summary>
        public static Action<string> Log = Console.WriteLine;
        /// <summary>Raised at the end of Reset; stand-ins that keep static state clear it here.</summary>
        public static event Action Resetting;
        /// <summary>Folder holding the game's Resources data files (text assets).</summary>
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Set once Application.Quit has run.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every URL Application.OpenURL was asked to open.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>The GameObject under the pointer, for OnMouse* messages (the host decides what it is).</summary>
        public static GameObject MouseOver;
        public static int TouchCount;
        public static string ActiveScene { get; private set; } = "";

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(float at, Action action)> scheduled = new List<(float, Action)>();
        static readonly List<(float at, Object obj)> destroyQueue = new List<(float, Object)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loadedAssets = new Dictionary<string, Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static int buildDepth;
        static bool inFrame;
        static float fixedAccumulator;
        static string pendingScene;
        static AsyncOperation pendingAsync;
        static GameObject lastMouseOver, mouseDownTarget;

        internal sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        // ---------------------------------------------------------------- host API

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); scheduled.Clear();
            destroyQueue.Clear(); scenes.Clear(); resources.Clear(); loadedAssets.Clear(); touching.Clear();
            pendingStarts.Clear(); OpenedUrls.Clear();
            buildDepth = 0; inFrame = false; fixedAccumulator = 0; pendingScene = null; pendingAsync = null;
            lastMouseOver = mouseDownTarget = MouseOver = null; TouchCount = 0; QuitRequested = false; ActiveScene = "";
            Time.ResetClock();
            Input.ResetState();
            Resetting?.Invoke();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>A prefab: an asset GameObject that never gets messages; Instantiate gives live copies.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name) { isAssetRoot = true };

        /// <summary>Awake and OnEnable of objects made inside the scope wait until the scope ends, as in a scene load.</summary>
        public static IDisposable BuildScope() { buildDepth++; return new ScopeEnd(); }

        sealed class ScopeEnd : IDisposable
        {
            bool ended;
            public void Dispose()
            {
                if (ended) return;
                ended = true;
                if (--buildDepth == 0) AwakePending();
            }
        }

        /// <summary>Gives a GameObject a RectTransform in place of its Transform (UI objects have one).</summary>
        public static void UseRectTransform(GameObject go)
        {
            if (go.m_transform is RectTransform) return;
            var old = go.m_transform;
            var rt = new RectTransform { gameObject = go };
            old.CopyLocal(rt);
            rt.parentInternal = old.parentInternal;
            if (old.parentInternal != null) old.parentInternal.children[old.parentInternal.children.IndexOf(old)] = rt;
            foreach (var c in old.children) { c.parentInternal = rt; rt.children.Add(c); }
            old.children.Clear();
            go.components[go.components.IndexOf(old)] = rt;
            go.m_transform = rt;
            old.destroyed = true;
        }

        /// <summary>Loads a scene: at once outside a frame, at the end of the frame inside one.</summary>
        public static void LoadScene(string name)
        {
            // Unity finishes LoadScene only in the following frame; here the new scene's objects
            // already exist when LoadScene returns if it was called outside Frame, and when the
            // current Frame returns if it was called inside one.
            if (inFrame) pendingScene = name;
            else DoLoadScene(name);
        }

        public static void RunSeconds(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameStep - 1e-4f);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs the action once this much unscaled game-clock time has passed (even at timeScale 0).</summary>
        public static void Schedule(float unscaledSeconds, Action action) => scheduled.Add((Time.unscaledTime + unscaledSeconds, action));

        /// <summary>Sends a message to every live behaviour (OnApplicationFocus, OnApplicationPause ...).</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (var g in LiveObjects().ToList()) Send(g, message, arg);
        }

        public static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && !g.IsAsset);

        public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
        public static void SetMouseButton(int button, bool down) => Input.Set(KeyCode.Mouse0 + button, down);

        // ---------------------------------------------------------------- the frame

        public static void Frame()
        {
            inFrame = true;
            Time.BeginFrame(FrameStep);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call(m => m.fixedUpdate);
                Physics.Step();
                foreach (var c in coroutines.ToArray()) if (c.WaitsForFixed) c.Step();
                Time.inFixedStep = false;
            }
            MouseEvents();
            RunStarts();
            Call(m => m.update);
            RunInvokes();
            foreach (var c in coroutines.ToArray()) if (c.Due()) c.Step();
            coroutines.RemoveAll(c => c.done);
            TweenUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            Call(m => m.lateUpdate);
            foreach (var c in coroutines.ToArray()) if (c.WaitsForEndOfFrame) c.Step();
            // Queued destroys run after the end-of-frame coroutines, so a coroutine resuming from
            // WaitForEndOfFrame still finds these objects alive; Unity destroys them after the
            // update loop, before rendering and so before WaitForEndOfFrame resumes.
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            if (pendingAsync != null && pendingAsync.allowSceneActivation) pendingScene = pendingAsyncScene;
            if (pendingScene != null)
            {
                var s = pendingScene; var op = pendingAsync;
                pendingScene = null; pendingAsync = null;
                DoLoadScene(s);
                op?.Complete();
            }
            else if (pendingAsync != null) pendingAsync.m_progress = 0.9f;
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
            inFrame = false;
        }

        static string pendingAsyncScene;

        /// <summary>Wired to DOTween's per-frame update and to the blank placeholder sprite (stubs/UnityEngine/Wiring.cs).</summary>
        internal static Action<float, float> TweenUpdate;
        internal static Func<string, Object> BlankSprite;

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            if (pendingAsync != null) pendingAsync.Complete();
            pendingAsync = op;
            pendingAsyncScene = name;
            return op;
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (var b in batch)
                {
                    b.startPending = false;
                    if (b.destroyed || b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    var start = Table(b.GetType()).start;
                    if (start == null) continue;
                    try
                    {
                        var r = start.Invoke(b, null);
                        if (r is System.Collections.IEnumerator e) b.StartCoroutine(e);
                    }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
        }

        static void Call(Func<Messages, Action<MonoBehaviour>> pick)
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.destroyed || !b.started || !b.m_enabled || !b.gameObject.activeInHierarchy) continue;
                var m = pick(Table(b.GetType()));
                if (m == null) continue;
                try { m(b); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at) continue;
                invokes.Remove(i);
                CallByName(i.owner, i.method, null);
            }
            foreach (var s in scheduled.Where(s => s.at <= Time.unscaledTime).ToList())
            {
                scheduled.Remove(s);
                try { s.action(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time });

        static void MouseEvents()
        {
            var hit = MouseOver != null && MouseOver.activeInHierarchy ? MouseOver : null;
            if (Input.GetMouseButtonDown(0)) { mouseDownTarget = hit; if (hit != null) Send(hit, "OnMouseDown", null); }
            else if (Input.GetMouseButtonUp(0))
            {
                if (mouseDownTarget != null)
                {
                    if (hit == mouseDownTarget) Send(hit, "OnMouseUpAsButton", null);
                    Send(mouseDownTarget, "OnMouseUp", null);
                }
                mouseDownTarget = null;
            }
            else if (Input.GetMouseButton(0) && mouseDownTarget != null) Send(mouseDownTarget, "OnMouseDrag", null);
            if (hit == lastMouseOver) { if (hit != null) Send(hit, "OnMouseOver", null); }
            else
            {
                if (lastMouseOver != null) Send(lastMouseOver, "OnMouseExit", null);
                if (hit != null) { Send(hit, "OnMouseEnter", null); Send(hit, "OnMouseOver", null); }
            }
            lastMouseOver = hit;
        }

        // ---------------------------------------------------------------- scenes and resources

        static void DoLoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded."); return; }
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.IsAsset && g.transform.parent == null && !g.dontDestroyOnLoad) DestroyNow(g);
            ActiveScene = name;
            using (BuildScope()) build();
            Debug.Log("Scene loaded: " + name);
        }

        internal static Object LoadResource(string path, Type type)
        {
            if (resources.TryGetValue(path, out var a)) return type.IsInstanceOfType(a) ? a : null;
            if (loadedAssets.TryGetValue(type.Name + ":" + path, out a)) return a;
            Object found = null;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                // Only these five extensions are tried; Unity also loads text assets from further
                // extensions, such as .html, .htm, .yaml and .fnt.
                foreach (var ext in new[] { ".txt", ".json", ".bytes", ".csv", ".xml" })
                {
                    var file = Path.Combine(ResourcesFolder, path + ext);
                    if (File.Exists(file)) { found = new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path)); break; }
                }
            }
            else if (type.Name == "Sprite" && BlankSprite != null) found = BlankSprite(Path.GetFileName(path));
            if (found != null) loadedAssets[type.Name + ":" + path] = found;
            return found;
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        // ---------------------------------------------------------------- object life

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (buildDepth == 0 && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void AwakePending()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && !b.awakened && b.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.awakened) return;
            b.awakened = true;
            Invoke(b, Table(b.GetType()).awake);
            if (!b.destroyed && b.m_enabled && b.gameObject.activeInHierarchy) Enable(b);
        }

        static void Enable(MonoBehaviour b)
        {
            Invoke(b, Table(b.GetType()).onEnable);
            if (!b.started && !b.startPending && !b.destroyed) { b.startPending = true; pendingStarts.Add(b); }
        }

        static void Disable(MonoBehaviour b) => Invoke(b, Table(b.GetType()).onDisable);

        internal static void Activate(GameObject g)
        {
            foreach (var o in g.Walk(false).ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.destroyed || !o.activeInHierarchy) continue;
                    if (!b.awakened) { if (buildDepth == 0) Wake(b); }
                    else if (b.m_enabled) Enable(b);
                }
        }

        /// <summary>g and the descendants that were active with it get OnDisable, and their coroutines stop.</summary>
        internal static void Deactivate(GameObject g)
        {
            foreach (var o in WasActive(g, true).ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.destroyed || !b.awakened) continue;
                    foreach (var c in b.coroutines.ToArray()) c.Stop();
                    if (b.m_enabled) Disable(b);
                }
        }

        static IEnumerable<GameObject> WasActive(GameObject g, bool top)
        {
            if (!top && !g.m_active) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in WasActive(c.gameObject, false)) yield return d;
        }

        static IEnumerable<GameObject> AllDescendants(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in AllDescendants(c.gameObject)) yield return d;
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.awakened || !b.gameObject.activeInHierarchy) return;
            if (b.m_enabled) Enable(b); else Disable(b);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            destroyQueue.Add((Time.time + t, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                bool active = g.activeInHierarchy;
                foreach (var o in AllDescendants(g).Reverse().ToList())
                {
                    foreach (var c in o.components.ToList()) KillComponent(c, active && o.ActiveIgnoringAsset);
                    o.destroyed = true;
                }
                g.transform.parentInternal?.children.Remove(g.transform);
                g.transform.parentInternal = null;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
                KillComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void KillComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                foreach (var co in b.coroutines.ToArray()) co.Stop();
                invokes.RemoveAll(i => i.owner == b);
                if (b.awakened && active && b.m_enabled) Disable(b);
                if (b.awakened) Invoke(b, Table(b.GetType()).onDestroy);
            }
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- messages

        internal sealed class Messages
        {
            public MethodInfo awake, start, onEnable, onDisable, onDestroy;
            public Action<MonoBehaviour> update, fixedUpdate, lateUpdate;
        }

        static readonly Dictionary<Type, Messages> tables = new Dictionary<Type, Messages>();

        static Messages Table(Type t)
        {
            if (tables.TryGetValue(t, out var m)) return m;
            m = new Messages
            {
                awake = FindMethod(t, "Awake", null, 0), start = FindMethod(t, "Start", null, 0),
                onEnable = FindMethod(t, "OnEnable", null, 0), onDisable = FindMethod(t, "OnDisable", null, 0),
                onDestroy = FindMethod(t, "OnDestroy", null, 0),
                update = Compile(t, "Update"), fixedUpdate = Compile(t, "FixedUpdate"), lateUpdate = Compile(t, "LateUpdate"),
            };
            tables[t] = m;
            return m;
        }

        static Action<MonoBehaviour> Compile(Type t, string name)
        {
            var mi = FindMethod(t, name, null, 0);
            if (mi == null) return null;
            var p = Expression.Parameter(typeof(MonoBehaviour));
            return Expression.Lambda<Action<MonoBehaviour>>(Expression.Call(Expression.Convert(p, t), mi), p).Compile();
        }

        /// <summary>The most derived method of that name (any access level), taking no parameter or one that fits the value.</summary>
        internal static MethodInfo FindMethod(Type t, string name, object value, int paramCount = -1)
        {
            for (var type = t; type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (paramCount >= 0 && ps.Length != paramCount) continue;
                    if (ps.Length == 0) none = m;
                    else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || ps[0].IsOptional : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
                var best = value != null ? one ?? none : none ?? one;
                if (best != null) return best;
            }
            return null;
        }

        static void Invoke(MonoBehaviour b, MethodInfo m)
        {
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static bool CallByName(MonoBehaviour b, string name, object value)
        {
            var m = FindMethod(b.GetType(), name, value);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].IsOptional ? ps[0].DefaultValue : null) };
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        /// <summary>SendMessage to every MonoBehaviour on an active object; false when none has the method.</summary>
        internal static bool Send(GameObject g, string name, object value)
        {
            if (g.destroyed || !g.activeInHierarchy) return false;
            bool any = false;
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) any |= CallByName(b, name, value);
            return any;
        }

        // ---------------------------------------------------------------- application quit

        internal static void Quit()
        {
            if (QuitRequested) return;
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        // ---------------------------------------------------------------- Instantiate support

        internal static void AfterClone(GameObject root)
        {
            if (buildDepth == 0 && root.activeInHierarchy) Activate(root);
        }

        internal static int BuildDepth { get => buildDepth; set => buildDepth = value; }

        internal static IEnumerable<Collider> LiveColliders() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => !c.destroyed && c.enabled);

        internal static HashSet<(Collider, Collider)> Touching => touching;
    }
}
