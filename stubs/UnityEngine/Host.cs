// Stand-in for the Unity engine's player loop (not Unity, not a rebuild). Host side: the example
// and the tests register scenes and prefabs, run frames, and read what the stand-ins printed.
// Each frame: pending Starts, Updates, due Invokes, coroutines, then the end of the frame
// (WaitForEndOfFrame, destroys, a pending scene load). A frame is 1/60 s of real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances time by exactly this step, whatever the real time taken, while
        /// Unity's deltaTime follows the measured frame time; so 1 second is always 60 frames here.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> roots = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static long frameCount;
        internal static double time, realTime;
        internal static float deltaTime, timeScale = 1f;

        /// <summary>Everything the stand-ins printed since the last Reset.</summary>
        public static StringBuilder Output = new StringBuilder();
        /// <summary>Exceptions the scripts threw; Unity logs them and goes on, and so does this.</summary>
        public static List<Exception> Errors = new List<Exception>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        public static void Print(string line)
        {
            Output.AppendLine(line);
            Console.WriteLine(line);
        }

        /// <summary>Destroys every object, as quitting does, then forgets every scene, prefab, pref,
        /// key and service state.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList())
                if (root.live) DestroyNow(root);
            roots.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            scenes.Clear(); prefabs.Clear(); keys.Clear(); keysDown.Clear(); Errors.Clear();
            Output.Clear();
            pendingScene = null;
            frameCount = 0; time = realTime = 0; deltaTime = 0; timeScale = 1f;
            Input.acceleration = Vector3.zero;
            Physics2D.gravity = new Vector2(0, 0);
            PlayerPrefs.DeleteAll();
            Random.InitState(0);
            SceneManager.sceneLoaded = null;
            Social.Reset();
            GoogleIAB.Reset();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Keeps a prefab for Resources.Load; it gets no messages until it is instantiated.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            roots.Remove(prefab);
            prefabs[path] = prefab;
        }

        /// <summary>Loads a registered scene at once, as Unity loads the first scene.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = name;
            LoadPending();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down && keys.Add(key)) keysDown.Add(key);
            else if (!down) keys.Remove(key);
        }

        public static void RunSeconds(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--)
                Frame();
        }

        public static void Frame()
        {
            frameCount++;
            realTime += FrameTime;
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
            foreach (Component c in Live())
                if (!c.started && c.awoken && c.gameObject.activeInHierarchy)
                {
                    c.started = true;
                    if (Call(c, "Start") is IEnumerator routine)
                        StartCoroutine((MonoBehaviour)c, routine);
                }
            // This loop calls only Start, Update, due Invokes and coroutine steps; no FixedUpdate,
            // LateUpdate or physics and collision callbacks are sent, which Unity's player loop
            // would call each frame.
            foreach (Component c in Live())
                if (c.started && !c.destroyed && c.gameObject.activeInHierarchy)
                    Call(c, "Update");
            foreach (Invocation i in invokes.ToList())
            {
                if (i.due > time || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
                if (!(c.wait is WaitForEndOfFrame) && Ready(c))
                    Step(c);
            foreach (Coroutine c in coroutines.ToList())
                if (c.wait is WaitForEndOfFrame)
                    Step(c);
            foreach (var d in destroys.ToList())
                if (d.Value <= time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            keysDown.Clear();
            LoadPending();
        }

        static List<Component> Live()
        {
            return Objects(false).SelectMany(g => g.components).ToList();
        }

        /// <summary>The live objects, in hierarchy order; inactive ones too when asked.</summary>
        public static List<GameObject> Objects(bool includeInactive)
        {
            return roots.Where(r => r.live).ToList()
                .SelectMany(r => r.GetComponentsInChildren<Transform>(includeInactive))
                .Select(t => t.gameObject).ToList();
        }

        /// <summary>Finds a live object by name, an active one first (the last, as drawn on top).</summary>
        public static GameObject Find(string name)
        {
            List<GameObject> found = Objects(true).Where(g => g.name == name).ToList();
            // Unlike Unity's GameObject.Find, which returns only active objects, this falls back
            // to the last inactive match when no active one has the name.
            return found.LastOrDefault(g => g.activeInHierarchy) ?? found.LastOrDefault();
        }

        internal static object Call(Component c, string name, object arg = null)
        {
            Type type = c.GetType();
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>Runs a listener or a coroutine step; what it throws is logged, as Unity logs it.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Print("[exception] " + e);
        }

        internal static void MarkLive(GameObject go)
        {
            go.live = true;
            foreach (Transform child in go.transform.children)
                MarkLive(child.gameObject);
        }

        /// <summary>Awake (once) and OnEnable for an object that became active, then its children.</summary>
        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                WakeComponent(c);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf && go.activeInHierarchy)
                    Wake(child.gameObject);
        }

        internal static void WakeComponent(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.enabledSent && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                c.enabledSent = true;
                Call(c, "OnEnable");
            }
        }

        internal static void Disable(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c.enabledSent)
                {
                    c.enabledSent = false;
                    Call(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Disable(child.gameObject);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c.enabledSent) Call(c, "OnDisable");
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Forget(c);
                return;
            }
            if (go.live && go.activeInHierarchy) Disable(go);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (c.awoken) Call(c, "OnDestroy");
                    c.destroyed = true;
                    Forget(c);
                }
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                t.gameObject.destroyed = true;
            go.transform.SetParent(null);
            roots.Remove(go);
        }

        static void Forget(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Clone(source, map);
            foreach (Object o in map.Values)
                if (o is Component c)
                    Relink(c, map);
            copy.name = source.name + "(Clone)";
            roots.Add(copy);
            MarkLive(copy);
            if (copy.activeSelf) Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)source.Copy();
            copy.live = copy.kept = false;
            copy.components = source.components.Select(c => (Component)(map[c] = c.Copy())).ToList();
            map[source] = copy;
            copy.transform = (Transform)map[source.transform];
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map);
            return copy;
        }

        /// <summary>Points a copied component's links inside the copied hierarchy at the copies.</summary>
        static void Relink(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    // Only fields holding a single Object, an Object array or a List<Transform>
                    // are pointed at the copies; a list of any other Object type keeps the
                    // originals here, while Unity remaps serialized lists of any Object type
                    // inside the cloned hierarchy.
                    if (value is Object o && map.ContainsKey(o))
                        f.SetValue(c, map[o]);
                    else if (value is Object[] array)
                    {
                        Object[] relinked = (Object[])array.Clone();
                        for (int i = 0; i < relinked.Length; i++)
                            if (relinked[i] is Object e && map.ContainsKey(e)) relinked[i] = map[e];
                        f.SetValue(c, relinked);
                    }
                    else if (value is List<Transform> list)
                        f.SetValue(c, list.Select(x => (Transform)map[x]).ToList());
                }
            c.awoken = c.enabledSent = c.started = false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForSeconds) return time >= c.due - 1e-6;
            if (c.wait is WaitForSecondsRealtime) return realTime >= c.due - 1e-6;
            if (c.wait is Coroutine) return false;
            return frameCount > c.frame;
        }

        static void Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                foreach (Coroutine waiter in c.waiters)
                    if (!waiter.done) Step(waiter);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frameCount;
            if (c.wait is WaitForSeconds w) c.due = time + w.seconds;
            if (c.wait is WaitForSecondsRealtime r) c.due = realTime + r.seconds;
            if (c.wait is Coroutine child)
            {
                if (child.done) c.wait = null;
                else child.waiters.Add(c);
            }
        }

        internal static void Stop(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner).ToList())
                Stop(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + delay, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void LoadPending()
        {
            string name = pendingScene;
            if (name == null) return;
            pendingScene = null;
            foreach (GameObject root in roots.ToList())
                if (root.live && !root.kept)
                    DestroyNow(root);
            List<GameObject> before = roots.ToList();
            // A name that was never registered throws KeyNotFoundException here, after the old
            // roots are already destroyed; Unity instead logs an error and keeps the current
            // scene.
            scenes[name]();
            List<GameObject> loaded = roots.Except(before).ToList();
            foreach (GameObject root in loaded)
                MarkLive(root);
            foreach (GameObject root in loaded)
                if (root.activeSelf) Wake(root);
            Print("[scene] " + name + " loaded");
            SceneManager.sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}
