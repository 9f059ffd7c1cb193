// Stand-in for the Unity engine's objects and components; not Unity, only what the game and host call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Copies the original's GameObject with its children and components; references to parts of
        // the original point at the copy's parts.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            // Only a Component original works here: the cast gives null for a GameObject, and the
            // call then throws, whereas Unity also clones GameObjects.
            CopyTree((original as Component).gameObject, parent, copies);

            foreach (KeyValuePair<Object, Object> pair in copies) {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    // Only public instance fields are carried over; Unity also copies private
                    // fields marked SerializeField.
                    if (field.IsDefined(typeof(NonSerializedAttribute))) continue;

                    object value = field.GetValue(pair.Key);
                    if (value is Object part && copies.ContainsKey(part)) {
                        value = copies[part];
                    }
                    field.SetValue(pair.Value, value);
                }
                if (pair.Key is Behaviour behaviour) {
                    ((Behaviour)pair.Value).isEnabled = behaviour.isEnabled;
                }
            }

            return (T)copies[original];
        }

        static void CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the plain name, where Unity appends (Clone).
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.Attach(parent);

            foreach (Component component in original.components) {
                copies[component] = component is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform.children) {
                CopyTree(child.gameObject, copy.transform, copies);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            transform = Add(new Transform());
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
            // behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return Add(new T());
        }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components) {
                if (component is T found) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform node = transform; node != null; node = node.parent) {
                T found = node.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform node, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !node.gameObject.activeSelf) return;

            foreach (Component component in node.gameObject.components) {
                if (component is T item) found.Add(item);
            }
            foreach (Transform child in node.children) {
                Collect(child, includeInactive, found);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;

        internal readonly List<Transform> children = new List<Transform>();

        Transform parentTransform;

        // Setting the parent keeps the world position, as Unity does.
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 world = position;
                Attach(value);
                position = world;
            }
        }

        public Vector3 position {
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        internal void Attach(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform node = this; node != null; node = node.parent) {
                if (node == other) return true;
            }
            return false;
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awake;

        // Turning an awake behaviour on calls its OnEnable, as Unity does.
        public bool enabled {
            get => isEnabled;
            // Turning a behaviour off sends nothing here, where Unity calls OnDisable.
            set {
                bool turnedOn = value && !isEnabled;
                isEnabled = value;
                if (turnedOn && awake && gameObject.activeInHierarchy) {
                    PlayerLoop.Send(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class GUI
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
        public string fileName;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
