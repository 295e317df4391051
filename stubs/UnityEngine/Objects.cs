// Plain stand-in for the Unity engine, written for this game: objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies game objects with their components and child transforms, then repoints each copied
    /// reference through a map from original to copy; the rest gives objects, components and
    /// transforms their lookups, activity and parenting.
    /// </summary>
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) => Instantiate(original, null);

        /// <summary>
        /// Copies the whole hierarchy; references inside it point at the copies, and lists,
        /// arrays and dictionaries are copied, as Unity's serializer would.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<object, object>();
            GameObject copy = Copy(original, parent, copies);
            foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(component, Remap(field.GetValue(component), copies));
            Engine.Awake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            // The copy keeps the original's name, unlike Unity, which adds "(Clone)" to it.
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            if (parent != null)
                copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                    behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is Object && copies.TryGetValue(value, out object copy))
                return copy;
            if (value is Array array)
            {
                var items = (Array)array.Clone();
                for (int i = 0; i < items.Length; i++)
                    items.SetValue(Remap(items.GetValue(i), copies), i);
                return items;
            }
            if (value is IList || value is IDictionary)
            {
                object collection = Activator.CreateInstance(value.GetType(), value);
                if (collection is IList list)
                    for (int i = 0; i < list.Count; i++)
                        list[i] = Remap(list[i], copies);
                return collection;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, unlike Unity, which also runs OnEnable or OnDisable on the object's
        /// scripts when their state in the hierarchy changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Public List fields start empty, as the serializer leaves them.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>) && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.Objects().Find(o => o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects().FindAll(o => o.tag == tag).ToArray();

        public void SendMessage(string methodName)
        {
            if (components.OfType<MonoBehaviour>().ToList().Count(b => Engine.Call(b, methodName)) == 0)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }

        /// <summary>
        /// Also searches inactive objects, unlike Unity, whose default search only finds components
        /// on active objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.GetComponentInChildren<T>();
            return found;
        }

        internal Component Clone() => (Component)MemberwiseClone();

        /// <summary>What the component shows in the text view of the scene.</summary>
        internal virtual string Describe() => "";
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    /// <summary>
    /// Position is the parent's position plus localPosition; the parent's rotation and scale are
    /// not applied.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 right
        {
            set => rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI));
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        public void SetParent(Transform parent)
        {
            Vector3 world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform parent)
        {
            if (this.parent != null)
                this.parent.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            this.parent = parent;
            parent.children.Add(this);
        }
    }
}
