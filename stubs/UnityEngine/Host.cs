// Stand-in for the Unity player loop (UnityEngine). Unity cannot run here: Host keeps the scene's
// GameObjects, sends the messages Unity sends by name, and runs fixed 1/60 s frames. RunFrame and
// Reset are the stand-in's own calls, made by the example and the tests in Unity's place.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>Runs frames: Start once before a component's first Update, then Update of every
        /// active, enabled component; objects destroyed during the frame go at its end.</summary>
        public static void RunFrame(int count = 1)
        {
            // Only Start and Update are sent here; FixedUpdate, LateUpdate and coroutines, which
            // Unity's loop also runs, never run.
            for (int i = 0; i < count; i++)
            {
                Time.Advance();
                List<Behaviour> live = new List<Behaviour>();
                foreach (GameObject go in scene.ToArray())
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is MonoBehaviour b) live.Add(b);
                    }
                }
                foreach (Behaviour b in live)
                {
                    if (!b.started && IsLive(b))
                    {
                        b.started = true;
                        Run(b, "Start");
                    }
                }
                foreach (Behaviour b in live)
                {
                    if (b.started && IsLive(b)) Run(b, "Update");
                }
                foreach (GameObject go in pendingDestroy.ToArray()) DestroyNow(go);
                pendingDestroy.Clear();
                Input.EndFrame();
            }
        }

        /// <summary>Destroys every scene object at once and puts Screen and Input back.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (go.transform.parent == null) DestroyNow(go);
            }
            pendingDestroy.Clear();
            Input.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
        }

        static bool IsLive(Behaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Register(GameObject go) { scene.Add(go); }

        /// <summary>
        /// Only components are searched, so FindObjectsOfType&lt;GameObject&gt; gives an empty
        /// array here, unlike Unity, which returns the active GameObjects.
        /// </summary>
        internal static T[] FindAll<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in scene)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        /// <summary>As in Unity, an exception in a script's Start or Update is logged and the frame
        /// goes on.</summary>
        static void Run(Behaviour b, string message)
        {
            try
            {
                Send(b, message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in " + b.GetType().Name + "." + message + ": " + e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void Send(Component target, string message)
        {
            string key = target.GetType().FullName + "." + message;
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the script's own exception means a throw in Awake or OnEnable reaches
                // whoever called AddComponent, Instantiate or SetActive, whereas Unity logs it and
                // the call returns.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Awaken(Component c)
        {
            c.awoken = true;
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed) Send(c, "OnEnable");
        }

        /// <summary>A GameObject that became active in the hierarchy: Awake for what never woke,
        /// OnEnable for what is enabled.</summary>
        internal static void Activate(GameObject go)
        {
            if (go.asset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken) Awaken(c);
                else if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Destroy(Object obj, bool now)
        {
            GameObject go = obj as GameObject;
            if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here; Unity refuses with an error
                // message.
                if (c is Transform) return;
                // A component goes at once, OnDestroy included, even through Destroy, while Unity
                // waits until the frame's updates are done.
                c.owner.components.Remove(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                return;
            }
            if (go == null || go.destroyed) return;
            if (now) DestroyNow(go);
            else if (!pendingDestroy.Contains(go)) pendingDestroy.Add(go);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components)
            {
                // No OnDisable is sent before OnDestroy here, where Unity sends it to enabled
                // scripts on active objects.
                if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        /// <summary>Copies a GameObject with its children and components; references that point into
        /// the original's tree point into the copy's.</summary>
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.position = source.transform.position;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform) copy.AddComponent<RectTransform>();
                    map[c] = copy.transform;
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            // Other reference values, such as a List or a plain class instance, are shared between
            // original and copy, while Unity's serializer gives the copy its own.
            return value;
        }
    }
}
