// A plain stand-in for the Unity engine's host side: the player loop, the scene list that the
// scene files and build settings would give, and the inspector's access to serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The scenes in build order, each with the function that builds it.
        /// </summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static Scene activeScene;
        internal static int? sceneToLoad;
        internal static double now;

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static List<MonoBehaviour> awakeAfterBuild;
        private static int frame;

        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Drops every object, the persistent ones too, resets time and input, and opens the scene.
        /// </summary>
        public static void Start(string sceneName)
        {
            objects.ForEach(gameObject => gameObject.dontDestroyOnLoad = false);
            coroutines.Clear();
            awoken.Clear();
            started.Clear();
            Time.timeScale = 1;
            now = 0;
            Input.Reset();
            QuitRequested = false;
            sceneToLoad = null;
            Load(Scenes.FindIndex(scene => scene.name == sceneName));
        }

        /// <summary>
        /// Runs one frame: Start where due, Update, the coroutines, then a requested scene load.
        /// </summary>
        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(Runs).ToList())
            {
                if (Runs(behaviour) && started.Add(behaviour))
                {
                    Call(behaviour, "Start", null);
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(started.Contains).ToList())
            {
                if (Runs(behaviour))
                {
                    Call(behaviour, "Update", null);
                }
            }
            coroutines.ToList().ForEach(Step);
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
        }

        /// <summary>
        /// Sets a field by name, private or inherited ones too, as a scene file does.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        private static FieldInfo Field(object target, string name)
        {
            return Fields(target.GetType()).First(info => info.Name == name);
        }

        /// <summary>
        /// Takes the object and its children out of the scene, to be used as a prefab asset.
        /// </summary>
        public static GameObject Prefab(GameObject prefab)
        {
            foreach (GameObject member in Tree(prefab))
            {
                member.inScene = false;
                objects.Remove(member);
            }
            return prefab;
        }

        private static void Load(int index)
        {
            foreach (GameObject root in objects.Where(gameObject =>
                gameObject.transform.parent == null && !gameObject.dontDestroyOnLoad).ToList())
            {
                Object.Destroy(root);
            }
            activeScene = new Scene(Scenes[index].name, index);
            awakeAfterBuild = new List<MonoBehaviour>();
            Scenes[index].build();
            List<MonoBehaviour> built = awakeAfterBuild;
            awakeAfterBuild = null;
            built.ForEach(Awake);
        }

        internal static void Register(GameObject gameObject)
        {
            foreach (GameObject member in Tree(gameObject))
            {
                member.inScene = true;
                objects.Add(member);
            }
            AwakeTree(gameObject);
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            Tree(gameObject).SelectMany(member => member.components).ToList().ForEach(Awaken);
        }

        /// <summary>
        /// A script gets Awake at once, or once the whole scene exists while one is being built.
        /// </summary>
        internal static void Awaken(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (awakeAfterBuild != null)
                {
                    awakeAfterBuild.Add(behaviour);
                }
                else
                {
                    Awake(behaviour);
                }
            }
        }

        private static void Awake(MonoBehaviour behaviour)
        {
            if (!behaviour.destroyed && behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy &&
                awoken.Add(behaviour))
            {
                Call(behaviour, "Awake", null);
            }
        }

        private static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.SelectMany(child => Tree(child.gameObject)));
        }

        /// <summary>
        /// The components of type T on the scene's active objects.
        /// </summary>
        internal static IEnumerable<T> ActiveComponents<T>()
        {
            return objects.Where(gameObject => gameObject.activeInHierarchy)
                .SelectMany(gameObject => gameObject.components).OfType<T>();
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>();
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy &&
                awoken.Contains(behaviour);
        }

        /// <summary>
        /// Calls a message found by name on the script's type or its base types, the most derived
        /// first; a script without it is skipped.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string message, object value)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, Declared);
                if (method != null)
                {
                    object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                    return;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            if (coroutine.stopped || coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(coroutine);
            }
            else if (coroutine.frame != frame && now >= coroutine.resumeAt - 1e-5)
            {
                Advance(coroutine);
            }
        }

        private static void Advance(Coroutine coroutine)
        {
            coroutine.frame = frame;
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        /// <summary>
        /// A new script's serialized lists start empty, as the engine's serializer leaves them.
        /// </summary>
        internal static void InitSerializedLists(Component component)
        {
            foreach (FieldInfo field in Fields(component.GetType()))
            {
                if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(component) == null &&
                    field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        /// <summary>
        /// Points a cloned component's references at the clones and gives it lists of its own.
        /// </summary>
        internal static void Remap(Component component, Dictionary<Object, Object> clones)
        {
            foreach (FieldInfo field in Fields(component.GetType()))
            {
                object value = field.GetValue(component);
                if (value is Object original && clones.TryGetValue(original, out Object clone))
                {
                    field.SetValue(component, clone);
                }
                else if (value is IList list && field.FieldType.IsGenericType)
                {
                    var copy = (IList)Activator.CreateInstance(field.FieldType);
                    foreach (object item in list)
                    {
                        copy.Add(item is Object member && clones.TryGetValue(member, out Object itemClone)
                            ? itemClone : item);
                    }
                    field.SetValue(component, copy);
                }
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Declared))
                {
                    yield return field;
                }
            }
        }
    }
}
