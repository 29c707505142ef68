// Stand-in for Unity's player loop (UnityEngine): runs the scripts' messages frame by frame on
// simulated time, loads scenes through a builder that the host registers, destroys at the end of a
// frame and quits. Not the engine: Engine itself is the hook the host and the tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static int building, assetDepth;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static float fixedTime;
        static bool quitting;

        /// <summary>Builds the named scene's objects; the host registers it.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Set once Application.Quit has run OnApplicationQuit.</summary>
        public static bool HasQuit { get; private set; }

        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>Builds objects as a scene load does: their Awake and OnEnable run once all exist.</summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            foreach (GameObject root in roots.ToArray())
            {
                Sync(root);
            }
        }

        public static void LoadScene(string name)
        {
            Build(() => SceneBuilder(name));
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Runs one frame of 1/60 s: Start, FixedUpdate steps, Update, coroutines, tweens, LateUpdate.</summary>
        public static void Frame()
        {
            // Every frame lasts exactly 1/60 s, unlike Unity, which measures the real time since
            // the last frame, so FixedUpdate steps here follow a fixed pattern.
            Time.Advance(1f / 60f);
            RunStarts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step();
                Time.deltaTime = dt;
            }
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Update();
            Broadcast("LateUpdate");
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (Object obj in destroyQueue.ToArray())
            {
                destroyQueue.Remove(obj);
                Kill(obj);
            }
            Input.EndFrame();
            if (quitting && !HasQuit)
            {
                Broadcast("OnApplicationQuit");
                HasQuit = true;
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject root in roots.ToArray())
                {
                    if (!root.kept)
                    {
                        Kill(root);
                    }
                }
                LoadScene(name);
            }
        }

        /// <summary>As the player does, quits once the frame that asked has ended.</summary>
        public static void Quit() { quitting = true; }

        /// <summary>Destroys every object and clears time, input, tweens and the quit flag.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                Kill(root);
            }
            destroyQueue.Clear();
            coroutines.Clear();
            pendingStart.Clear();
            pendingScene = null;
            HasQuit = quitting = false;
            fixedTime = 0;
            Time.Reset();
            Input.EndFrame();
            Input.touches = new Touch[0];
            Input.acceleration = Vector3.zero;
            Physics2D.contacts.Clear();
            DG.Tweening.DOTween.Reset();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour mb = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (mb.running && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        /// <summary>
        /// Kill disables the scripts through Sync but sends no OnDestroy message, unlike Unity,
        /// which calls OnDestroy on each destroyed script.
        /// </summary>
        static void Kill(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.destroyed)
                {
                    return;
                }
                go.active = false;
                Sync(go);
                Mark(go);
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
            }
            else if (obj is Component c && !c.destroyed)
            {
                c.destroyed = true;
                Sync(c.gameObject);
                c.gameObject.components.Remove(c);
            }
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.children.ForEach(t => Mark(t.gameObject));
        }

        /// <summary>Brings each script's Awake, OnEnable and OnDisable in line with its object's state.</summary>
        internal static void Sync(GameObject go)
        {
            if (building > 0 || go.asset)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                bool live = !c.destroyed && go.activeInHierarchy;
                if (live && !c.awoken && c is MonoBehaviour)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                live = !c.destroyed && go.activeInHierarchy;
                bool run = live && (!(c is Behaviour b) || b.enabled);
                if (run != c.running)
                {
                    c.running = run;
                    if (run && !c.started && c is MonoBehaviour mb)
                    {
                        pendingStart.Add(mb);
                    }
                    Call(c, run ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void Broadcast(string message)
        {
            var list = new List<Component>();
            foreach (GameObject root in roots.ToArray())
            {
                list.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
            }
            foreach (Component c in list)
            {
                if (c.running)
                {
                    Call(c, message);
                }
            }
        }

        /// <summary>Calls a script's method by name, private ones included, as Unity sends messages.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour))
            {
                return;
            }
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Step(Coroutine co)
        {
            // Only a yielded Coroutine that is still running holds the routine back. Any other
            // yielded value, such as a WaitForSeconds in Unity, resumes it on the next frame,
            // whereas Unity honours the wait.
            if (co.wait is Coroutine other && !other.done)
            {
                return;
            }
            try
            {
                if (co.routine.MoveNext())
                {
                    co.wait = co.routine.Current;
                }
                else
                {
                    co.done = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
            }
        }
    }
}
