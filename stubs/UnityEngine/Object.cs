// Plain stand-in for the Unity engine's Object, ScriptableObject and assets: no engine is here, so
// objects live in the one scene that Engine plays, and Instantiate copies as Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o == null);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object
        {
            // Only this GameObject and its components are cloned; GameObjects parented under it
            // are not copied, unlike Unity, where Instantiate copies the whole hierarchy.
            if (original is GameObject gameObject)
                return (T)(Object)gameObject.Clone();

            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>());
            Engine.Send(copy, "OnEnable");
            return (T)copy;
        }

        /// <summary>
        /// Destroys at once; a GameObject takes its components and the GameObjects parented under it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Destruction and removal from Engine's lists happen within this call, unlike Unity,
            // which finishes destroying an object after the current frame's Update loop.
            if (!obj)
                return;

            if (obj is GameObject gameObject)
            {
                foreach (var child in Engine.objects.Where(x => x.transform.parent == gameObject.transform).ToList())
                    Destroy(child);
                foreach (var component in gameObject.components.ToList())
                    Destroy(component);
                Engine.objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                if (component.awoken)
                    Engine.Send(component, "OnDestroy");
                component.gameObject.components.Remove(component);
                Engine.components.Remove(component);
            }

            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target is Component component ? component.gameObject : target as GameObject;
            if (gameObject)
                gameObject.kept = true;
        }

        public static Object FindObjectOfType(Type type)
            => Engine.components.FirstOrDefault(x => type.IsInstanceOfType(x) && x.gameObject.activeSelf);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.components.Where(x => x.gameObject.activeSelf).OfType<T>().ToArray();

        /// <summary>
        /// Copies each serialized field: engine objects by reference (or to their clone in map),
        /// lists, arrays and [Serializable] classes deeply; reflection objects and delegates are left out.
        /// </summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    // Private fields are copied even without [SerializeField], unlike Unity's
                    // serializer, which copies only public fields and those marked
                    // [SerializeField].
                    if (!field.IsNotSerialized && !(value is Delegate) && !(value is MemberInfo))
                        field.SetValue(to, CopyValue(value, map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is Object)
                return value != null && map.TryGetValue(value, out var mapped) ? mapped : value;

            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsClass && !(value is string) && (type.Attributes & TypeAttributes.Serializable) != 0)
            {
                var copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T), true);
            // Only OnEnable is sent here; Unity calls Awake on a new ScriptableObject before
            // OnEnable.
            Engine.Send(instance, "OnEnable");
            return instance;
        }
    }

    /// <summary>
    /// A script asset, known by its name.
    /// </summary>
    public class TextAsset : Object
    {
    }

    /// <summary>
    /// A blank placeholder clip: a name and no sound.
    /// </summary>
    public class AudioClip : Object
    {
    }
}
