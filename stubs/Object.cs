// Stand-in for the Unity engine: the base object with Unity's null semantics, Instantiate and
// Destroy, GameObject and Component. No rendering, physics or sound output.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// A destroyed object is false and equals null, as in Unity.
        /// </summary>
        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = a, bAlive = b;
            return (!aAlive && !bAlive) || ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // The copy keeps the original's name, without the "(Clone)" suffix Unity appends.
            return Copy(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // The copy is parented and woken inside Copy before position and rotation are set, so
            // its Awake sees the copied placement, unlike Unity.
            T copy = Copy(original, null);
            Transform transform = copy is GameObject gameObject ? gameObject.transform : ((Component)(Object)copy).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Copies the whole hierarchy with its components; fields of the copies that point inside
        /// the copied hierarchy are pointed at the copies. Awake runs when the copy is active.
        /// </summary>
        static T Copy<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);

            foreach (Object item in map.Values)
            {
                if (item is Component component)
                {
                    Remap(component, map);
                }
            }

            copy.transform.SetParent(parent, false);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)source.MemberwiseClone();
            map[source] = copy;
            copy.components = new List<Component>();

            foreach (Component component in source.components)
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // shares lists and other references with the original; Unity copies only
                // serialized fields and gives the copy its own lists.
                var componentCopy = (Component)component.MemberwiseClone();
                componentCopy.gameObject = copy;
                componentCopy.OnCopied();
                map[component] = componentCopy;
                copy.components.Add(componentCopy);
            }

            copy.transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }

            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }

            return copy;
        }

        /// <summary>
        /// Only fields holding an Object or an Object array are remapped; lists and nested objects
        /// keep pointing into the original hierarchy, unlike Unity.
        /// </summary>
        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(component.GetType()))
            {
                object value = field.GetValue(component);

                if (value is Object obj && map.TryGetValue(obj, out Object copy))
                {
                    field.SetValue(component, copy);
                }
                else if (value is Object[] array)
                {
                    var arrayCopy = (Object[])array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array[i] is Object element && map.TryGetValue(element, out Object elementCopy))
                        {
                            arrayCopy[i] = elementCopy;
                        }
                    }
                    field.SetValue(component, arrayCopy);
                }
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fieldCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                EngineLoop.toDestroy.Add(obj);
            }
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
        {
            return Array.ConvertAll(FindObjectsOfType(typeof(T), includeInactive), item => (T)item);
        }

        /// <summary>
        /// Components of the type in scene order, depth first.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
        {
            var found = new List<Object>();
            foreach (GameObject root in EngineLoop.roots.ToArray())
            {
                root.Collect(type, includeInactive, found);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public int layer;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Add(rect ? new RectTransform() : new Transform());
            EngineLoop.roots.Add(this);

            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activation wakes the components that never woke; deactivation stops the coroutines
        /// below, as in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                EngineLoop.Awaken(this);
            }
            else
            {
                EngineLoop.StopCoroutines(this);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = Add((Component)Activator.CreateInstance(type));
            EngineLoop.Awaken(this);
            return component;
        }

        Component Add(Component component)
        {
            component.gameObject = this;
            // The name is copied once, so renaming the GameObject later leaves the component's
            // name behind, unlike Unity, where a component's name is its GameObject's.
            component.name = name;
            components.Add(component);
            return component;
        }

        internal void Collect(Type type, bool includeInactive, List<Object> found)
        {
            if (!active && !includeInactive)
            {
                return;
            }

            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component))
                {
                    found.Add(component);
                }
            }

            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Collect(type, includeInactive, found);
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component component in components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.coroutines.Clear();
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void OnCopied()
        {
        }
    }
}
