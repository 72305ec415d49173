//Stand-in for Unity's objects (the engine): GameObject, Component, Transform, MonoBehaviour and the scene
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    private bool myDestroyed;

    /// <summary>
    /// Only this bool conversion notices destruction; with no == overload, a destroyed object still
    /// compares unequal to null, unlike Unity.
    /// </summary>
    public static implicit operator bool(Object obj) => obj != null && !obj.myDestroyed;

    public static void DestroyImmediate(Object obj)
    {
        obj.myDestroyed = true;
        if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
            return;
        }
        ((GameObject)obj).transform.parent = null;
        foreach (Transform part in ((GameObject)obj).GetComponentsInChildren<Transform>())
        {
            part.gameObject.myDestroyed = true;
            GameObject.scene.Remove(part.gameObject);
        }
    }

    /// <summary>
    /// The copy is always active, even when the original is inactive, unlike Unity, which keeps the
    /// original's active state.
    /// </summary>
    public static GameObject Instantiate(GameObject original) => Copy(original, true);

    //Copies the hierarchy and points the copy's inner references at the copy; an active copy wakes
    internal static GameObject Copy(GameObject original, bool active)
    {
        Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
        foreach (Transform part in original.GetComponentsInChildren<Transform>())
        {
            foreach (Object obj in part.gameObject.components.Prepend<Object>(part.gameObject))
                copies[obj] = (Object)obj.MemberwiseClone();
        }
        foreach (Object copy in copies.Values)
        {
            for (Type type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(copy, Remap(field.GetValue(copy), copies));
            }
        }
        foreach (GameObject copy in copies.Values.OfType<GameObject>())
        {
            copy.activeSelf = active;
            GameObject.scene.Add(copy);
        }
        if (active)
        {
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
                behaviour.Wake();
        }
        return (GameObject)copies[original];
    }

    private static object Remap(object value, Dictionary<Object, Object> copies)
    {
        if (value is Object obj && copies.TryGetValue(obj, out Object copy))
            return copy;
        if (!(value is IList list))
            return value;
        IList result = (IList)(list is Array array ? array.Clone() : Activator.CreateInstance(list.GetType(), list));
        for (int i = 0; i < list.Count; i++)
            result[i] = Remap(list[i], copies);
        return result;
    }

    /// <summary>
    /// Only each object's own activeSelf is checked, so a child of an inactive parent is still
    /// found, whereas Unity checks activeInHierarchy.
    /// </summary>
    public static T[] FindObjectsOfType<T>() where T : Object =>
        GameObject.scene.Where(obj => obj.activeSelf).SelectMany(obj => obj.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        activeSelf = true;
        scene.Add(this);
        transform = AddComponent<Transform>();
    }

    public Transform transform { get; private set; }
    public bool activeSelf { get; internal set; }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        if (activeSelf)
            (component as MonoBehaviour)?.Wake();
        return component;
    }

    public T GetComponent<T>()
    {
        if (!typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsInterface)
            throw new ArgumentException("GetComponent requires that the requested component '" + typeof(T).Name + "' derives from MonoBehaviour or Component or is an interface.");
        return components.OfType<T>().FirstOrDefault();
    }

    public T[] GetComponentsInChildren<T>() =>
        components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

    public static GameObject CreatePrimitive(PrimitiveType type)
    {
        GameObject primitive = new GameObject(type.ToString());
        primitive.AddComponent<Renderer>();
        return primitive;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public static void print(object message) => Console.WriteLine(message);

    internal void Wake() => GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Transform : Component
{
    internal readonly List<Transform> children = new List<Transform>();
    private Transform myParent;
    public Vector3 localPosition, localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get => myParent;
        set
        {
            myParent?.children.Remove(this);
            myParent = value;
            value?.children.Add(this);
        }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public Vector3 position
    {
        // Only parent offsets are added; parent rotation and scale are ignored here, unlike
        // Unity's world position.
        get => (myParent ? myParent.position : Vector3.zero) + localPosition;
        set => localPosition = value - (myParent ? myParent.position : Vector3.zero);
    }
}

public class Renderer : Component
{
    public Material material = new Material();
}

public class Material : Object
{
    public Color color;
    public void SetColor(string name, Color value) => color = value;
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}
