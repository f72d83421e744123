// A plain stand-in for the Unity engine's runtime services: time, input, logging, camera,
// animator, audio, sprites, scenes and UI events. Sound is only logged; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;

        /// <summary>
        /// The length of the current frame, scaled by timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        W,
        A,
        S,
        D
    }

    /// <summary>
    /// The host sets the pointer, buttons and keys that a player holds.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<int> buttons = new HashSet<int>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return buttons.Contains(button);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held)
            {
                buttons.Add(button);
            }
            else
            {
                buttons.Remove(button);
            }
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        internal static void Reset()
        {
            buttons.Clear();
            keys.Clear();
            mousePosition = default;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.objects
            .FirstOrDefault(gameObject => gameObject.tag == "MainCamera" && gameObject.activeInHierarchy)
            ?.GetComponent<Camera>();

        /// <summary>
        /// Screen units are taken one to one as world units.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// Holds its parameters; a trigger stays set, and GetBool reads it.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Playing writes the object's and the clip's names to the log; that is all of its sound.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;

        public void Play()
        {
            Log("Play", clip);
        }

        public void Stop()
        {
            Log("Stop", clip);
        }

        public void Pause()
        {
            Log("Pause", clip);
        }

        public void UnPause()
        {
            Log("UnPause", clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            Log("PlayOneShot", clip);
        }

        private void Log(string action, AudioClip sound)
        {
            Debug.Log($"{gameObject.name}: {action} {sound}");
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>
    /// A load is carried out at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Host.activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(Host.Scenes.FindIndex(scene => scene.name == sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.Scenes.Count)
            {
                Debug.Log($"No scene at build index {sceneBuildIndex} to load");
                return;
            }
            Host.sceneToLoad = sceneBuildIndex;
        }
    }
}
