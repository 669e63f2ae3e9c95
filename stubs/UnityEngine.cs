// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): what the scripts
// call, and in Engine what the player does to run them. No rendering, physics simulation or sound output.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static string sceneToLoad;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;

        public static void Reset()
        {
            live.Clear();
            sceneToLoad = null;
            quit = false;
            Time.timeScale = 1;
        }

        // A prefab is never live: it gets no frames and is not found.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            live.Remove(prefab);
            return prefab;
        }

        public static void Frame()
        {
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.activeSelf))
            {
                behaviour.Call("Update");
            }
            if (sceneToLoad != null)
            {
                live.RemoveAll(o => !o.keptOnLoad);
                Action build = scenes[sceneToLoad];
                sceneToLoad = null;
                build();
            }
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy here ignores the rotation and is a memberwise clone of each component, so
            // reference fields are shared with the original, unlike Unity, which sets the rotation
            // and copies serialized fields.
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.components.AddRange(original.components.Select(c => c.CopyTo(copy)));
            copy.transform.position = position;
            copy.SendMessage("Awake");
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Removal here is immediate and accepts only a GameObject, unlike Unity, which
            // destroys at the end of the frame and also takes components.
            Engine.live.Remove((GameObject)obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.live.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        public string tag;
        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject { get { return this; } }
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            Engine.live.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.live.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake runs here even on an inactive object; Unity waits until the object becomes
            // active.
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script receives is dropped silently here, while Unity's default
            // option logs an error.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator /(Vector2 a, float d)
        {
            return new Vector2(a.x / d, a.y / d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// identity is the all-zero default here, unlike Unity's (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        // one frame is 1/60 s
        public static float smoothDeltaTime { get { return timeScale / 60; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[Debug] " + message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application] open " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Application] quit");
            Engine.quit = true;
        }
    }

    public static class Input
    {
        // the last touch, in screen pixels
        public static Vector3 mousePosition;
    }

    // Ints kept in a file of key=value lines.
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values;

        public static string filePath
        {
            get { return path; }
            set
            {
                path = value;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            }
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key)
        {
            return values.GetValueOrDefault(key);
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }
    }

    public enum ForceMode2D
    {
        Impulse = 1
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // The mode is ignored and every force acts as an impulse, while Unity's
            // ForceMode2D.Force spreads it over the time step; velocity never moves the body here.
            velocity = new Vector2(velocity.x + force.x / mass, velocity.y + force.y / mass);
        }

        // bodies don't turn here, so a force relative to the body is the same in the world
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode)
        {
            AddForce(relativeForce, mode);
        }
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("[Audio] " + clip.name);
        }
    }

    public class Animator : Component
    {
        // replaced, not changed, so that an Instantiate copy keeps its own
        ImmutableDictionary<string, bool> parameters = ImmutableDictionary<string, bool>.Empty;

        public void SetBool(string name, bool value)
        {
            parameters = parameters.SetItem(name, value);
        }

        public bool GetBool(string name)
        {
            return parameters.GetValueOrDefault(name);
        }
    }

    public class Sprite : Object
    {
    }

    public class Camera : Component
    {
        public Color backgroundColor;
        // a portrait screen of 1080 x 1920 pixels; the camera at the world's origin, 5 units from middle to top
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - 540) / 192, (position.y - 960) / 192, position.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the scene is built at the end of the frame
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
