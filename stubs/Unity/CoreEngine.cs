// Stand-in for the Unity player loop (Unity is not on this machine): the list of objects, the
// lifecycle calls made by reflection, coroutines, Invoke, Destroy at the end of the frame and scene
// loading. EngineHost (the host's API) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        // Every GameObject in creation order (scene objects and prefabs); destroyed ones are pruned.
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        // Every MonoBehaviour in creation order (for Start / Update).
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        internal static readonly Dictionary<int, string> SceneNames = new Dictionary<int, string>();
        internal static readonly Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static int building;            // > 0 while a scene builder runs: lifecycle calls wait
        static bool inEndOfFrame;
        static int? pendingScene;
        internal static int activeSceneIndex = -1;
        internal static string activeSceneName = "";

        sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal int frame;
        }

        sealed class PendingDestroy
        {
            internal Object target;
            internal double due;
        }

        internal static void Clear()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                go.isDestroyed = true;
                foreach (Component c in go.components) c.isDestroyed = true;
            }
            foreach (Object o in Resources.Values) o.isDestroyed = true;
            Objects.Clear();
            behaviours.Clear();
            foreach (Coroutine co in coroutines) co.finished = true;
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            SceneNames.Clear();
            SceneBuilders.Clear();
            Resources.Clear();
            building = 0;
            inEndOfFrame = false;
            pendingScene = null;
            activeSceneIndex = -1;
            activeSceneName = "";
        }

        // ---- objects and components ----

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            if (c is Transform t)
            {
                go.transformRef = t;
                go.components.Insert(0, t);
            }
            else go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        // Awake / OnEnable at once when the object runs in the scene (not during a scene build).
        internal static void ComponentAdded(Component c)
        {
            if (building > 0 || !c.owner.IsRunning) return;
            AwakeAndEnable(c);
        }

        // Every GameObject has one Transform: a RectTransform replaces it, keeping its place and values.
        internal static RectTransform MakeRectTransform(GameObject go)
        {
            Transform old = go.transformRef;
            if (old is RectTransform existing) return existing;
            var rt = new RectTransform
            {
                owner = go,
                parentT = old.parentT,
                children = old.children,
                localPos = old.localPos,
                localRot = old.localRot,
                localScl = old.localScl,
            };
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (Transform child in rt.children) child.parentT = rt;
            go.components[0] = rt;
            go.transformRef = rt;
            old.children = new List<Transform>();
            old.parentT = null;
            old.isDestroyed = true;
            return rt;
        }

        // ---- lifecycle ----

        internal static void ActivityChanged(GameObject go, bool wasRunning)
        {
            bool now = go.IsRunning;
            if (wasRunning && !now) Deactivate(go);
            else if (!wasRunning && now && building == 0) Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.owner == null || !b.owner.IsRunning || !b.awoken || b.isDestroyed) return;
            if (b.enabledFlag && !b.enableApplied)
            {
                b.enableApplied = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabledFlag && b.enableApplied)
            {
                b.enableApplied = false;
                Call(b, "OnDisable");
            }
        }

        // Awake (once) and OnEnable for each component, parents before children, siblings in order.
        internal static void Activate(GameObject go)
        {
            if (!go.IsRunning) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.IsRunning) return;
                if (c.isDestroyed || c.owner != go) continue;
                AwakeAndEnable(c);
            }
            foreach (Transform child in go.transformRef.children.ToArray())
                if (child.owner != null && child.owner.transformRef.parentT == go.transformRef) Activate(child.owner);
        }

        static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour)) { c.awoken = true; return; }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabledFlag && !b.enableApplied && !b.isDestroyed && b.owner.IsRunning)
            {
                b.enableApplied = true;
                Call(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.enableApplied)
                {
                    c.enableApplied = false;
                    Call(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
            foreach (Transform child in go.transformRef.children.ToArray())
                if (child.owner.activeSelfFlag) Deactivate(child.owner);
        }

        internal static void CallAwakeOnAsset(ScriptableObject so)
        {
            CallAny(so, "Awake");
            CallAny(so, "OnEnable");
        }

        // ---- reflection calls ----

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Call(Component c, string method, params object[] args)
        {
            if (!(c is MonoBehaviour)) return null;
            return CallAny(c, method, args);
        }

        static object CallAny(Object target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(target.GetType().Name + "." + method, e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(target.GetType().Name + "." + method, e);
            }
            return null;
        }

        internal static bool HasMethod(MonoBehaviour mb, string method) => FindMethod(mb.GetType(), method, 0) != null;

        // As Unity's console would show it: the message and the first stack line; the loop goes on.
        internal static void Report(string where, Exception e)
        {
            Console.Out.WriteLine("Exception in " + where + ": " + e.Message);
            string stack = e.StackTrace;
            if (!string.IsNullOrEmpty(stack))
            {
                string first = stack.Split('\n')[0].Trim();
                Console.Out.WriteLine("  " + first);
            }
        }

        // ---- coroutines ----

        internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string methodName)
        {
            if (FindMethod(mb.GetType(), methodName, 0) == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return CallAny(mb, methodName) as IEnumerator;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.isDestroyed || owner.owner == null || !owner.owner.IsRunning)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
                if (!co.finished && ReferenceEquals(co.owner, owner) && match(co)) co.finished = true;
        }

        static string CoroutineName(Coroutine co)
        {
            if (co.methodName != null) return co.methodName;
            string n = co.root.GetType().Name;               // "<Name>d__12" for an iterator method
            int open = n.IndexOf('<'), close = n.IndexOf('>');
            return open >= 0 && close > open ? n.Substring(open + 1, close - open - 1) : n;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(co.owner.GetType().Name + "." + CoroutineName(co), e);
                    co.finished = true;
                    return;
                }
                if (co.finished) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.finished = true;
                        // Whoever waits on this coroutine goes on at once, as in Unity.
                        foreach (Coroutine waiting in coroutines.ToArray())
                            if (!waiting.finished && waiting.wait == WaitKind.Coroutine && ReferenceEquals(waiting.waitFor, co) && OwnerRuns(waiting))
                                Step(waiting);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.yieldFrame = Time.frameCount;
                co.waitFor = null;
                switch (y)
                {
                    case WaitForSeconds w:
                        co.wait = WaitKind.Seconds;
                        co.resumeTime = Time.timeD + w.seconds;
                        return;
                    case WaitForSecondsRealtime r:
                        co.wait = WaitKind.Realtime;
                        co.resumeTime = Time.unscaledTimeD + r.waitTime;
                        return;
                    case WaitForEndOfFrame _:
                        co.wait = WaitKind.EndOfFrame;
                        co.yieldFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                        return;
                    case Coroutine other:
                        if (other.finished) continue;
                        co.wait = WaitKind.Coroutine;
                        co.waitFor = other;
                        return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    default:                                   // null, a number, anything else: next frame
                        co.wait = WaitKind.NextFrame;
                        return;
                }
            }
        }

        static bool OwnerRuns(Coroutine co) => !co.owner.isDestroyed && co.owner.owner != null && co.owner.owner.IsRunning;

        static void RunCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            const double eps = 1e-5;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                if (!OwnerRuns(co)) { co.finished = true; continue; }
                bool due;
                if (endOfFrame) due = co.wait == WaitKind.EndOfFrame && Time.frameCount >= co.yieldFrame;
                else switch (co.wait)
                {
                    case WaitKind.NextFrame: due = Time.frameCount > co.yieldFrame; break;
                    case WaitKind.Seconds: due = Time.frameCount > co.yieldFrame && Time.timeD + eps >= co.resumeTime; break;
                    case WaitKind.Realtime: due = Time.frameCount > co.yieldFrame && Time.unscaledTimeD + eps >= co.resumeTime; break;
                    case WaitKind.Coroutine: due = co.waitFor.finished; break;
                    default: due = false; break;
                }
                if (due) Step(co);
            }
            inEndOfFrame = false;
            coroutines.RemoveAll(co => co.finished);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            if (!HasMethod(owner, method))
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.timeD + Math.Max(0f, delay), frame = Time.frameCount });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.isDestroyed) { invokes.Remove(inv); continue; }
                if (Time.frameCount > inv.frame && Time.timeD + 1e-5 >= inv.due)
                {
                    invokes.Remove(inv);
                    CallAny(inv.owner, inv.method);
                }
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj == null) return;
            destroys.Add(new PendingDestroy { target = obj, due = Time.timeD + Math.Max(0f, delay) });
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in destroys.ToArray())
            {
                if (d.due <= Time.timeD + 1e-5)
                {
                    destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
            destroys.RemoveAll(d => d.target.isDestroyed);
            behaviours.RemoveAll(b => b.isDestroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    if (c.enableApplied) { c.enableApplied = false; Call(c, "OnDisable"); }
                    if (c.awoken && c.owner.IsLiveInScene) Call(c, "OnDestroy");
                    if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb, null); }
                    c.owner.components.Remove(c);
                    c.isDestroyed = true;
                    break;
                default:
                    obj.isDestroyed = true;
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.isDestroyed) return;
            var all = new List<GameObject>();
            Collect(go, all);
            bool inScene = go.IsLiveInScene;
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (c.enableApplied) { c.enableApplied = false; Call(c, "OnDisable"); }
            if (inScene)
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c.awoken && !c.isDestroyed) Call(c, "OnDestroy");
            Transform t = go.transformRef;
            t.parentT?.children.Remove(t);
            t.parentT = null;
            foreach (GameObject g in all)
            {
                g.isDestroyed = true;
                foreach (Component c in g.components)
                {
                    c.isDestroyed = true;
                    if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvokes(mb, null); }
                }
            }
            Objects.RemoveAll(o => o.isDestroyed);
            behaviours.RemoveAll(b => b.isDestroyed);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transformRef.children) Collect(child.owner, into);
        }

        // ---- scenes ----

        internal static void RequestScene(int index) => pendingScene = index;

        internal static void LoadSceneNow(int index)
        {
            if (!SceneBuilders.TryGetValue(index, out Action build))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject go in Objects.ToArray())
                if (!go.isDestroyed && go.transformRef.parentT == null && !go.keepOnLoad && !go.isPrefabRoot)
                    DestroyGameObject(go);
            activeSceneIndex = index;
            activeSceneName = SceneNames[index];
            building++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Report("scene builder " + activeSceneName, e);
            }
            finally
            {
                building--;
            }
            ActivateAllRoots();
        }

        internal static void ActivateAllRoots()
        {
            foreach (GameObject go in Objects.ToArray())
                if (!go.isDestroyed && go.transformRef.parentT == null) Activate(go);
        }

        // ---- the frame ----

        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || mb.isDestroyed || !mb.enabledFlag || !mb.awoken || !mb.owner.IsRunning) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || mb.isDestroyed || !mb.enabledFlag || !mb.owner.IsRunning) continue;
                Call(mb, "Update");
            }
            // Only Start, Update and coroutines are driven each frame here; this stub never calls
            // FixedUpdate or LateUpdate, which Unity also calls as part of its frame.
            RunCoroutines(false);
            RunInvokes();
            EngineHost.RaiseFrame();
            RunCoroutines(true);
            RunDestroys();
            if (pendingScene is int scene)
            {
                pendingScene = null;
                LoadSceneNow(scene);
            }
            Input.EndFrame();
        }

        internal static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.isDestroyed && mb.awoken && mb.owner.IsRunning) Call(mb, method, args);
        }
    }
}
