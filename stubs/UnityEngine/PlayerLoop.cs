// Stand-in for the Unity player's frame loop: Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/
// OnDestroy, coroutines, Invoke, deferred Destroy. The host program (the console Player, or a test) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: one call a frame, and the scene's objects.</summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// Each frame advances game time by this fixed step, unlike Unity, where a frame's
        /// deltaTime is measured from real elapsed time.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>The scene's live objects, for the host.</summary>
        public static List<GameObject> Objects() { return objects.Where(o => !o.destroyed).ToList(); }

        /// <summary>Runs one frame of FrameTime seconds of game time.</summary>
        public static void RunFrame()
        {
            // what the host's input destroyed between frames goes with the frame that input belonged to
            DestroyDue();
            Time.BeginFrame(FrameTime);
            Input.BeginFrame();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live)
            {
                if (b.started || !Running(b)) continue;
                b.started = true;
                Messages.Send(b, "Start", null);
            }
            float frameDelta = Time.deltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in live) if (b.started && Running(b)) Messages.Send(b, "FixedUpdate", null);
            }
            Time.deltaTime = frameDelta;
            foreach (MonoBehaviour b in live) if (b.started && Running(b)) Messages.Send(b, "Update", null);
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is IEngineUpdate e && !c.destroyed && (!(c is Behaviour bh) || bh.enabled)) e.EngineUpdate();
                }
            }
            Invocation.RunDue();
            Coroutine.RunFrame(false);
            foreach (MonoBehaviour b in live) if (b.started && Running(b)) Messages.Send(b, "LateUpdate", null);
            Coroutine.RunFrame(true);
            DestroyDue();
        }

        private static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is MonoBehaviour m && !m.destroyed) list.Add(m);
            }
            return list;
        }

        private static bool Running(MonoBehaviour b) { return !b.destroyed && b.enabled && b.awake && b.gameObject.activeInHierarchy; }

        internal static void Awaken(Component c)
        {
            if (c.awake || c.destroyed) return;
            c.awake = true;
            if (!(c is MonoBehaviour)) return;
            Messages.Send(c, "Awake", null);
            if (!c.destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Messages.Send(c, "OnEnable", null);
        }

        /// <summary>Runs Awake/OnEnable or OnDisable through the part of the tree whose active state changed.</summary>
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.isTemplate || (!go.activeSelf && nowActive)) return;
            if (nowActive)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.awake) Awaken(c);
                    else if (c is MonoBehaviour b && b.enabled) Messages.Send(b, "OnEnable", null);
                }
            }
            else
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour b)) continue;
                    if (b.awake && b.enabled) Messages.Send(b, "OnDisable", null);
                    b.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyDue()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            foreach (var p in due) pendingDestroy.Remove(p);
            foreach (var p in due) if (!p.Key.destroyed) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            // A Transform passed on its own is ignored here without any message, unlike Unity,
            // which logs an error that the Transform component cannot be destroyed.
            if (obj is GameObject go)
            {
                go.transform.Detach();
                DestroyTree(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Transform))
            {
                // Any other object, such as a ScriptableObject, is only marked destroyed here and
                // receives no OnDisable or OnDestroy, unlike Unity, which sends both to a
                // ScriptableObject when it is destroyed.
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.awake && b.enabled && b.gameObject.activeInHierarchy) Messages.Send(b, "OnDisable", null);
                if (b.awake) Messages.Send(b, "OnDestroy", null);
                b.StopAllCoroutines();
                b.CancelInvoke();
            }
            c.destroyed = true;
        }
    }

    /// <summary>Components the engine itself moves each frame (NavMeshAgent).</summary>
    internal interface IEngineUpdate
    {
        void EngineUpdate();
    }

    /// <summary>Engine messages by name: the most-derived method of that name, whatever its access.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        private static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static object Call(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            return m.Invoke(target, args);
        }

        /// <summary>Calls the message if the target has it; an exception is logged, as the engine does.</summary>
        internal static bool Send(object target, string name, object value)
        {
            if (Find(target.GetType(), name) == null) return false;
            try
            {
                Call(target, name, value);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }
    }

    internal sealed class Invocation
    {
        private static readonly List<Invocation> all = new List<Invocation>();
        private MonoBehaviour owner;
        private string method;
        private float next;
        private float rate;

        internal static void Add(MonoBehaviour owner, string method, float delay, float rate)
        {
            all.Add(new Invocation { owner = owner, method = method, next = Time.time + delay, rate = rate });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            all.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static void RunDue()
        {
            foreach (Invocation i in all.ToArray())
            {
                for (int n = 0; n < 100 && all.Contains(i) && i.next <= Time.time; n++)
                {
                    if (i.owner.destroyed) { all.Remove(i); break; }
                    if (i.rate < 0) all.Remove(i);
                    else i.next += Mathf.Max(i.rate, 0.0001f);
                    Messages.Send(i.owner, i.method, null);
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private MonoBehaviour owner;
        internal string methodName;
        private object waitFor;
        private float resumeAt;
        private bool endOfFrame;
        private int steppedFrame;
        internal bool done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in running.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                c.done = true;
                running.Remove(c);
            }
        }

        internal static void RunFrame(bool endOfFramePhase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; running.Remove(c); continue; }
                if (c.endOfFrame != endOfFramePhase || !c.Ready()) continue;
                c.Step();
            }
        }

        private bool Ready()
        {
            if (endOfFrame) return true;
            if (steppedFrame == Time.frameCount) return false;
            if (waitFor is Coroutine other) return other.done;
            if (waitFor is WWW www) return www.isDone;
            if (waitFor is AsyncOperation op) return op.isDone;
            return Time.time >= resumeAt;
        }

        private void Step()
        {
            steppedFrame = Time.frameCount;
            waitFor = null;
            endOfFrame = false;
            resumeAt = 0;
            while (stack.Count > 0 && !done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    moved = false;
                    stack.Clear();
                }
                if (!moved)
                {
                    if (stack.Count > 0) stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (current is WaitForEndOfFrame) endOfFrame = true;
                else if (current is Coroutine || current is WWW || current is AsyncOperation) waitFor = current;
                return;
            }
            done = true;
            running.Remove(this);
        }
    }
}
