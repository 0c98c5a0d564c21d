// Host side of the Unity engine stand-in (not engine API): the running scene, the frame loop,
// messages, coroutines, destruction, scene loading and what the engine would print. The example
// program and the tests drive the game through this class. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // Real seconds per frame; physics steps every Time.fixedDeltaTime of scaled time.
        public static float frameTime = 0.02f;
        public static Action<string> Output = Console.WriteLine;
        public static bool webPlayer;
        public static readonly string[] layerNames = new string[32];

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> rootSet = new HashSet<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly HashSet<string> thrown = new HashSet<string>();
        static string pendingScene;
        static int frameCount, fixedCount, endCount;

        static Host() { Reset(); }

        // Clears the running scene, time, input, screen and settings; registered scenes stay.
        public static void Reset()
        {
            roots.Clear();
            rootSet.Clear();
            version++;
            pendingDestroy.Clear();
            routines.Clear();
            pendingScene = null;
            thrown.Clear();
            frameCount = fixedCount = endCount = 0;
            webPlayer = false;
            // The generator is seeded with 1 on each reset so runs repeat, unlike Unity, which
            // starts from a random seed.
            Random.InitState(1);
            string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
            for (int i = 0; i < 32; i++) layerNames[i] = i < builtIn.Length ? builtIn[i] : "";
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Physics.Reset();
            GUI.Reset();
            Application.loadedLevelName = "";
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Replaces the running scene with a registered one at once, as the engine does at start.
        public static void LoadScene(string name)
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear();
            rootSet.Clear();
            version++;
            pendingDestroy.Clear();
            routines.Clear();
            Application.loadedLevelName = name;
            Time.LevelLoaded();
            scenes[name]();
        }

        internal static void RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name)) Debug.LogError("Level '" + name + "' could not be loaded.");
            else pendingScene = name;
        }

        // Takes an object out of the running scene so it only serves as an original to copy.
        public static GameObject MakePrefab(GameObject go)
        {
            RemoveRoot(go);
            return go;
        }

        // Bumped whenever objects or components come, go, move in the hierarchy or change activity,
        // so the lists below are only rebuilt then.
        internal static int version;
        static int cachedVersion = -1;
        static readonly Dictionary<Type, object> cache = new Dictionary<Type, object>();

        public static IEnumerable<GameObject> SceneObjects() { return Cached<GameObject>(); }

        static List<T> Cached<T>() where T : Object
        {
            if (cachedVersion != version)
            {
                cache.Clear();
                cachedVersion = version;
            }
            if (cache.TryGetValue(typeof(T), out object list)) return (List<T>)list;
            var found = new List<T>();
            if (typeof(T) == typeof(GameObject))
                foreach (GameObject g in roots.ToArray()) Collect(g.transform, (List<GameObject>)(object)found);
            else
                foreach (GameObject g in SceneObjects())
                    if (g.activeInHierarchy)
                        foreach (Component c in g.components)
                            if (c is T t && !c.destroyed) found.Add(t);
            cache[typeof(T)] = found;
            return found;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            if (t.destroyed) return;
            all.Add(t.gameObject);
            foreach (Transform c in t) Collect(c, all);
        }

        // Components of type T on active objects of the running scene; the list must not be changed.
        public static List<T> Active<T>() where T : Component { return Cached<T>(); }

        internal static void AddRoot(GameObject g) { if (rootSet.Add(g)) roots.Add(g); version++; }
        internal static void RemoveRoot(GameObject g) { if (rootSet.Remove(g)) roots.Remove(g); version++; }
        internal static bool IsRoot(GameObject g) { return rootSet.Contains(g); }

        public static void Print(string kind, object message)
        {
            Output(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] {1}: {2}", Time.time, kind, message));
        }

        #region Frame loop

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Input.NextFrame();
            Time.BeginFrame(frameTime);
            RunStarts();
            foreach (Animation a in Active<Animation>()) a.Sample();
            while (Time.BeginFixedStep())
            {
                fixedCount++;
                Call("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Resume(Phase.Fixed);
                Time.EndFixedStep();
                RunStarts();
            }
            Call("Update");
            Resume(Phase.Update);
            foreach (Animation a in Active<Animation>()) a.Tick(Time.deltaTime);
            Call("LateUpdate");
            GUI.BeginFrame();
            // Each behaviour's OnGUI is called once a frame, whereas Unity calls it once per GUI
            // event, with a layout and a repaint event in every frame.
            Call("OnGUI");
            endCount++;
            Resume(Phase.End);
            ProcessDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        // Start runs before a behaviour's first FixedUpdate or Update, after every Awake.
        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in Active<MonoBehaviour>())
                {
                    if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = any = true;
                    Send(b, "Start", null);
                }
            }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in Active<MonoBehaviour>())
            {
                if (!b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (Method(b.GetType(), message, null) == null) continue;
                if (message == "OnGUI") GUI.BeginCall();
                Send(b, message, null);
            }
        }

        internal static void Awaken(GameObject g)
        {
            foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>()) Awaken(b);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake", null);
        }

        // Of the methods of that name, one whose parameter takes the argument, or one with none
        // (preferred when there is no argument).
        static MethodInfo Method(Type type, string name, object arg)
        {
            string key = type.FullName + ":" + name + ":" + arg?.GetType().FullName;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(x => x.Name == name && (x.GetParameters().Length == 0 || x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))))
                         .OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1)
                         .FirstOrDefault();
                methods[key] = m;
            }
            return m;
        }

        // Calls a message by name, private ones too; a returned IEnumerator runs as a coroutine.
        internal static bool Send(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Method(b.GetType(), name, arg);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e) StartCoroutine(b, e);
            }
            catch (TargetInvocationException ex)
            {
                // Printed once for each place it is thrown from, as the engine's console collapses repeats.
                Exception e = ex.InnerException;
                if (thrown.Add(e.GetType().Name + e.StackTrace?.Split('\n')[0]))
                    Host.Print("Exception", e.GetType().Name + " in " + b.GetType().Name + "." + name + ": " + e.Message);
            }
            return true;
        }

        #endregion

        #region Coroutines

        enum Phase { Fixed, Update, End }

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public object wait;
            public double until;
            public int frame, fixedStep, endStep;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (Advance(r)) routines.Add(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }

        // Runs the routine to its next yield; false once it has finished.
        static bool Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        r.stack.Pop();
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    break;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = top.Current;
                r.frame = frameCount;
                r.fixedStep = fixedCount;
                r.endStep = endCount;
                if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
                return true;
            }
            r.handle.done = true;
            return false;
        }

        static bool Ready(Routine r, Phase phase)
        {
            switch (r.wait)
            {
                case WaitForFixedUpdate _: return phase == Phase.Fixed && fixedCount > r.fixedStep;
                case WaitForEndOfFrame _: return phase == Phase.End && endCount > r.endStep;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= r.until;
                case Coroutine c: return phase == Phase.Update && c.done;
                default: return phase == Phase.Update && frameCount > r.frame;
            }
        }

        static void Resume(Phase phase)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (Ready(r, phase) && !Advance(r))
                    routines.Remove(r);
            }
        }

        #endregion

        #region Destruction

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                if (pendingDestroy[i].Value > Time.time) continue;
                Object o = pendingDestroy[i].Key;
                pendingDestroy.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                Transform parent = g.transform.parent;
                DestroyTree(g);
                if (parent != null) g.transform.SetParentRaw(null);
                RemoveRoot(g);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                Retire(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) Retire(c);
            foreach (Transform child in g.transform) DestroyTree(child.gameObject);
            g.destroyed = true;
        }

        static void Retire(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable", null);
                Send(b, "OnDestroy", null);
            }
            c.destroyed = true;
            version++;
        }

        #endregion

        #region Input that the host sets

        // A KeyCode name or "0".."9" holds a key; any other name holds a button.
        public static void Hold(string name) { Input.Set(name, true); }
        public static void Release(string name) { Input.Set(name, false); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        // GUI coordinates: origin at the top left of the screen.
        public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, Screen.height - y, 0f); }
        public static void SetMouseButton(int button, bool held) { Input.SetMouse(button, held); }

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void SetResolutions(params Resolution[] resolutions) { Screen.resolutions = resolutions; }

        // What OnGUI drew in the last frame, in screen coordinates.
        public static IReadOnlyList<GUI.Drawn> Drawn { get { return GUI.drawn; } }

        #endregion
    }
}
