// A stand-in for the Unity engine: objects, components, the transform hierarchy and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    internal virtual bool dead => destroyed;

    // As in Unity, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.dead) && (b is null || b.dead);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj, float t = 0)
    {
        if (t > 0)
        {
            Engine.Schedule(obj, t, () => { Destroy(obj); return null; });
        }
        else if (obj is GameObject gameObject)
        {
            // Destruction takes effect at once, during the call, while Unity delays Destroy until
            // after the current Update loop.
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (GameObject each in gameObject.Tree().ToList())
            {
                each.destroyed = true;
                GameObject.live.Remove(each);
            }
        }
        else if (obj is Component component)
        {
            component.destroyed = true;
            component.gameObject.components.Remove(component);
        }
    }

    public static void DontDestroyOnLoad(Object target) => Owner(target).kept = true;

    // Clones the object of a prefab or of a live object with its children and components, and
    // runs Awake on the clones.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = Owner(original);
        int before = GameObject.live.Count;
        GameObject clone = Clone(source, null);
        clone.name = source.name + "(Clone)";
        clone.transform.position = position;
        Engine.Awake(before);
        return original is GameObject ? clone as T : clone.components[source.components.IndexOf(original as Component)] as T;
    }

    public static T[] FindObjectsOfType<T>() where T : Object => GameObject.live.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();

    static GameObject Owner(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

    static GameObject Clone(GameObject source, Transform parent)
    {
        GameObject clone = new GameObject(source.name) { tag = source.tag, layer = source.layer };
        clone.SetActive(source.activeSelf);
        clone.transform.parent = parent;
        clone.transform.localPosition = source.transform.localPosition;
        clone.transform.localScale = source.transform.localScale;
        foreach (Component component in source.components.Skip(1))
        {
            clone.components.Add(component.Copy(clone));
        }
        foreach (Transform child in source.transform.children)
        {
            Clone(child.gameObject, clone.transform);
        }
        return clone;
    }
}

public class GameObject : Object {
    // Every object of the running game; prefabs are taken out when they are registered.
    internal static readonly List<GameObject> live = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    internal bool kept;

    public string tag = "Untagged";
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        live.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    /// <summary>
    /// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    // Awake runs when the scene that holds the object has loaded, or in Instantiate.
    public T AddComponent<T>() where T : Component, new()
    {
        // Unlike Unity, which calls Awake inside AddComponent on an active object, nothing runs
        // here.
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Only the object's own flag is checked, so a child of an inactive parent is still found,
    /// whereas Unity skips objects that are inactive in the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => live.Find(g => g.activeSelf && g.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => live.Where(g => g.activeSelf && g.tag == tag).ToArray();

    internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public string tag => gameObject.tag;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    internal override bool dead => destroyed || gameObject.destroyed;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

// Position and scale without rotation: the world position follows the parent's position and
// scale, so a negative x scale mirrors the children.
public class Transform : Component {
    internal readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Quaternion rotation => Quaternion.identity;

    public Vector3 lossyScale => parentTransform == null ? localScale : Scaled(localScale, parentTransform.lossyScale);

    public Vector3 position
    {
        get => parentTransform == null ? localPosition : parentTransform.position + Scaled(localPosition, parentTransform.lossyScale);
        set
        {
            if (parentTransform == null)
            {
                localPosition = value;
                return;
            }
            Vector3 offset = value - parentTransform.position;
            Vector3 scale = parentTransform.lossyScale;
            localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z);
        }
    }

    // Setting the parent keeps the world position.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = world;
        }
    }

    public Transform Find(string name) => children.Find(c => c.name == name);

    public void Translate(Vector3 translation) => position += translation;

    public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

    // The z scale is left out: Flip sets it to 0 through a Vector2.
    static Vector3 Scaled(Vector3 v, Vector3 scale) => new Vector3(v.x * scale.x, v.y * scale.y, v.z);
}

public class MonoBehaviour : Component {
    internal bool started;

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

    // Runs on a later frame, never inside this call, and stops with the component.
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        Engine.Schedule(this, time, () => { Engine.Call(this, methodName); return repeatRate > 0 ? repeatRate : (float?)null; });
    }

    // Runs to the first yield at once; a WaitForSeconds resumes it after that time.
    public void StartCoroutine(IEnumerator routine)
    {
        Func<float?> step = () => routine.MoveNext() ? (routine.Current as WaitForSeconds)?.seconds ?? 0 : (float?)null;
        float? wait = step();
        if (wait != null)
        {
            Engine.Schedule(this, wait.Value, step);
        }
    }

    public static void print(object message) => Debug.Log(message);
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute {
}
