// A stand-in for the Unity engine's API that src/ calls, not the engine: objects, components and their lifetime.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object equals null and converts to false.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Takes effect at once here, whereas Unity destroys at the end of the frame; objects other
        /// than components and GameObjects are left as they are.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is Component c) {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (o is GameObject g) {
                g.destroyed = true;
                g.components.ForEach(x => x.destroyed = true);
                Engine.scene.Remove(g);
            }
        }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;

        // Clones a GameObject with copies of its components, field values kept, into the scene.
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var g = new GameObject(original.name + "(Clone)") { layer = original.layer, activeSelf = original.activeSelf };
            g.transform.position = original.transform.position;
            g.transform.parent = parent;
            foreach (var c in original.components.Skip(1)) {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = g;
                if (copy is Behaviour b)
                    b.started = false;
                g.components.Add(copy);
            }
            // Awake is sent even when the clone is inactive, and children are not cloned, unlike
            // Unity.
            g.components.OfType<Behaviour>().ToList().ForEach(b => Engine.Send(b, "Awake"));
            return g;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        // A prefab is kept out of the scene: never updated, found or hit.
        public GameObject(string name = "GameObject", bool prefab = false)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (!prefab)
                Engine.scene.Add(this);
        }

        public void SetActive(bool value)
        {
            bool disabling = activeSelf && !value;
            activeSelf = value;
            // Only deactivation sends a message here; Unity also sends OnEnable on activation.
            if (disabling)
                components.OfType<Behaviour>().Where(b => b.enabled).ToList().ForEach(b => Engine.Send(b, "OnDisable"));
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour)
                Engine.Send(c, "Awake");
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool started;
        bool on = true;

        public bool enabled {
            get => on;
            set {
                // Enabling sends no OnEnable here, unlike Unity.
                if (on && !value && gameObject.activeSelf)
                    Engine.Send(this, "OnDisable");
                on = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}
