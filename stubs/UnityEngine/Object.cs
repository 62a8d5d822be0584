// Stand-in for Unity's Object, Component, Behaviour, MonoBehaviour and GameObject (UnityEngine).
// Unity cannot run here; Host drives Awake, OnEnable, Start, Update and OnDestroy by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original); }

        /// <summary>The active components of that type in the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object { return Host.FindAll<T>(); }

        /// <summary>Runs OnDestroy and removes the object once the current frame ends.</summary>
        public static void Destroy(Object obj) { Host.Destroy(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored, so a prefab loaded from Resources is destroyed here,
        /// where Unity refuses without that flag.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Host.Destroy(obj, true); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                bool was = _enabled;
                _enabled = value;
                // Setting false sends no OnDisable, where Unity sends it to an active, awoken
                // script.
                if (value && !was && awoken && owner.activeInHierarchy) Host.Send(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool asset;
        internal bool active = true;

        public Transform transform { get; internal set; }

        public GameObject(string name) : this(name, false) { }

        /// <summary>Assets (prefabs from Resources) stay out of the scene until instantiated.</summary>
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform();
            Attach(transform);
            if (!asset) Host.Register(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Deactivating sends no OnDisable to the components, where Unity sends it to the
            // enabled ones.
            if (!was && activeInHierarchy) Host.Activate(this);
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the components named by [RequireComponent] first, then runs Awake and OnEnable
        /// at once when the object is active in the scene.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.type) == null) AddComponent(required.type);
            }
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
                return transform;
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (!asset && activeInHierarchy) Host.Awaken(component);
            return component;
        }

        Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        /// <summary>This object first, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            Collect(this, result, true);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> result, bool self)
        {
            if (!self && !go.active) return;
            foreach (Component c in go.components) if (c is T t) result.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, result, false);
        }
    }
}
