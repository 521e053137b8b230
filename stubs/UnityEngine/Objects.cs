// Stand-in for the Unity engine: objects, components, transforms and coroutines, in Unity's conventions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // Copies the object with its children and components; fields that point into its hierarchy point at the copies.
    public static GameObject Instantiate(GameObject original)
    {
        var copies = new Dictionary<Object, Object>();
        void Copy(GameObject gameObject)
        {
            copies[gameObject] = (Object)gameObject.MemberwiseClone();
            foreach (var component in gameObject.components) copies[component] = (Object)component.MemberwiseClone();
            foreach (var child in gameObject.transform.children) Copy(child.gameObject);
        }
        Copy(original);

        foreach (var copy in copies.Values)
            for (var type = copy.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(Host.members | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(copy);
                    if (value is Object o && copies.TryGetValue(o, out var pointed)) field.SetValue(copy, pointed);
                    else if (value is IList list && !list.IsFixedSize)
                    {
                        var newList = (IList)Activator.CreateInstance(list.GetType());
                        foreach (var item in list) newList.Add(item is Object i && copies.TryGetValue(i, out var p) ? p : item);
                        field.SetValue(copy, newList);
                    }
                }

        var clone = (GameObject)copies[original];
        clone.name += "(Clone)";
        Host.objects.AddRange(copies.Values.OfType<GameObject>());
        // Only Awake runs on the copies; Unity also calls OnEnable.
        foreach (var behaviour in copies.Values.OfType<MonoBehaviour>())
            if (behaviour.gameObject.activeInHierarchy) behaviour.Call("Awake");
        return clone;
    }

    public static void Destroy(Object obj, float t = 0f) => Host.Later(t, null, () => DestroyImmediate(obj));

    /// <summary>
    /// A destroyed object does not compare equal to null here, as it does in Unity.
    /// </summary>
    public static void DestroyImmediate(Object obj)
    {
        if (obj is Component component) component.gameObject.components.Remove(component);
        else if (obj is GameObject gameObject) Host.objects.RemoveAll(o => o.transform.IsChildOf(gameObject.transform));
    }

    // The components of type T on active objects.
    public static T[] FindObjectsOfType<T>() where T : Component => Host.Live<T>().ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public Transform transform { get; private set; }
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : Host.objects.Contains(this));
    /// <summary>
    /// Only sets the flag; OnEnable and OnDisable are not called as they are in Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Call("Awake");
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Runs the routine up to its first yield.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { owner = this, routine = routine };
        Host.coroutines.Add(coroutine);
        coroutine.Step();
        return coroutine;
    }

    public void StopCoroutine(Coroutine routine) => Host.coroutines.Remove(routine);

    public void Invoke(string methodName, float time) => Host.Later(time, gameObject, () => Call(methodName));

    internal void Call(string methodName) =>
        GetType().GetMethod(methodName, Host.members)?.Invoke(this, null);
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float resumeAt;
    internal int frame;

    // On to the next yield: null waits for the next frame, WaitForSeconds for its time.
    internal void Step()
    {
        frame = Host.frame;
        if (!routine.MoveNext()) Host.coroutines.Remove(this);
        else resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
    }
}

public class WaitForSeconds(float seconds)
{
    internal float seconds = seconds;
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;
    private Transform parentTransform;
    internal List<Transform> children = new List<Transform>();

    public Transform parent
    {
        get => parentTransform;
        // Keeps the local position and rotation, whereas setting parent in Unity keeps the world
        // position and changes the local values.
        set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
    }

    public Vector3 position
    {
        // Ignores the parent's scale, which Unity applies: a child at local (0, .6, 0) under a
        // parent scaled (1, 2, 1) sits .6 above it here and 1.2 above it in Unity.
        get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
        set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;

    public bool IsChildOf(Transform parent) => this == parent || (this.parent != null && this.parent.IsChildOf(parent));
    public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
    public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
}

public class SerializeField : Attribute { }

public class HeaderAttribute(string header) : Attribute
{
    public string header = header;
}

public class ContextMenu(string itemName) : Attribute
{
    public string menuItem = itemName;
}
