/*
 * Stand-in for the Unity engine's player loop, which host/ drives (not Unity's own API): the scene's
 * roots, prefabs, Instantiate's copy, and each frame's messages in shared/engine.md's order, with
 * movement by velocity, trigger contacts, timers, SyncVar hooks and deferred Destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine;

public static class Engine
{
    internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<Transform> roots = new();
    internal static readonly List<GameObject> destroyed = new();
    internal static readonly List<(MonoBehaviour, string, int first, int every)> timers = new();
    static readonly HashSet<Component> awake = new(), started = new();
    static HashSet<(Collider2D, Collider2D)> contacts = new();
    public static int frame;

    // The active objects in the scene, parents before their children.
    public static IEnumerable<GameObject> Objects => roots.Where(t => t.gameObject.activeSelf).SelectMany(t => Tree(t.gameObject));

    static IEnumerable<GameObject> Tree(GameObject root) => root.transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => Tree(t.gameObject)).Prepend(root);

    static List<Component> Components() => Objects.SelectMany(o => o.components).ToList();

    // An empty scene, as before the game starts.
    public static void Reset()
    {
        roots.Clear();
        timers.Clear();
        Input.held.Clear();
        frame = 0;
        NetworkServer.active = false;
    }

    // An object outside the scene, to be copied by Instantiate.
    public static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        roots.Remove(prefab.transform);
        return prefab;
    }

    internal static void Send(Component component, string message, params object[] args)
    {
        component.GetType().GetMethod(message, Members)?.Invoke(component, args);
    }

    internal static void Wake(Component component)
    {
        awake.Add(component);
        (component as NetworkBehaviour)?.SyncHooks(false);
        Send(component, "Awake");
        Send(component, "OnEnable");
    }

    // Awake once, then OnEnable, or else OnDisable, on an object and its active children.
    internal static void Activate(GameObject target, bool active)
    {
        foreach (Component component in Tree(target).SelectMany(o => o.components).ToList())
        {
            if (!active)
            {
                Send(component, "OnDisable");
            }
            else if (awake.Contains(component))
            {
                Send(component, "OnEnable");
            }
            else
            {
                Wake(component);
            }
        }
    }

    // Copies the hierarchy, pointing references to objects inside it at their copies, and
    // wakes the copy once it stands in the scene.
    internal static GameObject Copy(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject copy = Clone(original, copies);
        copy.name = original.name + "(Clone)";
        foreach (Component component in copies.Values.OfType<Component>())
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(component) is object value && copies.TryGetValue(value, out object target))
                    {
                        field.SetValue(component, target);
                    }
                }
            }
        }
        copy.transform.parent = parent;
        if (parent == null)
        {
            copy.transform.position = position;
            copy.transform.rotation = rotation;
        }
        if (copy.live)
        {
            Activate(copy, true);
        }
        return copy;
    }

    static GameObject Clone(GameObject original, Dictionary<object, object> copies)
    {
        var copy = (GameObject)original.Clone();
        copies[original] = copy;
        copy.components = original.components.Select(c => (Component)(copies[c] = c.Clone())).ToList();
        copy.transform = (Transform)copies[original.transform];
        copy.transform.children = original.transform.children.Select(t => Clone(t.gameObject, copies).transform).ToList();
        return copy;
    }

    // Start runs before a component's first message of a frame.
    static void Each(string message)
    {
        foreach (Component component in Components())
        {
            if (component.gameObject.activeInHierarchy)
            {
                if (started.Add(component))
                {
                    Send(component, "Start");
                }
                Send(component, message);
            }
        }
    }

    public static void Frame()
    {
        frame++;
        Each("FixedUpdate");
        foreach (Rigidbody2D body in Components().OfType<Rigidbody2D>())
        {
            body.transform.position = body.transform.position + (Vector3)body.velocity * Time.deltaTime;
        }
        Touch();
        Each("Update");
        foreach (var (behaviour, method, first, every) in timers.ToList())
        {
            if (frame >= first && (frame - first) % every == 0 && behaviour.gameObject.live)
            {
                Send(behaviour, method);
            }
        }
        Components().OfType<NetworkBehaviour>().ToList().ForEach(b => b.SyncHooks(true));
        destroyed.ForEach(gone => gone.transform.siblings.Remove(gone.transform));
        destroyed.Clear();
        Input.down.Clear();
        Input.up.Clear();
    }

    // OnTriggerEnter2D on both objects when two circles start to overlap and one is a trigger.
    static void Touch()
    {
        HashSet<(Collider2D, Collider2D)> now = new();
        List<Collider2D> circles = Components().OfType<Collider2D>().ToList();
        for (int i = 0; i < circles.Count; i++)
        {
            for (int j = i + 1; j < circles.Count; j++)
            {
                Collider2D a = circles[i], b = circles[j];
                if (Vector3.Distance((Vector2)a.transform.position, (Vector2)b.transform.position) < a.radius * a.transform.localScale.x + b.radius * b.transform.localScale.x
                    && now.Add((a, b)) && !contacts.Contains((a, b)) && (a.isTrigger || b.isTrigger))
                {
                    a.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter2D", b));
                    b.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter2D", a));
                }
            }
        }
        contacts = now;
    }
}
