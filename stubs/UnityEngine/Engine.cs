// Stand-in for the game engine's player loop and services (not the engine): the frame loop,
// coroutines, time, input, the scene list, the application, the log and JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine {

    /// <summary>
    /// The host runs the game one frame at a time: Start, Update, coroutines, then the Destroy
    /// calls that are due and a pending scene load.
    /// </summary>
    public static class Engine {
        internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        public static void Frame(float deltaTime) {
            frame++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Input.NextFrame();

            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started)) {
                Call(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToList()) {
                // A routine is dropped here only when its owner is destroyed. Unity also stops
                // coroutines when the owner's game object is deactivated, which this stub does not
                // check.
                if (!routine.owner) {
                    routines.Remove(routine);
                } else if (routine.frame < frame && Time.now + 1e-6 >= routine.wake && !routine.Step()) {
                    routines.Remove(routine);
                }
            }
            foreach (var entry in doomed.ToList().Where(d => d.due <= Time.now + 1e-6)) {
                doomed.Remove(entry);
                if (entry.obj) {
                    entry.obj.DestroyNow();
                }
            }
            if (SceneManager.pending >= 0) {
                int index = SceneManager.pending;
                SceneManager.pending = -1;
                foreach (GameObject gameObject in GameObject.scene.ToList()) {
                    gameObject.DestroyNow();
                }
                routines.Clear();
                doomed.Clear();
                SceneManager.scenes[index]();
            }
        }

        static List<MonoBehaviour> Behaviours() {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b).ToList();
        }

        static void Call(MonoBehaviour behaviour, string name) {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try {
                method?.Invoke(behaviour, null);
            } catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body) {
            var routine = new Routine { owner = owner, body = body };
            if (routine.Step()) {
                routines.Add(routine);
            }
        }

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double wake;

            // Runs to the next yield; false once the routine has ended or failed.
            public bool Step() {
                try {
                    if (!body.MoveNext()) {
                        return false;
                    }
                } catch (Exception e) {
                    Debug.Log(e);
                    return false;
                }
                frame = Engine.frame;
                wake = body.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
                return true;
            }
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public static class Time {
        internal static double now;

        public static float deltaTime { get; internal set; }

        public static float time => (float)now;
    }

    public enum KeyCode {
        Space = 32
    }

    /// <summary>
    /// The host sets the pointer and what is held between frames; down and up last one frame.
    /// </summary>
    public static class Input {
        public static readonly HashSet<string> heldButtons = new HashSet<string>();
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        static HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        internal static void NextFrame() {
            lastButtons = buttons;
            buttons = new HashSet<string>(heldButtons);
            lastKeys = keys;
            keys = new HashSet<KeyCode>(heldKeys);
        }

        public static bool GetButton(string name) {
            return buttons.Contains(name);
        }

        public static bool GetButtonDown(string name) {
            return buttons.Contains(name) && !lastButtons.Contains(name);
        }

        public static bool GetButtonUp(string name) {
            return !buttons.Contains(name) && lastButtons.Contains(name);
        }

        public static bool GetKeyDown(KeyCode key) {
            return keys.Contains(key) && !lastKeys.Contains(key);
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        // The upper bound is excluded; an empty range gives its lower bound.
        public static int Range(int min, int max) {
            return max > min ? random.Next(min, max) : min;
        }
    }

    public static class Application {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "BusStopGame");

        public static event Action quitting;

        public static string persistentDataPath {
            get {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // This setter has no counterpart in Unity, where persistentDataPath is read-only.
            set => dataPath = value;
        }

        /// <summary>
        /// This only raises quitting and returns. In a Unity player, Quit also ends the
        /// application; here the host's input loop stops on the event.
        /// </summary>
        public static void Quit() {
            quitting?.Invoke();
        }

        /// <summary>
        /// This prints the link instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) {
            Console.WriteLine("open: " + url);
        }

        public static void LoadLevel(int index) {
            SceneManager.LoadScene(index);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.Error.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
        }
    }

    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json writes public properties as well as public fields, while Unity's
        /// JsonUtility writes serializable fields and no properties.
        /// </summary>
        public static string ToJson(object obj) {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json) {
            try {
                return JsonSerializer.Deserialize<T>(json, options);
            } catch (JsonException e) {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) {
        }
    }
}

namespace UnityEngine.SceneManagement {

    /// <summary>
    /// The host's scene builders by build index. A load runs at the end of the frame: every object
    /// of the scene is destroyed and the builder makes the new scene.
    /// </summary>
    public static class SceneManager {
        public static readonly List<Action> scenes = new List<Action>();
        internal static int pending = -1;

        public static void LoadScene(int index) {
            pending = index;
        }
    }
}
