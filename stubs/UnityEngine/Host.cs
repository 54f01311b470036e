// Stand-in for the Unity player itself: it registers scenes and prefabs, sends the script messages
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnMouseDown) by reflection, and steps
// frames of a fixed 1/30 s with coroutines, Invoke timers, delayed destroys and scene loads.
// The example and the tests drive it; the game's scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        public static readonly List<string> log = new List<string>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static double time;
        internal static double levelLoadTime;
        internal static string activeScene = string.Empty;
        internal static AsyncOperation loading;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> building;
        static bool buildingPrefab;
        static int frame;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        /// <summary>The builder runs on the first Resources.Load; what it makes stays a dormant template.</summary>
        public static void RegisterPrefab(string name, Func<GameObject> builder)
        {
            prefabBuilders[name] = builder;
        }

        public static void Print(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static void LogException(Exception e)
        {
            string where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at System."));
            Print("Exception: " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        /// <summary>
        /// Clears every object, timer, scene, setting and service between tests. The objects count
        /// as destroyed, so what a script's static field still holds reads as null, as after a restart.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = go.transform.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            timers.Clear();
            destroys.Clear();
            scenes.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            keys.Clear();
            log.Clear();
            loading = null;
            time = levelLoadTime = 0;
            frame = 0;
            activeScene = string.Empty;
            Time.timeScale = 1;
            PlayerPrefs.values.Clear();
            Social.Active = null;
            Advertisement.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        public static void Step()
        {
            frame++;
            // Every frame lasts exactly FrameTime times timeScale, so each run sees the same
            // times; Unity's deltaTime follows the real time each frame took.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts())
            {
                if (!script.started && script.enabledSent)
                {
                    script.started = true;
                    if (Send(script, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(script, routine);
                    }
                }
            }
            // The pass goes over the scripts enabled when it began: one turned on during it gets
            // its first Update in the next frame.
            foreach (MonoBehaviour script in Scripts().Where(s => s.started && s.enabledSent).ToArray())
            {
                if (script.enabledSent)
                {
                    Send(script, "Update");
                }
            }
            RunTimers();
            RunRoutines(false);
            RunRoutines(true);
            foreach (KeyValuePair<Object, double> entry in destroys.ToArray())
            {
                if (entry.Value <= time)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            if (loading != null)
            {
                AsyncOperation operation = loading;
                if (operation.progress < 0.9f)
                {
                    // A fixed pace unlike Unity's, whose progress follows the actual loading work:
                    // from 0 the value goes 0.3, 0.6, then 0.9 (Math.Min caps any float excess),
                    // and the fourth Step loads the scene, so every async load takes four frames.
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                }
                else
                {
                    loading = null;
                    LoadScene(operation.sceneName);
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }
            keys.Clear();
        }

        /// <summary>Runs frames for that many seconds of frame time, also while time is frozen.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
            Step();
        }

        /// <summary>
        /// The player's tap: an active, interactable Button runs its onClick; an object with an
        /// enabled collider gets OnMouseDown. Returns false when the tap reaches nothing.
        /// </summary>
        public static bool Tap(GameObject target)
        {
            // The target is named directly, with no camera or raycast, so nothing covering it
            // blocks the tap and its place on screen does not matter, unlike a click in Unity.
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            UI.Button button = target.GetComponent<UI.Button>();
            if (button != null)
            {
                if (!button.interactable || !button.enabled)
                {
                    return false;
                }
                button.onClick.Invoke();
                return true;
            }
            Collider collider = target.GetComponent<Collider>();
            if (collider == null || !collider.enabled)
            {
                return false;
            }
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(script, "OnMouseDown");
            }
            return true;
        }

        /// <summary>The active objects at the top of the hierarchy, in creation order.</summary>
        public static IEnumerable<GameObject> Roots()
        {
            return Live().Where(go => go.transform.parent == null && go.activeInHierarchy);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.ToArray().Where(go => !go.destroyed);
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return Live().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
        }

        internal static void Register(GameObject go)
        {
            if (building != null)
            {
                go.pending = true;
                building.Add(go);
                go.dormant = buildingPrefab;
            }
            if (!go.dormant)
            {
                objects.Add(go);
            }
        }

        /// <summary>
        /// Objects made by the builder get no message until it returns; then the active ones get
        /// Awake and OnEnable, parents before children, in creation order.
        /// </summary>
        static void Build(bool prefab, Action builder)
        {
            List<GameObject> outer = building;
            bool outerPrefab = buildingPrefab;
            List<GameObject> made = building = new List<GameObject>();
            buildingPrefab = prefab;
            try
            {
                builder();
            }
            finally
            {
                building = outer;
                buildingPrefab = outerPrefab;
            }
            if (prefab)
            {
                return;
            }
            foreach (GameObject go in made)
            {
                go.pending = false;
            }
            foreach (GameObject go in made)
            {
                if (!made.Contains(go.transform.parent?.gameObject) && go.activeInHierarchy)
                {
                    Wake(go);
                }
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (component is MonoBehaviour script)
                {
                    if (!script.awoken)
                    {
                        script.awoken = true;
                        Send(script, "Awake");
                    }
                    Refresh(script);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Wake(child.gameObject);
                }
            }
        }

        internal static void Sleep(GameObject go)
        {
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
            {
                routines.RemoveAll(r => r.owner == script);
                Refresh(script);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sleep(child.gameObject);
            }
        }

        internal static void Refresh(MonoBehaviour script)
        {
            bool on = script.awoken && script.enabled && script.gameObject.activeInHierarchy;
            if (on && !script.enabledSent)
            {
                script.enabledSent = true;
                Send(script, "OnEnable");
            }
            else if (!on && script.enabledSent)
            {
                script.enabledSent = false;
                Send(script, "OnDisable");
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls the message on the script if it has it; an exception is logged and play goes on.</summary>
        internal static object Send(MonoBehaviour script, string message)
        {
            MethodInfo method = Method(script.GetType(), message);
            try
            {
                return method?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float delay, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, at = time + delay, repeat = repeat });
        }

        static void RunTimers()
        {
            foreach (Timer timer in timers.ToArray())
            {
                while (timers.Contains(timer) && timer.at <= time)
                {
                    if (timer.repeat > 0)
                    {
                        timer.at += timer.repeat;
                    }
                    else
                    {
                        timers.Remove(timer);
                    }
                    if (Method(timer.owner.GetType(), timer.method) == null)
                    {
                        Print("Trying to Invoke method: " + timer.owner.GetType().Name + "." + timer.method + " couldn't be called.");
                    }
                    Send(timer.owner, timer.method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(coroutine);
                return;
            }
            coroutine.waitFor = coroutine.routine.Current;
            coroutine.startFrame = frame;
            if (coroutine.waitFor is WaitForSeconds wait)
            {
                coroutine.resumeAt = time + wait.seconds;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in routines.ToArray())
            {
                if (!routines.Contains(coroutine) || (coroutine.waitFor is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                bool due = coroutine.waitFor is WaitForSeconds ? time >= coroutine.resumeAt : endOfFrame || coroutine.startFrame < frame;
                if (due)
                {
                    Advance(coroutine);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, delay <= 0 ? -1 : time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Sleep(go);
                Kill(go);
                go.transform.SetParent(null);
                objects.RemoveAll(o => o.destroyed);
            }
            else
            {
                Component component = (Component)obj;
                Finish(component);
                component.gameObject.components.Remove(component);
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                Finish(component);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            go.destroyed = true;
            go.transform.destroyed = true;
        }

        static void Finish(Component component)
        {
            if (component is MonoBehaviour script)
            {
                if (script.enabledSent)
                {
                    script.enabledSent = false;
                    Send(script, "OnDisable");
                }
                if (script.awoken)
                {
                    Send(script, "OnDestroy");
                }
                timers.RemoveAll(t => t.owner == script);
                routines.RemoveAll(r => r.owner == script);
            }
            component.destroyed = true;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then runs the scene's builder.</summary>
        internal static void LoadScene(string name)
        {
            foreach (GameObject go in Live().ToArray())
            {
                if (go.transform.parent == null && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            destroys.RemoveAll(d => d.Key.destroyed);
            activeScene = name;
            levelLoadTime = time;
            Print("Scene loaded: " + name);
            // A name that was never registered throws KeyNotFoundException here, after the old
            // objects are already destroyed; Unity logs an error and keeps the current scene.
            Build(false, scenes[name]);
        }

        internal static GameObject Prefab(string name)
        {
            if (!prefabs.TryGetValue(name, out GameObject prefab) && prefabBuilders.TryGetValue(name, out Func<GameObject> builder))
            {
                Build(true, () => prefab = builder());
                prefabs[name] = prefab;
            }
            return prefab;
        }

        /// <summary>
        /// Instantiate: copies the hierarchy and its components field by field; references that
        /// point inside the copied hierarchy point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            // Unlike Unity's Instantiate, the copy keeps the source's name with no "(Clone)"
            // suffix, and every field is copied, private and unserialized ones included, where
            // Unity copies only serialized fields.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Build(false, () =>
            {
                copy = CopyTree(original, map);
                copy.transform.SetParent(parent);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component source && !(source is Transform))
                    {
                        CopyFields(source, (Component)pair.Value, map);
                    }
                }
            });
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components)
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                go.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(go.transform);
            }
            return go;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only a single Object reference or an Object array is redirected into the
                    // copy; any other reference, such as a List, is set to the same instance, so
                    // original and copy share it, whereas Unity gives the copy its own serialized
                    // list.
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
            if (source is Behaviour behaviour)
            {
                ((Behaviour)target).enabled = behaviour.enabled;
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out Object copy))
            {
                return copy;
            }
            if (value is Object[] array)
            {
                Array copies = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copies.SetValue(Remap(array[i], map), i);
                }
                return copies;
            }
            return value;
        }
    }
}
