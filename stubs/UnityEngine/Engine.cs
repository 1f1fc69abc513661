// Stand-in for the Unity engine's player loop: object lifecycle messages by name, frames and time,
// coroutines, Invoke, scenes built by the host, destruction. Not part of Unity's API: the host
// and the tests drive the game through this class, as the Unity player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal const int DontDestroyHandle = -1;

        internal static readonly List<GameObject> World = new List<GameObject>();
        /// <summary>Exceptions thrown by the game's scripts; Unity logs them and goes on.</summary>
        public static readonly List<string> Errors = new List<string>();

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float due)> delayedDestroys = new List<(Object, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> sceneOps = new List<Action>();
        internal static readonly List<Animator> animatorsWithEvents = new List<Animator>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(Regex pattern, Action<string> build)> builders = new List<(Regex, Action<string>)>();

        internal class SceneInfo { public int handle; public string name; public bool loaded; }
        internal static readonly List<SceneInfo> scenes = new List<SceneInfo>();
        internal static int activeHandle;
        static int nextHandle = 1, loading, loadingHandle;
        static bool creatingAsset;
        internal static Coroutine running;
        internal static int frame;

        // ---- objects ----

        internal static void Register(GameObject g)
        {
            if (creatingAsset) { g.isAsset = true; return; }
            World.Add(g);
            g.sceneHandle = loadingHandle != 0 ? loadingHandle : activeHandle;
        }

        /// <summary>Makes an asset (a prefab): it is in no scene and only its clones live.</summary>
        public static GameObject Prefab(Func<GameObject> make)
        {
            creatingAsset = true;
            try { return make(); } finally { creatingAsset = false; }
        }

        static bool Live(GameObject g) { return loading == 0 && !g.isAsset && !g.destroyed; }

        internal static void Added(Component c)
        {
            if (c is Behaviour b && Live(c.gameObject) && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake");
            }
            if (b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy && !b.onEnableCalled) Enable(b);
        }

        static void WakeObject(GameObject g)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList())
                if (!b.destroyed && g.activeInHierarchy) Wake(b);
        }

        internal static void Activated(GameObject g)
        {
            if (!Live(g)) return;
            WakeObject(g);
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf && g.activeInHierarchy) Activated(child.gameObject);
        }

        internal static void Deactivated(GameObject g)
        {
            if (!Live(g)) return;
            foreach (var b in g.components.OfType<Behaviour>().ToList()) Disable(b);
            StopCoroutines(g);
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        internal static void Enable(Behaviour b)
        {
            b.onEnableCalled = true;
            b.OnEngineEnable();
            if (b is MonoBehaviour) Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            b.OnEngineDisable();
            if (b is MonoBehaviour) Call(b, "OnDisable");
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) Remap((Component)pair.Value, map);
            copy.transform.localPosition = original.transform.position;
            copy.objectName = original.objectName + "(Clone)";
            if (copy.activeInHierarchy) Activated(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.objectName) { tag = source.tag, layer = source.layer };
            g.activeField = source.activeField;
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            if (!(parent is null)) g.transform.SetParent(parent, false);
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)c.CloneRaw();
                if (copy is Behaviour b) { b.awoken = b.started = b.onEnableCalled = false; }
                copy.OnCloned();
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        // References into the cloned hierarchy point at the copies, as Unity's Instantiate does.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go") continue;
                    var value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (value is IList list && !(value is Array) && f.FieldType.IsGenericType)
                    {
                        // Generic lists get a new list with remapped items, but arrays keep
                        // pointing at the originals, unlike Unity, whose Instantiate also remaps
                        // references held in serialized arrays.
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (var item in list) copy.Add(item is Object io && map.TryGetValue(io, out var m) ? m : item);
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0f) delayedDestroys.Add((obj, Time.time + t));
            else destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (!g.isAsset && g.activeInHierarchy) Deactivated(g);
                DestroyTree(g);
                if (!(g.transform.parentField is null)) g.transform.parentField.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b) { Disable(b); if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) StopCoroutines(m, x => true);
            }
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList())
                if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy");
            foreach (var child in g.transform.children.ToList()) DestroyTree(child.gameObject);
            StopCoroutines(g);
            invokes.RemoveAll(i => ReferenceEquals(i.owner.go, g));
            foreach (var c in g.components) c.destroyed = true;
            g.destroyed = true;
            World.Remove(g);
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static bool Has(Component c, string name) { return Find(c.GetType(), name) != null; }

        /// <summary>Calls a method by name as Unity's messages do; exceptions are logged.</summary>
        public static object Call(Component c, string name, object arg = null)
        {
            var m = Find(c.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            if (args != null && args[0] != null && !ps[0].ParameterType.IsInstanceOfType(args[0]))
                args[0] = Convert.ChangeType(args[0], ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e.ToString());
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Sends a message to every live behaviour that has the method, as a broadcast.</summary>
        public static void Broadcast(string name, object arg = null)
        {
            foreach (var b in Behaviours().Where(b => Has(b, name))) Call(b, name, arg);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return World.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Each(string message)
        {
            foreach (var b in Behaviours())
                if (!b.destroyed && b.started && b.isActiveAndEnabled && Has(b, message)) Call(b, message);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.loop = running != null && ReferenceEquals(running.owner, owner) && running.root.GetType() == routine.GetType();
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            var previous = running;
            running = c;
            try
            {
                while (!c.done && c.stack.Count > 0)
                {
                    var top = c.stack.Peek();
                    bool moved;
                    try { moved = top.MoveNext(); }
                    catch (Exception e) { Report(e); Finish(c); return; }
                    if (!moved) { c.stack.Pop(); continue; }
                    var y = top.Current;
                    if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.wait = y;
                    c.waitFrame = frame;
                    c.waitTime = y is WaitForSecondsRealtime ? Time.unscaledTime : Time.time;
                    return;
                }
                Finish(c);
            }
            finally { running = previous; }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, owner) && which(c)).ToList()) Finish(c);
        }

        static void StopCoroutines(GameObject g)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner.go, g)).ToList()) Finish(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case null: return c.waitFrame < frame;
                case WaitForSeconds w: return Time.time >= c.waitTime + w.seconds;
                case WaitForSecondsRealtime r: return Time.unscaledTime >= c.waitTime + r.waitTime - 1e-5f;
                case WaitForFixedUpdate _: return false;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                case CustomYieldInstruction ci: return !ci.keepWaiting;
                default: return c.waitFrame < frame;
            }
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToList())
                if (!c.done && ready(c)) Step(c);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay));
        }

        // ---- scenes ----

        /// <summary>Registers how a scene is built; '*' in the pattern stands for any text.</summary>
        public static void AddScene(string pattern, Action<string> build)
        {
            builders.Add((new Regex("^" + Regex.Escape(pattern).Replace("\\*", ".*") + "$"), build));
        }

        internal static AsyncOperation LoadScene(string name, bool single)
        {
            var build = builders.LastOrDefault(b => b.pattern.IsMatch(name)).build;
            if (build == null) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            var info = new SceneInfo { handle = nextHandle++, name = name };
            scenes.Add(info);
            var op = new AsyncOperation();
            sceneOps.Add(() =>
            {
                if (single)
                    foreach (var s in scenes.Where(s => s != info).ToList()) Unload(s);
                loading++;
                loadingHandle = info.handle;
                try { build(name); }
                finally { loading--; loadingHandle = 0; }
                info.loaded = true;
                if (single || activeHandle == 0 || scenes.All(s => s.handle != activeHandle)) activeHandle = info.handle;
                foreach (var g in World.Where(g => g.sceneHandle == info.handle).ToList())
                    if (g.activeInHierarchy) WakeObject(g);
                op.isDone = true;
            });
            return op;
        }

        internal static AsyncOperation UnloadScene(string name)
        {
            var info = scenes.LastOrDefault(s => s.name == name);
            if (info == null) { Debug.LogError("Scene to unload is invalid"); return null; }
            var op = new AsyncOperation();
            sceneOps.Add(() => { Unload(info); op.isDone = true; });
            return op;
        }

        static void Unload(SceneInfo info)
        {
            foreach (var g in World.Where(g => g.transform.parentField is null && g.sceneHandle == info.handle).ToList()) DestroyNow(g);
            scenes.Remove(info);
            if (activeHandle == info.handle) activeHandle = scenes.Where(s => s.loaded).Select(s => s.handle).FirstOrDefault();
        }

        // ---- the frame loop ----

        /// <summary>Runs one frame of 1/60 s of real time, in Unity's order of events.</summary>
        public static void Frame()
        {
            frame++;
            foreach (var op in sceneOps.ToList()) { sceneOps.Remove(op); op(); }
            Time.Advance(FrameTime);
            foreach (var b in Behaviours())
                if (!b.destroyed && b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, null);
                }
            while (Time.StepFixed())
            {
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                RunCoroutines(c => c.wait is WaitForFixedUpdate);
            }
            Each("Update");
            RunCoroutines(Ready);
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
            foreach (var a in animatorsWithEvents.ToList()) a.FireEvents();
            Each("LateUpdate");
            // Called once per frame here, unlike Unity, which calls OnGUI once for each GUI event,
            // so usually more than once a frame.
            Each("OnGUI");
            foreach (var d in delayedDestroys.Where(d => d.due <= Time.time).ToList())
            {
                delayedDestroys.Remove(d);
                destroyQueue.Add(d.obj);
            }
            foreach (var obj in destroyQueue.ToList()) { destroyQueue.Remove(obj); DestroyNow(obj); }
            Input.EndFrame();
        }

        /// <summary>Something is under way that will end by itself within a few seconds.</summary>
        public static bool Busy(float horizon = 5f)
        {
            if (sceneOps.Count > 0 || animatorsWithEvents.Count > 0 || destroyQueue.Count > 0 || Physics2D.moving) return true;
            bool scaled = Time.timeScale > 0f;
            if (scaled && invokes.Any(i => i.due - Time.time <= horizon)) return true;
            return coroutines.Any(c => !c.loop && (c.wait is WaitForSecondsRealtime r ? c.waitTime + r.waitTime - Time.unscaledTime <= horizon
                : c.wait is WaitForSeconds w ? scaled && c.waitTime + w.seconds - Time.time <= horizon
                : c.wait is WaitForFixedUpdate ? scaled
                : !(c.wait is CustomYieldInstruction) || !((CustomYieldInstruction)c.wait).keepWaiting));
        }

        /// <summary>
        /// Runs frames until nothing has been under way (nor extra says so) for a quarter of a
        /// second, as a flag set now is read by the next frames; or until the time is up.
        /// </summary>
        public static void RunUntilIdle(Func<bool> extra = null, float maxSeconds = 30f)
        {
            int frames = (int)(maxSeconds / FrameTime), quiet = 0;
            while (frames-- > 0 && quiet < 15 && !Application.quitRequested)
            {
                Frame();
                quiet = Busy() || (extra != null && extra()) ? 0 : quiet + 1;
            }
        }

        public static void RunFor(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n && !Application.quitRequested; i++) Frame();
        }

        /// <summary>Destroys every object and forgets all state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in World.Where(g => g.transform.parentField is null).ToList()) DestroyNow(g);
            World.Clear();
            coroutines.Clear(); invokes.Clear(); delayedDestroys.Clear(); destroyQueue.Clear(); sceneOps.Clear();
            animatorsWithEvents.Clear(); builders.Clear(); scenes.Clear(); Errors.Clear();
            activeHandle = 0; frame = 0;
            Time.Reset();
            Input.EndFrame();
            Physics2D.Reset();
            Application.quitRequested = false;
            Screen.SetResolution(1080, 1920, true);
            (Display.main.systemWidth, Display.main.systemHeight) = (1080, 1920);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float waitTime;
        internal bool done, loop;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// <summary>
    /// A plain YieldInstruction here, unlike Unity, where WaitForSecondsRealtime is a
    /// CustomYieldInstruction.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
