// A plain stand-in for the Unity engine: only what src/ and example/ call. No drawing, no
// collisions; a simulated body falls and a trigger sees it pass below.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : System.Attribute
{
}

public record struct Vector2(float x, float y)
{
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
}

public static class Mathf
{
    public static float Abs(float f) => System.Math.Abs(f);
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Time
{
    /// <summary>
    /// This is fixed at one sixtieth of a second, while Unity's deltaTime varies from frame to
    /// frame.
    /// </summary>
    public const float deltaTime = 1 / 60f;
}

public record WaitForSeconds(float seconds);

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    // The prefab stays out of play, inactive; its clone comes into the scene active.
    public static T Instantiate<T>(T original, Transform parent) where T : Component
    {
        // The parent argument is ignored and the clone is always active. Unity instead parents the
        // clone and keeps the original's active state.
        var clone = new GameObject { components = original.gameObject.components.Select(c => (Component)c.MemberwiseClone()).ToList() };
        clone.components.ForEach(c => c.gameObject = clone);
        return clone.GetComponent<T>();
    }

    public static void Destroy(GameObject obj)
    {
        // Destruction here is immediate and only OnDisable runs. Unity delays destruction to the
        // end of the frame and also calls OnDestroy.
        GameObject.scene.Remove(obj);
        obj.destroyed = true;
        foreach (var c in obj.components)
        {
            c.destroyed = true;
            Engine.Call(c, "OnDisable");
        }
    }

    public static T[] FindObjectsOfType<T>() =>
        GameObject.scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();
}

public class ScriptableObject : Object
{
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal List<Component> components = new();

    public GameObject()
    {
        scene.Add(this);
        AddComponent<Transform>();
    }

    public bool activeSelf { get; private set; } = true;

    public Transform transform => GetComponent<Transform>();

    /// <summary>
    /// Only the flag changes here. Unity also calls OnEnable or OnDisable on the components.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
}

public class Rigidbody2D : Component
{
    public bool simulated = true;
}

public class Collider2D : Component
{
    public bool isTrigger;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

// The player loop: the host calls Frame once a frame, in Unity's order.
public static class Engine
{
    private static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> coroutines = new();
    private static float time;

    internal static void Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add((owner, routine, time + ((WaitForSeconds)routine.Current).seconds));
        }
    }

    public static void Frame()
    {
        var objects = GameObject.scene.Where(o => o.activeSelf).ToList();
        var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            // OnEnable runs in the first frame, together with Start. Unity calls it as soon as the
            // component is added to an active object.
            Call(b, "OnEnable");
            Call(b, "Start");
        }

        var triggers = objects.Where(o => o.GetComponent<Collider2D>()?.isTrigger == true).ToList();
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>().Where(r => r.simulated))
        {
            var y = body.transform.position.y;
            body.transform.position.y -= 10 * Time.deltaTime;
            foreach (var trigger in triggers)
            {
                var top = trigger.transform.position.y;
                if (y >= top && body.transform.position.y < top)
                {
                    trigger.components.ForEach(c => Call(c, "OnTriggerEnter2D", body.GetComponent<Collider2D>()));
                }
            }
        }

        behaviours.ForEach(b => Call(b, "Update"));

        coroutines.RemoveAll(c => !c.owner);
        foreach (var c in coroutines.ToList().Where(c => time >= c.at))
        {
            coroutines.Remove(c);
            Resume(c.owner, c.routine);
        }
        time += Time.deltaTime;
    }
}
