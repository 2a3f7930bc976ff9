// Stand-in for the Unity engine: objects, components, the hierarchy and the frame loop. Not Unity;
// only what the game calls, doing what Unity does for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.Alive;

        /// <summary>
        /// Unlike Unity's Instantiate, the rotation argument is ignored here, and the clone is
        /// always made active even when the original is inactive, whereas Unity keeps the
        /// original's active state.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.building++;
            GameObject copy = Copy(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        // Every instance field is copied across, private and non-serialized ones
                        // too, with references into the copied hierarchy remapped to the copies;
                        // Unity copies only serialized fields and leaves the others at their
                        // defaults.
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = f.GetValue(from);
                            f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                        }
                    }
                }
            }
            Engine.building--;
            copy.name = source.name + "(Clone)";
            copy.activeSelf = true;
            copy.transform.position = position;
            Engine.Enable(copy, true);
            return map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Transform t = Copy(child.gameObject, map).transform;
                t.parentTransform = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        /// <summary>
        /// Unlike Unity's Destroy, this acts at once rather than after the current frame and takes
        /// only GameObjects, so a component argument fails the cast; it calls OnDisable but never
        /// OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var go = (GameObject)obj;
            Engine.Disable(go);
            if (go.transform.parent)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            foreach (GameObject g in Engine.Tree(go))
            {
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            (obj as GameObject ?? ((Component)obj).gameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this, awake = true };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            if (!value)
            {
                Engine.Disable(this);
            }
            activeSelf = value;
            if (value)
            {
                Engine.Enable(this, false);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (Engine.building == 0 && activeInHierarchy)
            {
                c.awake = true;
                Engine.Call(c, "Awake");
                Engine.Call(c, "OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A method that no component has is skipped silently here, whereas Unity's SendMessage by
        /// default logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToList())
            {
                Engine.Call(c, methodName);
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awake, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Alive => gameObject.Alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>
        /// Runs the whole routine to its end inside this call, stepping into nested routines and
        /// ignoring whatever else is yielded; Unity instead resumes a coroutine once per frame or
        /// after the yielded wait.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator inner)
                {
                    StartCoroutine(inner);
                }
            }
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // World position here is only the sum of local positions up the parent chain; Unity
            // also applies each parent's scale and rotation, so a scaled or rotated parent gives
            // other results there.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        /// <summary>Appends this as the last child and keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    /// <summary>
    /// The engine's loop, driven by the host (example/ and the tests): scene loads and frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static int building;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Destroys every root object not kept with DontDestroyOnLoad, then builds the new scene.</summary>
        public static void LoadScene(Action build)
        {
            foreach (GameObject root in Roots().Where(g => !g.kept).ToList())
            {
                Object.Destroy(root);
            }
            Time.levelLoad = Time.time;
            building++;
            build();
            building--;
            foreach (GameObject root in Roots().ToList())
            {
                Enable(root, true);
            }
        }

        /// <summary>Destroys everything, kept objects too, and forgets pending invokes.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Roots().ToList())
            {
                Object.Destroy(root);
            }
            invokes.Clear();
        }

        public static IEnumerable<GameObject> Roots() => objects.Where(g => g.transform.parent is null);

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (Component c in Active().Where(c => !c.started).ToList())
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (Component c in Active().Where(c => c.started).ToList())
            {
                if (c.Alive && c.gameObject.activeInHierarchy)
                {
                    Call(c, "Update");
                }
            }
            foreach (var invoke in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.target)
                {
                    Call(invoke.target, invoke.method);
                }
            }
        }

        private static IEnumerable<Component> Active() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        internal static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        /// <summary>Awake (once) and OnEnable for each component that has become active; fresh: only those never awake.</summary>
        internal static void Enable(GameObject go, bool fresh)
        {
            foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy).ToList())
            {
                foreach (Component c in g.components.ToList())
                {
                    if (!c.awake)
                    {
                        c.awake = true;
                        Call(c, "Awake");
                    }
                    else if (fresh)
                    {
                        continue;
                    }
                    Call(c, "OnEnable");
                }
            }
        }

        internal static void Disable(GameObject go)
        {
            foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy).ToList())
            {
                foreach (Component c in g.components.Where(c => c.awake).ToList())
                {
                    Call(c, "OnDisable");
                }
            }
        }

        /// <summary>Calls a message method, private too, as Unity does; an exception is printed, as Unity logs it.</summary>
        internal static void Call(Component c, string name)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[(c.GetType(), name)] = m;
            }
            try
            {
                m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("exception in " + c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }
    }

    public static class Time
    {
        internal static float levelLoad;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoad;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
