// A stand-in for the Unity engine: its frame loop, time, input, scene loading and stored values.
// The members that the engine itself would use are gathered in Host, which the example program steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The host's own members: the example does the engine's part through these.
    public static class Host
    {
        public const float FixedStep = 0.02f;
        public static string scene;
        // Held keys by KeyCode name, and held buttons by name ("joystick button 0").
        public static HashSet<string> held = new HashSet<string>();
        public static Vector3 mousePosition;
        public static bool mouseDown;

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Object> s_doomed = new List<Object>();
        internal static HashSet<string> s_heldBefore = new HashSet<string>();
        internal static string s_nextScene;
        private static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        private static List<Routine> s_routines = new List<Routine>();
        private static int s_frame;
        private static double s_unstepped;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float until;
        }

        // The builder makes the scene's objects when the scene of that name loads.
        public static void AddScene(string name, Action build)
        {
            s_scenes[name] = build;
        }

        // An object that lies outside the scene, to be instantiated.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            s_objects.Remove(prefab);
            return prefab;
        }

        // The scene's active objects.
        public static List<GameObject> Objects()
        {
            return s_objects.FindAll(o => o.m_active);
        }

        // Frames with these keys and buttons held; they are let go after.
        public static void Hold(int frames, IEnumerable<string> keys)
        {
            held.UnionWith(keys);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
            held.Clear();
            s_heldBefore.Clear();
        }

        // One frame, 1/60 s of real time scaled by Time.timeScale.
        public static void Frame()
        {
            s_frame++;
            Time.realtimeSinceStartup += 1f / 60f;
            float delta = Time.timeScale / 60f;
            Time.time += delta;
            Wake();
            for (s_unstepped += delta; s_unstepped >= FixedStep - 1e-6; s_unstepped -= FixedStep)
            {
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
                foreach (GameObject o in Objects())
                {
                    Rigidbody body = o.GetComponent<Rigidbody>();
                    if (body != null) body.Step();
                }
            }
            Time.deltaTime = delta;
            Broadcast("Update");
            foreach (Routine routine in s_routines.ToArray())
            {
                if (routine.frame < s_frame && Time.time >= routine.until) Resume(routine);
            }
            EndFrame();
        }

        // Awake, then Start, for each script of an active object that hasn't had them.
        private static void Wake()
        {
            foreach (GameObject o in Objects())
            {
                Awake(o);
            }
            foreach (GameObject o in Objects())
            {
                foreach (MonoBehaviour script in Scripts(o))
                {
                    if (script.m_started) continue;
                    script.m_started = true;
                    Call(script, "Start", null);
                }
            }
        }

        internal static void Awake(GameObject o)
        {
            foreach (MonoBehaviour script in Scripts(o))
            {
                if (script.m_awoken) continue;
                script.m_awoken = true;
                Call(script, "Awake", null);
            }
        }

        private static List<MonoBehaviour> Scripts(GameObject o)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (Component component in o.m_components)
            {
                if (component is MonoBehaviour) scripts.Add((MonoBehaviour)component);
            }
            return scripts;
        }

        private static void Broadcast(string message)
        {
            foreach (GameObject o in s_objects.ToArray())
            {
                if (o.m_active && !o.m_destroyed) Send(o, message, null, true);
            }
        }

        // The host's too: calls the message on the object's scripts (started ones only, where asked); returns how many had it.
        public static int Send(GameObject o, string message, object value, bool startedOnly)
        {
            int count = 0;
            foreach (MonoBehaviour script in Scripts(o))
            {
                if ((!startedOnly || script.m_started) && Call(script, message, value)) count++;
            }
            return count;
        }

        // Message methods are found by name, private or public; one that returns an IEnumerator runs as a coroutine.
        private static bool Call(MonoBehaviour script, string message, object value)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != (value == null ? 0 : 1)) return false;
            try
            {
                IEnumerator routine = method.Invoke(script, value == null ? null : new object[] { value }) as IEnumerator;
                if (routine != null) StartCoroutine(script, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
            return true;
        }

        // Runs to the first yield at once; a yield of WaitForSeconds waits scaled time, any other one frame.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            s_routines.Add(routine);
            Resume(routine);
        }

        private static void Resume(Routine routine)
        {
            bool more = false;
            try
            {
                more = !routine.owner.gameObject.m_destroyed && routine.steps.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            if (!more)
            {
                s_routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.frame = s_frame;
            routine.until = wait == null ? 0f : Time.time + wait.m_seconds;
        }

        // Destroyed objects go, and a scene asked for loads: the last scene's objects go and the new one's wake.
        private static void EndFrame()
        {
            foreach (Object doomed in s_doomed)
            {
                GameObject o = doomed as GameObject;
                if (o == null)
                {
                    ((Component)doomed).gameObject.m_components.Remove((Component)doomed);
                    continue;
                }
                o.m_destroyed = true;
                s_objects.Remove(o);
            }
            s_doomed.Clear();
            s_heldBefore = new HashSet<string>(held);
            mouseDown = false;
            if (s_nextScene == null) return;
            scene = s_nextScene;
            s_nextScene = null;
            foreach (GameObject o in s_objects)
            {
                o.m_destroyed = true;
            }
            s_objects.Clear();
            s_routines.Clear();
            s_scenes[scene]();
            Wake();
        }
    }

    public static class Time
    {
        // Inside FixedUpdate, the fixed step.
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float time;
        public static float realtimeSinceStartup;
    }

    public class WaitForSeconds
    {
        internal float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { A, D, R, S, W, X, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    // What the host holds down for the frame.
    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.mousePosition; } }

        public static bool GetKey(KeyCode key)
        {
            return Host.held.Contains(key.ToString());
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKey(key) && !Host.s_heldBefore.Contains(key.ToString());
        }

        public static bool GetButton(string buttonName)
        {
            return Host.held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return GetButton(buttonName) && !Host.s_heldBefore.Contains(buttonName);
        }

        // "Horizontal" comes from the arrow and A/D keys.
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal") return 0f;
            return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Host.mouseDown;
        }
    }

    public static class Application
    {
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }
    }

    public static class PlayerPrefs
    {
        private static string s_file;
        private static Dictionary<string, int> s_values;

        // The host's: reads the values that Save wrote to this file. Until it is called, a file in the user's data folder.
        public static void Load(string file)
        {
            s_file = file;
            s_values = new Dictionary<string, int>();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] pair = line.Split('=');
                s_values[pair[0]] = int.Parse(pair[1]);
            }
        }

        private static Dictionary<string, int> Values()
        {
            if (s_values == null) Load(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wreckingball", "playerprefs.txt"));
            return s_values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values())
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_file)));
            File.WriteAllLines(s_file, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Host.s_nextScene = sceneName;
        }
    }
}
