// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, ScriptableObject): scene objects and their components, messages by name, serialized
// defaults and Instantiate, as far as the project's scripts call them.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public override string ToString() => name;

        public static void Destroy(Object o) => Player.destroying.Add(o);

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;

        /// Copies the original's whole hierarchy into the scene and points every reference that leads
        /// into that hierarchy at the copy, as Unity does.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject or a component is copied; any other Object, such as a
            // ScriptableObject, gives a NullReferenceException here, unlike Unity, which clones
            // it.
            var copy = ((original as Component)?.gameObject ?? original as GameObject).Copy(map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<MonoBehaviour>()) Remap(c, map);
            return (T)map[original];
        }

        static void Remap(MonoBehaviour c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var to)) f.SetValue(c, to);
                    else if (v is IList list && !(v is Array a && a.Rank > 1))
                    {
                        var copy = v is Array arr ? (IList)arr.Clone() : (IList)Activator.CreateInstance(v.GetType(), list);
                        for (var i = 0; i < copy.Count; i++)
                            if (copy[i] is Object e && map.TryGetValue(e, out var m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
        }

        /// Fills each null public field of a serializable type with a new instance, as Unity's
        /// inspector data would; references to Unity objects stay null.
        internal static void Serialize(object o)
        {
            foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                var t = f.FieldType;
                if (f.GetValue(o) != null) continue;
                object v = t == typeof(string) ? ""
                    : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t)
                    : t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) ? Activator.CreateInstance(t)
                    : null;
                if (v == null) continue;
                f.SetValue(o, v);
                if (v is not string && v is not IList) Serialize(v);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true, kept;

        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Player.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// A name with a slash is matched whole, unlike Unity, which reads it as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Player.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Serialize(c);
            // Awake comes even on an inactive object and no OnEnable follows, unlike Unity, which
            // waits for activation and sends both.
            if (c is MonoBehaviour b) Player.Send(b, "Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// A message that no script answers passes silently, unlike Unity, whose default options
        /// log an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Player.Send(b, methodName, value);
        }

        public void BroadcastMessage(string methodName, object value = null)
        {
            foreach (var g in Tree().Where(g => g.activeInHierarchy).ToArray()) g.SendMessage(methodName, value);
        }

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name + "(Clone)") { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var c in components.Where(c => c != transform))
            {
                var d = c.Clone();
                d.gameObject = copy;
                copy.components.Add(d);
                map[c] = d;
            }
            foreach (var child in transform.children) child.gameObject.Copy(map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>
        /// Sends no OnDisable or OnDestroy to the scripts, unlike Unity.
        /// </summary>
        internal void Kill()
        {
            foreach (var g in Tree().ToArray())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Player.objects.Remove(g);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        public void BroadcastMessage(string methodName, object value = null) => gameObject.BroadcastMessage(methodName, value);

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();

        /// <summary>
        /// position is kept as set and does not follow the parent, unlike Unity, where it is the
        /// world position that moves with the parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even when the object is inactive, unlike Unity, which refuses with an error.
            var c = new Coroutine { routine = routine, owner = this };
            Player.routines.Add(c);
            c.Step();
            return c;
        }

        internal override Component Clone()
        {
            var c = (MonoBehaviour)base.Clone();
            c.started = false;
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
