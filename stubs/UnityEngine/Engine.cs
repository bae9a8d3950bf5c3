// A stand-in for the Unity engine's API that src/ calls, not the engine: the frame, scenes, input, physics,
// saved prefs and the application, with the little that a host needs to drive them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Driven by the host: one call to Frame is one frame of the engine.
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The active objects of the scene, kept ones included.
        public static IEnumerable<GameObject> objects => scene.Where(g => g.activeSelf);

        // Calls a script's message, such as Start or Update, found by name as the engine does.
        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, args);
        }

        static bool Runs(Behaviour b) => b && b.enabled && b.gameObject.activeSelf;
        static List<Behaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        // Start once before a behaviour's first update, then FixedUpdate and Update; a scene load ends the frame.
        public static void Frame()
        {
            var live = Behaviours();
            foreach (var b in live.Where(b => !b.started)) {
                if (Runs(b)) {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var message in new[] { "FixedUpdate", "Update" }) {
                foreach (var b in live)
                    if (b.started && Runs(b))
                        Send(b, message);
            }
            Input.down.Clear();
            if (SceneManager.pending != null)
                Load();
        }

        static void Load()
        {
            string name = SceneManager.pending;
            SceneManager.pending = null;
            scene.Where(g => !g.kept).ToList().ForEach(Object.Destroy);
            SceneManager.active = name;
            SceneManager.builders[name]();
            int index = SceneManager.builders.Keys.ToList().IndexOf(name);
            foreach (var b in Behaviours())
                if (Runs(b))
                    Send(b, "OnLevelWasLoaded", index);
        }

        // Clears the world, kept objects too, so that a test starts from nothing.
        public static void Reset()
        {
            scene.ToList().ForEach(Object.Destroy);
            SceneManager.pending = null;
            Input.down.Clear();
        }
    }

    public enum KeyCode { Q, X, Mouse0 }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        // Set by the host: the key reads as down for the next frame only.
        public static void Press(KeyCode key) => down.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
    }

    public static class Screen
    {
        public const int width = 61, height = 21;
    }

    // A top-down view centred on the camera's position, one screen pixel a world unit.
    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 p) =>
            new Ray(transform.position + new Vector3(p.x - Screen.width / 2, 0, p.y - Screen.height / 2), new Vector3(0, -1, 0));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    // A unit box around its object.
    public class Collider : Component { }

    public class BoxCollider : Collider { }

    public static class Physics
    {
        // The nearest collider of an active object whose layer is in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = maxDistance;
            foreach (var g in Engine.objects) {
                var c = g.GetComponent<Collider>();
                if (c == null || (layerMask & 1 << g.layer) == 0)
                    continue;
                float near = 0, far = best;
                for (int i = 0; i < 3 && near <= far; i++) {
                    float o = ray.origin[i] - g.transform.position[i], d = ray.direction[i];
                    if (d == 0) {
                        if (Math.Abs(o) > 0.5f)
                            far = -1;
                        continue;
                    }
                    float t1 = (-0.5f - o) / d, t2 = (0.5f - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far) {
                    best = near;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    // Kept in a file, so that the values last from one run to the next.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "playerprefs.txt");

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Write(Dictionary<string, int> prefs)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteKey(string key)
        {
            var prefs = Read();
            prefs.Remove(key);
            Write(prefs);
        }
    }

    public static class Application
    {
        // The host ends the program when it hears this.
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // The host registers a builder for each scene's name; the order gives the scene's index.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string active, pending;

        // Done at the end of the frame.
        public static void LoadScene(string name) => pending = name;
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}
