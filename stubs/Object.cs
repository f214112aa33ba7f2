/*
 * Stand-in for the Unity engine: objects, game objects and their components, with the messages
 * (Awake, OnEnable, OnDisable, Start, Update, OnDestroy) called by reflection as Unity calls them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastInstanceId;
        private readonly int instanceId = ++lastInstanceId;
        internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID()
        {
            return instanceId;
        }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed;
            bool bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object otherObject ? this == otherObject : other is null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        /// <summary>
        /// Clones the original's whole game object subtree under the parent; fields that point into
        /// the subtree point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            bool wasBuilding = EngineHost.Building;
            EngineHost.Building = true;
            GameObject copy = CopyTree(source, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component component && component is not Transform)
                    CopyFields(component, (Component)pair.Value, copies);
            }
            copy.transform.SetParent(parent);
            EngineHost.Building = wasBuilding;
            copy.Refresh();
            return (T)copies[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            Type[] transformType = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            var copy = new GameObject(source.name, transformType);
            copy.activeSelf = source.activeSelf;
            copy.transform.position = source.transform.position;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.Components.Where(c => c is not Transform))
                copies[component] = copy.Attach(component.GetType());
            foreach (Transform child in source.transform.Children)
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: every field of the engine's own types, and the public and
        /// [SerializeField] fields of the scripts.
        /// </summary>
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                if (type == typeof(MonoBehaviour))
                    continue;
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engineType || JsonUtility.IsSerialized(field))
                        field.SetValue(copy, Remap(field.GetValue(source), copies));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object original && copies.TryGetValue(original, out Object copy))
                return copy;
            if (value is IList list && value.GetType().IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    newList.Add(Remap(item, copies));
                return newList;
            }
            return value;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // RunFrame destroys only game objects from this list, so a component passed here stays
            // on its object, unlike Unity, which removes that component at the end of the frame.
            EngineHost.PendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineHost.AllGameObjects()
                .Where(gameObject => gameObject.activeInHierarchy)
                .Select(gameObject => gameObject.GetComponent<T>())
                .FirstOrDefault(component => component is not null);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            EngineHost.Kept.Add(gameObject.transform.root.gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            EngineHost.Roots.Add(this);
            foreach (Type type in components.Where(type => type != typeof(RectTransform)))
                Attach(type);
            Refresh();
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal IEnumerable<Component> Components => components;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach(typeof(T));
            Refresh();
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Brings the messages of this object and its children up to date with their activation.
        /// </summary>
        internal void Refresh()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Refresh();
            foreach (Transform child in transform.Children.ToList())
                child.gameObject.Refresh();
        }

        internal void DestroyNow()
        {
            foreach (Transform child in transform.Children.ToList())
                child.gameObject.DestroyNow();
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                if (behaviour.live)
                {
                    behaviour.live = false;
                    behaviour.Send("OnDisable");
                }
                if (behaviour.awoken)
                    behaviour.Send("OnDestroy");
            }
            foreach (Component component in components)
                component.destroyed = true;
            destroyed = true;
            transform.SetParent(null);
            EngineHost.Roots.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Self first, then the children depth first; only active objects count.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return FindInChildren<T>(transform);
        }

        private static T FindInChildren<T>(Transform transform)
        {
            if (!transform.gameObject.activeInHierarchy)
                return default;
            T found = transform.GetComponent<T>();
            if (found is not null)
                return found;
            return transform.Children.Select(FindInChildren<T>).FirstOrDefault(child => child is not null);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                (this as MonoBehaviour)?.Refresh();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        internal void Refresh()
        {
            if (EngineHost.Building || destroyed)
                return;
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Send("Awake");
            }
            bool shouldLive = awoken && enabled && gameObject.activeInHierarchy && !destroyed;
            if (shouldLive != live)
            {
                live = shouldLive;
                Send(shouldLive ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Calls the most derived declaration of the message, whatever its access level; an
        /// exception is logged and the engine goes on, as Unity does.
        /// </summary>
        internal void Send(string message)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method is null)
                    continue;
                try
                {
                    // A Start or other message declared as an IEnumerator only gets its iterator
                    // created here and none of its body runs, whereas Unity runs such a Start as a
                    // coroutine.
                    method.Invoke(this, null);
                }
                catch (TargetInvocationException exception)
                {
                    // The logged exception is the one the message threw, taken out of the
                    // reflection wrapper.
                    Debug.LogError(exception.InnerException);
                }
                return;
            }
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Transform root => parent is null ? this : parent.root;
        public Vector3 position { get; set; }
        public int childCount => children.Count;
        internal IReadOnlyList<Transform> Children => children;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent is null)
                EngineHost.Roots.Remove(gameObject);
            else
                parent.children.Remove(this);
            parent = newParent;
            if (newParent is null)
            {
                if (!gameObject.destroyed)
                    EngineHost.Roots.Add(gameObject);
            }
            else
                newParent.children.Add(this);
            gameObject.Refresh();
        }
    }

    public class RectTransform : Transform
    {
    }
}
