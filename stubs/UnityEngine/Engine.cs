// A stand-in for the Unity engine, written for this project: the frame that the host runs, and
// Unity's static services (time, input, scenes, settings, logging).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What Unity's player does for a built game: holds the scene, runs frames and loads scenes.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        internal static int? sceneToLoad;
        internal static int loads;
        public static Action<int> buildScene;
        public static int scene { get; private set; }
        public static bool quit;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float since, wait;
        }

        public static void LoadScene(int index)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            Physics.touching.Clear();
            scene = index;
            loads++;
            buildScene(index);
        }

        // A prefab is kept out of the running scene: it does not update, collide or get found; its copies do.
        public static void Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            prefab.transform.children.ForEach(child => Prefab(child.gameObject));
        }

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Physics.Step(deltaTime);
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var routine in routines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && Time.time - routine.since >= routine.wait - 1e-4f)
                {
                    Resume(routine);
                }
            }
            foreach (var due in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(due);
                due.obj.transform.parent?.children.Remove(due.obj.transform);
                Remove(due.obj);
            }
            Input.previous = new HashSet<string>(Input.held, StringComparer.OrdinalIgnoreCase);
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                LoadScene(index);
            }
        }

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            obj.transform.children.ForEach(child => Remove(child.gameObject));
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        // Script messages are private methods found by name; an exception is reported and the frame goes on.
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, behaviour, message);
            }
        }

        static void Report(Exception e, MonoBehaviour behaviour, string method)
        {
            Console.Error.WriteLine($"{e.GetType().Name}: {e.Message} ({behaviour.GetType().Name}.{method})");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

        static void Resume(Routine routine)
        {
            routines.Remove(routine);
            try
            {
                if (!routine.body.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e, routine.owner, routine.body.GetType().Name.Split('<', '>')[1]);
                return;
            }
            routine.frame = frame;
            routine.since = Time.time;
            routine.wait = routine.body.Current is WaitForSeconds w ? w.seconds : 0f;
            routines.Add(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // The host sets what is held, by name, case ignored; Down and Up hold only in the frame of the change.
    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static HashSet<string> previous = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);

        public static void Hold(IEnumerable<string> names, Dictionary<string, float> axisValues)
        {
            held = new HashSet<string>(names, StringComparer.OrdinalIgnoreCase);
            axes = new Dictionary<string, float>(axisValues, StringComparer.OrdinalIgnoreCase);
        }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        /// <summary>
        /// Neither axis call smooths here. In Unity, GetAxis eases keyboard and joystick axes
        /// toward the input, while GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        /// <summary>
        /// An unknown name is simply false here; Unity throws an ArgumentException for a button not
        /// set up in its input settings.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !previous.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && previous.Contains(buttonName);
        public static bool GetKey(string name) => GetButton(name);
        public static bool GetKey(KeyCode key) => GetButton(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so the maximum is never returned here, while Unity's float
        /// Range can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Warnings go to standard output exactly like logs here, with no warning level.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static bool isEditor => false;
        public static void Quit() => Engine.quit = true;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Setting this has no effect here; in Unity it sets how many vertical blanks a frame waits
        /// for.
        /// </summary>
        public static int vSyncCount;
    }

    // Kept in a small file beside the program, so that a setting lasts to the next start.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            // Every set rewrites the file at once here; Unity keeps changes in memory until Save
            // or a normal quit.
            prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
            File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { E, Q }
    public enum CursorLockMode { None, Locked }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
