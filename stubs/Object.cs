// Stand-in for the Unity engine, which cannot be had here: objects, game objects, components, transforms and
// behaviours, with Unity's names and only the members that the game, the example and the tests call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Copy(original, parent, position, rotation);
        }

        /// <summary>
        /// Copies the whole hierarchy; fields of the copy's components that point into the original point into
        /// the copy. The copy wakes once it is placed.
        /// </summary>
        static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (System.Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(component, Remap(field.GetValue(component), map));
                    }
                }
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.activeSelf;
            copy.transform.Attach(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.rotation = source.transform.rotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is System.Array array)
            {
                var clone = (System.Array)array.Clone();
                for (int i = 0; i < clone.Length; i++)
                {
                    clone.SetValue(Remap(clone.GetValue(i), map), i);
                }
                return clone;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var clone = (IList)System.Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    clone.Add(Remap(item, map));
                }
                return clone;
            }
            if (value is IDictionary dictionary)
            {
                return System.Activator.CreateInstance(value.GetType(), dictionary);
            }
            return value;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? (target as Component).gameObject;
            gameObject.transform.root.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Calls the method on every behaviour of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        /// <summary>
        /// Depth first, on active objects only.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = gameObject.activeInHierarchy ? GetComponent<T>() : default;
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }

        internal virtual Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            clone.awoken = false;
            return clone;
        }
    }

    /// <summary>
    /// position is the parent's position plus localPosition; parents' rotation and scale are not applied.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        internal Transform()
        {
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        internal Transform root => parent == null ? this : parent.root;

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        /// <summary>
        /// Runs to the first yield at once; the rest is resumed after Update. It ends with its object.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Routine { steps = routine };
            routines.Add(running);
            Engine.Resume(this, running);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Send(this, methodName, null));
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Delayed(methodName, time));
        }

        IEnumerator Delayed(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Send(this, methodName, null);
        }

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.started = false;
            clone.routines = new List<Routine>();
            return clone;
        }
    }

    internal class Routine
    {
        internal IEnumerator steps;
        internal int frame;
        internal double wakeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
