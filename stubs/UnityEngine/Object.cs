// A plain stand-in for the Unity engine: objects, components, scripts and coroutines. It holds the
// values the scripts set and runs their messages; it simulates no physics, renders nothing and
// plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of all engine objects; compares equal to null once destroyed.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = ReferenceEquals(a, null) || a.destroyed;
            bool bIsNull = ReferenceEquals(b, null) || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Destroys at once; a GameObject takes its components and children with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                gameObject.transform.parent = null;
                gameObject.components.ForEach(component => component.destroyed = true);
                Host.objects.Remove(gameObject);
            }
            // The object counts as null immediately after this call. Unity delays the actual
            // destruction until after the current Update loop.
            obj.destroyed = true;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation, parent);
        }

        /// <summary>
        /// Clones the object, its components with their field values, and its children; references
        /// inside the cloned hierarchy point to the clones.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation,
            Transform parent)
        {
            var clones = new Dictionary<Object, Object>();
            GameObject clone = original.Clone(clones);
            foreach (Component component in clones.Values.OfType<Component>())
            {
                Host.Remap(component, clones);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.parent = parent;
            Host.Register(clone);
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Host.ActiveComponents<T>().FirstOrDefault();
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            return FindObjectOfType<T>();
        }

        /// <summary>
        /// Only accepts a GameObject, and a component throws InvalidCastException. Unity also
        /// accepts a component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).dontDestroyOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool inScene;

        /// <summary>
        /// Creates the object in the open scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Register(this);
        }

        private GameObject()
        {
        }

        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Host.InitSerializedLists(component);
            components.Add(component);
            if (inScene)
            {
                Host.Awaken(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && inScene)
            {
                Host.AwakeTree(this);
            }
        }

        /// <summary>
        /// Calls the named method, public or not, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // Messages reach scripts even on inactive objects, and a missing method is skipped
            // silently. Unity's SendMessage does not reach inactive objects and, by default, logs
            // an error when no receiver exists.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Call(behaviour, methodName, value);
            }
        }

        internal GameObject Clone(Dictionary<Object, Object> clones)
        {
            var clone = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
            clones[this] = clone;
            foreach (Component component in components)
            {
                Component copy = component.Clone();
                clones[component] = copy;
                clone.components.Add(copy);
            }
            clone.transform = (Transform)clones[transform];
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(clones);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.stopped = true;
        }
    }

    /// <summary>
    /// Position, scale and rotation are plain world values; moving a parent does not move its
    /// children.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;
        internal bool stopped;
    }

    /// <summary>
    /// Waits scaled time, so it stalls while Time.timeScale is 0.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
