// Stand-in for Unity's player loop: the scene roots, script messages by reflection, the frame loop, coroutines, Invoke and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        // Set while Resources builds a view template: new GameObjects are assets, not scene objects.
        internal static bool s_BuildingAsset;

        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly Dictionary<string, int> s_LevelIndex = new Dictionary<string, int>();
        static string s_PendingLevel;
        static AsyncOperation s_PendingLevelOp;
        static bool s_QuitRequested;
        static bool s_FocusSent;
        static bool s_BehavioursDirty;

        class PendingInvoke
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public bool cancelled;
        }

        class PendingDestroy
        {
            public Object obj;
            public double due;
        }

        // ---- scene roots ----

        internal static void AddRoot(GameObject go)
        {
            if (!go.m_IsAsset && !go.m_Destroyed && !s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_Roots.Remove(go);
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        // Every live scene object, depth first from the roots, parents before children.
        static void Walk(GameObject go, bool activeOnly, List<GameObject> into)
        {
            if (go.m_Destroyed || (activeOnly && !go.m_ActiveSelf)) return;
            into.Add(go);
            foreach (Transform c in go.transform.m_Children) Walk(c.m_GameObject, activeOnly, into);
        }

        static List<GameObject> SceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject r in s_Roots.ToArray()) Walk(r, true, all);
            return all;
        }

        internal static List<T> FindObjects<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in SceneObjects())
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is T) found.Add((T)(object)c);
                }
            }
            return found;
        }

        internal static GameObject FindActive(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // In this stub, a name starting with '/' finds nothing, because the first part is then
            // empty; Unity reads a leading slash as a path that must start at a root object.
            int slash = name.IndexOf('/');
            string first = slash < 0 ? name : name.Substring(0, slash);
            string rest = slash < 0 ? null : name.Substring(slash + 1);
            foreach (GameObject go in SceneObjects())
            {
                if (go.name != first) continue;
                if (rest == null) return go;
                Transform t = go.transform.FindPath(rest, true);
                if (t != null) return t.m_GameObject;
            }
            return null;
        }

        // ---- messages ----

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // The methods of this name on the script's class and its bases (private ones too), most derived first.
        static MethodInfo[] GetMethods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Methods[type] = byName;
            }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type k = type; k != null && k != typeof(MonoBehaviour) && k != typeof(Behaviour) && k != typeof(Component); k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters) continue;
                    MethodInfo baseDef = m.GetBaseDefinition();
                    if (list.Exists(x => x.GetBaseDefinition() == baseDef)) continue;
                    list.Add(m);
                }
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        static MethodInfo PickMethod(MethodInfo[] methods, bool hasArg, object arg)
        {
            if (hasArg)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != 1) continue;
                    Type p = ps[0].ParameterType;
                    if (arg == null ? (!p.IsValueType || Nullable.GetUnderlyingType(p) != null) : p.IsInstanceOfType(arg)) return m;
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0) return m;
            }
            return null;
        }

        static void Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            object result;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) StartCoroutine(mb, routine);
        }

        /// <summary>
        /// Calls the script's message method if it has one; a method returning IEnumerator runs as a coroutine.
        /// </summary>
        static void CallMessage(MonoBehaviour mb, string name, bool hasArg = false, object arg = null)
        {
            MethodInfo m = PickMethod(GetMethods(mb.GetType(), name), hasArg, arg);
            if (m != null) Call(mb, m, arg);
        }

        internal static void SendMessage(GameObject go, string name, bool hasArg, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                CallMessage(mb, name, hasArg, arg);
            }
        }

        // Sends a message to every script on an active object (OnLevelWasLoaded, OnApplicationQuit ...).
        static void SendToAll(string name, bool hasArg, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) continue;
                CallMessage(mb, name, hasArg, arg);
            }
        }

        // ---- activation ----

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_EnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) CallOnEnable(mb);
        }

        internal static void CallOnEnable(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled) return;
            mb.m_EnableCalled = true;
            CallMessage(mb, "OnEnable");
        }

        internal static void CallOnDisable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        /// <summary>
        /// The object has just become active in the hierarchy: Awake (first time) and OnEnable for its tree.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed || !go.activeInHierarchy) continue;
                AwakeAndEnable(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.m_GameObject);
        }

        /// <summary>
        /// The object has just stopped being active in the hierarchy: OnDisable for its tree, coroutines stopped.
        /// </summary>
        internal static void Deactivate(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                CallOnDisable(mb);
                StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add(new PendingDestroy { obj = obj, due = Time.s_Time + t });
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroying) return;
            c.m_Destroying = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                CallOnDisable(mb);
                if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                StopCoroutines(mb);
                CancelInvoke(mb);
                s_BehavioursDirty = true;
            }
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroying) return;
            List<GameObject> tree = new List<GameObject>();
            Walk(go, false, tree);
            foreach (GameObject g in tree) g.m_Destroying = true;
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed) CallOnDisable(mb);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed || mb.m_Destroying) continue;
                    mb.m_Destroying = true;
                    if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
                }
            }
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else RemoveRoot(go);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        StopCoroutines(mb);
                        CancelInvoke(mb);
                    }
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
            s_BehavioursDirty = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == (object)owner) co.m_Done = true;
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine co)
        {
            bool moved;
            try
            {
                moved = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.m_Done = true;
                return;
            }
            if (co.m_Done) return;
            if (!moved)
            {
                co.m_Done = true;
                return;
            }
            object cur = co.m_Routine.Current;
            co.m_YieldFrame = Time.frameCount;
            co.m_WaitUntil = -1;
            co.m_WaitFor = null;
            if (cur is CustomYieldInstruction || cur is AsyncOperation)
            {
                co.m_WaitFor = cur;
                return;
            }
            // In this stub, any other yielded value, a Coroutine included, only waits one frame;
            // Unity holds a coroutine that yields a Coroutine until that one has ended.
            WaitForSeconds wait = cur as WaitForSeconds;
            if (wait != null) co.m_WaitUntil = Time.s_Time + wait.m_Seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.m_YieldFrame) return false;
            if (co.m_WaitUntil >= 0 && Time.s_Time < co.m_WaitUntil) return false;
            object w = co.m_WaitFor;
            if (w == null) return true;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return !((CustomYieldInstruction)w).keepWaiting;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed)
                {
                    co.m_Done = true;
                    continue;
                }
                bool ready;
                try
                {
                    ready = Ready(co);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    continue;
                }
                if (ready) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            s_Invokes.Add(new PendingInvoke { owner = owner, name = name, due = Time.s_Time + time });
        }

        static void CancelInvoke(MonoBehaviour owner)
        {
            foreach (PendingInvoke p in s_Invokes)
            {
                if (p.owner == (object)owner) p.cancelled = true;
            }
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke p in s_Invokes.ToArray())
            {
                if (p.cancelled) continue;
                if (p.owner.m_Destroyed)
                {
                    p.cancelled = true;
                    continue;
                }
                if (Time.s_Time < p.due) continue;
                p.cancelled = true;
                MethodInfo m = PickMethod(GetMethods(p.owner.GetType(), p.name), false, null);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + p.owner.GetType().Name + "." + p.name + " couldn't be called.");
                    continue;
                }
                Call(p.owner, m, null);
            }
            s_Invokes.RemoveAll(p => p.cancelled);
        }

        // ---- the frame ----

        static readonly Dictionary<Type, MethodInfo[]> s_LoopMethods = new Dictionary<Type, MethodInfo[]>();
        static readonly string[] s_LoopNames = { "Start", "Update", "LateUpdate", "FixedUpdate" };

        static MethodInfo LoopMethod(MonoBehaviour mb, int which)
        {
            MethodInfo[] ms;
            Type t = mb.GetType();
            if (!s_LoopMethods.TryGetValue(t, out ms))
            {
                ms = new MethodInfo[s_LoopNames.Length];
                for (int i = 0; i < ms.Length; i++) ms[i] = PickMethod(GetMethods(t, s_LoopNames[i]), false, null);
                s_LoopMethods[t] = ms;
            }
            return ms[which];
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy;
        }

        static void CallStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            MethodInfo m = LoopMethod(mb, 0);
            if (m != null) Call(mb, m, null);
        }

        static void RunLoop(int which)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!Runs(mb)) continue;
                if (!mb.m_Started)
                {
                    if (which != 1) continue;
                    CallStart(mb);
                    if (!Runs(mb)) continue;
                }
                MethodInfo m = LoopMethod(mb, which);
                if (m != null) Call(mb, m, null);
            }
        }

        internal static void RequestQuit()
        {
            s_QuitRequested = true;
        }

        internal static bool IsLoadingLevel
        {
            get { return s_PendingLevel != null; }
        }

        internal static AsyncOperation RequestLevel(string name)
        {
            if (s_PendingLevelOp != null) s_PendingLevelOp.Complete();
            s_PendingLevel = name ?? "";
            s_PendingLevelOp = new AsyncOperation();
            return s_PendingLevelOp;
        }

        static void LoadPendingLevel()
        {
            string name = s_PendingLevel;
            AsyncOperation op = s_PendingLevelOp;
            s_PendingLevel = null;
            s_PendingLevelOp = null;
            // No objects of the level are created in this stub: loading only destroys the roots
            // not marked DontDestroyOnLoad, where Unity then builds the loaded scene's contents.
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            }
            int index;
            if (!s_LevelIndex.TryGetValue(name, out index))
            {
                // The level number comes from the order names are first seen, not from build
                // settings: the first name loaded gets 1, a new name then gets 2, and a name seen
                // again keeps its number; Unity passes the scene's build index instead.
                index = s_LevelIndex.Count + 1;
                s_LevelIndex[name] = index;
            }
            SendToAll("OnLevelWasLoaded", true, index);
            op.Complete();
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                List<PendingDestroy> due = s_Destroys.FindAll(p => p.due <= Time.s_Time);
                if (due.Count == 0) break;
                s_Destroys.RemoveAll(p => p.due <= Time.s_Time);
                foreach (PendingDestroy p in due) DestroyNow(p.obj);
            }
            s_Destroys.RemoveAll(p => p.obj.m_Destroyed);
        }

        /// <summary>
        /// One frame: time advances, then Start, Update, coroutines, Invoke, LateUpdate, FixedUpdate, destroys, a pending level load.
        /// False when Application.Quit was called (OnApplicationQuit sent, every object destroyed).
        /// </summary>
        internal static bool RunFrame()
        {
            Time.Advance();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && Runs(mb)) CallStart(mb);
            }
            if (!s_FocusSent)
            {
                s_FocusSent = true;
                SendToAll("OnApplicationFocus", true, true);
            }
            RunLoop(1);
            RunCoroutines();
            RunInvokes();
            RunLoop(2);
            // In this stub, FixedUpdate runs exactly once per frame, after LateUpdate; Unity runs
            // it before Update, zero or more times per frame depending on the fixed timestep.
            RunLoop(3);
            RunDestroys();
            if (s_PendingLevel != null) LoadPendingLevel();
            if (s_BehavioursDirty)
            {
                s_BehavioursDirty = false;
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
            }
            if (!s_QuitRequested) return true;
            s_QuitRequested = false;
            SendToAll("OnApplicationQuit", false, null);
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_FocusSent = false;
            return false;
        }
    }
}
