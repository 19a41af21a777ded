// Plain stand-in for the Unity engine's GameObject, Component, Transform and MonoBehaviour: components
// get their messages from Engine, and coroutines step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool kept;
        [NonSerialized] bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { owner = this };
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        /// <summary>
        /// Components that have not had Awake yet get it when their GameObject is first set active.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                foreach (var component in components.ToList())
                    Engine.Awake(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), true);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component AddComponent(Type type, bool awake)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            Engine.components.Add(component);
            if (awake && active)
                Engine.Awake(component);
            return component;
        }

        /// <summary>
        /// References to this object or its own components are pointed at the clone's.
        /// </summary>
        internal GameObject Clone()
        {
            var clone = new GameObject(name + "(Clone)") { active = false };
            var map = new Dictionary<object, object> { [this] = clone, [transform] = clone.transform };
            foreach (var component in components)
                map[component] = clone.AddComponent(component.GetType(), false);
            foreach (var component in components)
                CopyFields(component, map[component], map);
            clone.SetActive(active);
            return clone;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parent;

        public void SetParent(Transform parent) => this.parent = parent;
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
        }

        /// <summary>
        /// Ends this behaviour's routines; a routine that calls it is not resumed after its current step.
        /// </summary>
        public void StopAllCoroutines()
        {
            foreach (var coroutine in Engine.coroutines.Where(x => x.owner == this))
                coroutine.done = true;
        }
    }

    /// <summary>
    /// A running routine: yielding an IEnumerator runs that one to its end first, any other value
    /// waits for the next frame.
    /// </summary>
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;

        internal void Step()
        {
            while (!done && owner && owner.gameObject.activeSelf)
            {
                var top = stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        done = stack.Count == 0;
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    break;
                }

                if (top.Current is IEnumerator inner)
                    stack.Push(inner);
                else if (!done)
                    return;
            }

            done = true;
            Engine.coroutines.Remove(this);
        }
    }
}
