// Stand-in for the Unity engine: the objects, components and asset loading that the plugin and the
// stand-in game call, with no scene, frame loop or renderer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a GameObject with copies of its components and children; references among them
        // are pointed at the copies, while references to assets outside it stay shared.
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(copies);
            foreach (Object target in copies.Values)
            {
                for (Type type = target.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(target);
                        if (value is Object && copies.ContainsKey((Object)value))
                        {
                            field.SetValue(target, copies[(Object)value]);
                        }
                        else if (value is Object[] array)
                        {
                            Object[] mapped = (Object[])array.Clone();
                            for (int i = 0; i < mapped.Length; i++)
                            {
                                if (mapped[i] != null && copies.ContainsKey(mapped[i]))
                                {
                                    mapped[i] = copies[mapped[i]];
                                }
                            }
                            field.SetValue(target, mapped);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void DestroyImmediate(Object obj)
        {
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
            }
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal List<GameObject> children = new List<GameObject>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponents<T>().Concat(children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> copies)
        {
            GameObject copy = (GameObject)Copy();
            copies[this] = copy;
            copy.components = components.Select(component => (Component)(copies[component] = component.Copy())).ToList();
            copy.children = children.Select(child => child.CopyTree(copies)).ToList();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;

        public void SetParent(Transform parent)
        {
            parent.gameObject.children.Add(gameObject);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        // The game's assets by path, compared case-insensitively as Unity does.
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset as T;
        }

        public static T[] LoadAll<T>(string folder) where T : Object
        {
            return assets.Where(pair => pair.Key.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase)).Select(pair => pair.Value).OfType<T>().ToArray();
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }
}
