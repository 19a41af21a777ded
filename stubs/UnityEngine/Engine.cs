// Plain stand-in for the Unity engine's player loop and its static services (Time, Input, Random,
// Debug, Application). Engine is the engine's part: the example and the tests play frames through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// Plays one frame: Start for new behaviours, Update, then the coroutines started before this frame;
        /// then the pressed keys are released.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var resumed = coroutines.ToList();
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(x => !x.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour && behaviour.gameObject.activeSelf)
                    Send(behaviour, "Update");
            }
            foreach (var coroutine in resumed)
                coroutine.Step();
            pressed.Clear();
        }

        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>
        /// Destroys every object but those kept by DontDestroyOnLoad and the GameObjects under them.
        /// </summary>
        public static void LoadScene()
        {
            foreach (var gameObject in objects.ToList())
            {
                if (!Kept(gameObject.transform))
                    Object.Destroy(gameObject);
            }
        }

        /// <summary>
        /// Destroys everything, so that the next play starts from an empty scene.
        /// </summary>
        public static void EndPlay()
        {
            while (objects.Count > 0)
                Object.Destroy(objects[0]);
            coroutines.Clear();
            pressed.Clear();
            Application.isPlaying = true;
        }

        static bool Kept(Transform transform) => transform && (transform.gameObject.kept || Kept(transform.parent));

        internal static void Awake(Component component)
        {
            if (component.awoken)
                return;
            component.awoken = true;
            Send(component, "Awake");
        }

        /// <summary>
        /// Calls the message whatever its access; an exception it throws is logged and play goes on.
        /// </summary>
        internal static void Send(object target, string message)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null)
                    continue;
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.Log(e.InnerException);
                }
                return;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        N
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Both ends included.
        /// </summary>
        public static float Range(float min, float max) => min + (float)(random.Next() / (double)(int.MaxValue - 1)) * (max - min);

        /// <summary>
        /// Upper end excluded.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);

        public static float value => Range(0f, 1f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// True while playing; a test may clear it to stand for the editor.
        /// </summary>
        public static bool isPlaying = true;
    }

    [Serializable]
    public struct Vector2
    {
        public float x;
        public float y;
    }
}
