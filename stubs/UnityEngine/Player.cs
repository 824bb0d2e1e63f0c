// Stand-in for the Unity player: the frame loop with its messages, coroutines, Time, scenes, the data
// folder, PlayerPrefs, Resources and WWW; Player is the host's side, which the example and the tests
// drive as a device would.
using System.Collections;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Object> destroying = new();
        internal static readonly List<Coroutine> routines = new();
        internal static readonly List<AsyncOperation> loading = new();
        internal static readonly List<(string name, Action build)> scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        /// Set once the app has quit.
        public static bool quit;
        /// The controls drawn in the last frame, in drawing order.
        public static List<Control> screen = new();
        /// The native dialog that waits for the device user's answer, if any.
        public static Dialog dialog;

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) g.Kill();
            routines.Clear(); destroying.Clear(); loading.Clear(); scenes.Clear(); Resources.assets.Clear();
            screen = new(); dialog = null; quit = false; Time.time = 0;
            TouchScreenKeyboard.visible = null; GUI.pressed = null; GUIUtility.hotControl = 0;
            PlayerPrefs.Forget();
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// Replaces the scene with the one at index: every object not kept across loads goes.
        public static void Load(int index)
        {
            foreach (var g in objects.Where(g => !g.kept && g.transform.parent == null).ToArray()) g.Kill();
            scenes[index].build();
        }

        /// Takes a prefab out of the scene: it gets no messages and Find does not see it; with a path,
        /// Resources.Load returns it.
        public static void Asset(GameObject prefab, string path = null)
        {
            foreach (var g in prefab.Tree()) objects.Remove(g);
            if (path != null) Resources.assets[path] = prefab;
        }

        static MonoBehaviour[] Live() => objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (var b in Live()) if (!b.started && Alive(b)) { b.started = true; Send(b, "Start"); }
            foreach (var b in Live()) if (b.started && Alive(b)) Send(b, "Update");
            Resume(false);
            // OnGUI runs once per script per frame, unlike Unity, which calls it once for each GUI
            // event, layout and repaint among them; no FixedUpdate or LateUpdate is sent either.
            foreach (var b in Live()) if (b.started && Alive(b)) { GUI.Begin(b); Send(b, "OnGUI"); }
            GUI.End();
            Resume(true);
            foreach (var o in destroying.ToArray())
                if (o is GameObject g) g.Kill();
                else { o.destroyed = true; (o as Component)?.gameObject.components.Remove((Component)o); }
            destroying.Clear();
            foreach (var op in loading.ToArray())
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.25f);
                else if (op.allowSceneActivation)
                {
                    loading.Remove(op);
                    op.progress = 1;
                    Load(op.scene);
                }
            }
        }

        static void Resume(bool endOfFrame)
        {
            // A coroutine goes on while its object is inactive, as long as the owner is not
            // destroyed, unlike Unity, where deactivating the object stops its coroutines.
            routines.RemoveAll(r => r.done || !r.owner);
            foreach (var r in routines.ToArray())
                if (!r.done && r.owner && r.Ready(endOfFrame)) r.Step();
        }

        /// Calls a message by name as Unity does: private methods count, and a base class's method is
        /// found when the subclass has none. An exception is logged and the loop goes on.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            if (!methods.TryGetValue((b.GetType(), name), out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(b.GetType(), name)] = m;
            }
            if (m == null || b.destroyed) return;
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// What the device shows or does outside the app: printed on standard output.
        public static void Device(string what) => Console.WriteLine("[device] " + what);

        // The device user's side: each action runs the frames it takes.

        public static void Tap(float x, float y)
        {
            Touch(TouchPhase.Began, x, y, 0, 0);
            Touch(TouchPhase.Ended, x, y, 0, 0);
        }

        public static void Drag(float x, float y, float dx, float dy)
        {
            Touch(TouchPhase.Began, x, y, 0, 0);
            Touch(TouchPhase.Moved, x + dx, y + dy, dx, -dy);
            Touch(TouchPhase.Ended, x + dx, y + dy, 0, 0);
        }

        static void Touch(TouchPhase phase, float x, float y, float dx, float dy)
        {
            Input.current = new[] { new Touch { phase = phase, position = new Vector2(x, Screen.height - y), deltaPosition = new Vector2(dx, dy) } };
            Frame();
            Input.current = new Touch[0];
        }

        public static void Back()
        {
            Input.down.Add(KeyCode.Escape);
            Frame();
            Input.down.Clear();
        }

        public static void Wait(float seconds)
        {
            for (var i = 0; i < Math.Max(1, Math.Round(seconds / Time.deltaTime)); i++) Frame();
        }

        /// Finishes the open keyboard with text, or cancels it when text is null.
        public static void Type(string text)
        {
            var k = TouchScreenKeyboard.visible;
            TouchScreenKeyboard.visible = null;
            if (k != null)
            {
                k.wasCanceled = text == null;
                k.text = text ?? k.text;
                k.done = true;
            }
            Frame();
        }

        public static void Answer(bool positive)
        {
            var d = dialog;
            dialog = null;
            d?.answer(positive);
            Frame();
        }

        public static void Pause(bool paused)
        {
            foreach (var b in Live()) Send(b, "OnApplicationPause", paused);
            Frame();
        }
    }

    public sealed class Dialog
    {
        public string title, message, positive, negative;
        internal Action<bool> answer;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/30 s, so Wait(1) runs 30 frames; in Unity it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 1 / 30f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        /// The data folder: AR_CATALOGUE_DATA, else .ar-catalogue in the user's home.
        public static string persistentDataPath =>
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("AR_CATALOGUE_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ar-catalogue")).FullName;

        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Player.Device("open URL " + url);

        public static void Quit()
        {
            PlayerPrefs.Save();
            // No OnApplicationQuit reaches the scripts, unlike Unity.
            Player.quit = true;
            Player.Device("app closed");
        }

        public static void LoadLevel(int index) => Player.Load(index);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new();

        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out var a) && systemTypeInstance.IsInstanceOfType(a) ? a : null;

        /// Every asset here is a prefab the host registered, still referenced: nothing to free.
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1 };
    }

    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (f != file)
                {
                    file = f;
                    keys = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new();
                }
                return keys;
            }
        }

        /// Writes what is held and reads the file again at the next call, as a new run would.
        internal static void Forget()
        {
            if (file != null) Write();
            file = null;
        }

        static void Write() => File.WriteAllText(file, JsonSerializer.Serialize(keys));

        public static bool HasKey(string key) => Keys.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            Keys.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v[2..]) : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Keys.TryGetValue(key, out var v) && v.StartsWith("s:") ? v[2..] : defaultValue;
        public static void SetInt(string key, int value) => Keys[key] = "i:" + value;
        public static void SetString(string key, string value) => Keys[key] = "s:" + value;
        public static void DeleteKey(string key) => Keys.Remove(key);
        public static void DeleteAll() => Keys.Clear();
        public static void Save()
        {
            _ = Keys;
            Write();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        object wait;
        float until;

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
                wait = done ? null : routine.Current;
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
            }
            catch (Exception e)
            {
                done = true;
                Debug.Log(e);
            }
        }

        internal bool Ready(bool endOfFrame) => wait is WaitForEndOfFrame == endOfFrame && wait switch
        {
            WaitForSeconds => Time.time >= until,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => true,
        };
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone => progress >= 1;
        public bool allowSceneActivation { get; set; } = true;
    }

    /// Reads a local file; done at once.
    public sealed class WWW : YieldInstruction, IDisposable
    {
        public WWW(string url) => bytes = File.ReadAllBytes(url);
        public byte[] bytes { get; }
        /// The file is read whole at once: there is no request left to release.
        public void Dispose() { }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 800;
        public static float dpi { get; set; }
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        /// Origin at the bottom left of the screen.
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static readonly HashSet<KeyCode> down = new();

        public static int touchCount => current.Length;
        public static Touch[] touches => current;
        public static Touch GetTouch(int index) => current[index];
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public enum TouchScreenKeyboardType { Default }

    public sealed class TouchScreenKeyboard
    {
        /// The keyboard on screen, if any.
        public static TouchScreenKeyboard visible;

        public string text { get; set; }
        public bool done { get; internal set; }
        public bool wasCanceled { get; internal set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default) =>
            visible = new TouchScreenKeyboard { text = text ?? "" };
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // A name not in the list gives index -1, and the Load at the end of the loading frames
            // then throws, unlike Unity, which logs an error and returns null.
            var op = new AsyncOperation { scene = Player.scenes.FindIndex(s => s.name == sceneName) };
            Player.loading.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public int pixelDragThreshold = 10;

        public static EventSystem current =>
            Player.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<EventSystem>()).FirstOrDefault(e => e && e.enabled);
    }
}
