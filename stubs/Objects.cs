/*
 * Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Transform, the
 * built-in components that src/ uses, Input and the inspector attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }

    internal Object Clone() => (Object)MemberwiseClone();

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Copy(original, null, position, rotation);

    public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Copy(original, parent, default, default);

    // Takes effect at the end of the frame.
    public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);

    public static T FindObjectOfType<T>() where T : class => Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    internal List<Component> components = new();
    internal bool localPlayer;
    public string tag = "Untagged";

    // A new object stands at the scene's root; Engine.Prefab takes it out of the scene.
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        components.Add(transform);
        Engine.roots.Add(transform);
    }

    public Transform transform { get; internal set; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    internal bool inScene => transform.parent == null ? Engine.roots.Contains(transform) : transform.parent.gameObject.inScene;
    internal bool live => inScene && activeInHierarchy;

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();

    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        if (live)
        {
            Engine.Wake(component);
        }
        return component;
    }

    public void SetActive(bool value)
    {
        bool wasActive = activeInHierarchy;
        activeSelf = value;
        if (inScene && wasActive != activeInHierarchy)
        {
            Engine.Activate(this, value);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    // Counted in frames of Time.deltaTime.
    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        Engine.timers.Add((this, methodName, Engine.frame + (int)MathF.Round(time / Time.deltaTime), (int)MathF.Round(repeatRate / Time.deltaTime)));
    }
}

// Keeps local values; position and rotation read and write world space through the parents.
public class Transform : Component, IEnumerable
{
    internal List<Transform> children = new();
    Transform parentTransform;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    // The list that holds this transform: its parent's children, or the scene's roots.
    internal List<Transform> siblings => parentTransform == null ? Engine.roots : parentTransform.children;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            siblings.Remove(this);
            parentTransform = value;
            siblings.Add(this);
        }
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.localScale, localPosition);
        set => localPosition = parent == null ? value : Vector3.Scale(parent.rotation.inverse * (value - parent.position), new Vector3(1 / parent.localScale.x, 1 / parent.localScale.y, 1 / parent.localScale.z));
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : parent.rotation.inverse * value;
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 up => rotation * new Vector3(0, 1, 0);

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
}

// Only the size that src/ reads; it sits beside the object's Transform.
public class RectTransform : Component
{
    public Vector2 sizeDelta;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float angularVelocity;
}

// A circle: the only shape the scene uses.
public class Collider2D : Component
{
    public bool isTrigger;
    public float radius = 0.5f;
}

public class SpriteRenderer : Component
{
    public Color color = new Color(1, 1, 1);
}

// Orthographic, size 5 on an 800 x 600 screen: 60 pixels a unit.
public class Camera : Component
{
    public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 400) / 60, (p.y - 300) / 60, p.z);
}

public enum KeyCode
{
    Tab = 9,
    Mouse0 = 323
}

public static class Input
{
    internal static readonly HashSet<KeyCode> held = new(), down = new(), up = new();

    public static Vector3 mousePosition { get; set; }

    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);

    public static bool GetKeyUp(KeyCode key) => up.Contains(key);

    // Stand-in only: the host presses or releases a key before the next frame.
    public static void SetKey(KeyCode key, bool pressed)
    {
        if (pressed ? held.Add(key) : held.Remove(key))
        {
            (pressed ? down : up).Add(key);
        }
    }
}

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}
