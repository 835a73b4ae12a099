// A plain stand-in for the Unity engine (no rendering, no physics), only what src/ and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new(), dead = new();
    internal static List<(MonoBehaviour owner, float at, Action run)> timers = new();

    public static void Reset()
    {
        objects.Clear();
        timers.Clear();
        Time.time = 0;
        Input.held = new();
        Random.random = new(0);
    }

    public static void Step(float deltaTime, KeyCode[] keys)
    {
        Input.last = Input.held;
        Input.held = new(keys);
        Time.deltaTime = deltaTime;
        var scripts = GameObject.live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (var s in scripts.FindAll(s => !s.started)) { s.started = true; s.Call("Awake"); s.Call("Start"); }
        foreach (var s in scripts) if (s.gameObject.activeInHierarchy) s.Call("Update");
        Time.time += deltaTime;
        // Invokes and coroutines due, with a margin for float sums.
        while (timers.Where(t => t.at <= Time.time + 0.001f).OrderBy(t => t.at).FirstOrDefault() is { run: not null } due)
        {
            timers.Remove(due);
            if (objects.Contains(due.owner.gameObject)) due.run();
        }
        objects.RemoveAll(g => dead.Contains(g) || dead.Contains(g.transform.parent?.gameObject));
        dead.Clear();
    }
}

public class Object
{
    public string name;
    /// <summary>
    /// Removal waits for the end of Engine.Step as in Unity, but only objects whose direct parent
    /// was destroyed go along, where Unity destroys every descendant.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.dead.Add(obj);
    /// <summary>
    /// The copy keeps the name and starts active even from an inactive original, where Unity
    /// appends (Clone) and keeps the active state; script fields are copied shallowly, not remapped
    /// to the clone's objects.
    /// </summary>
    public static GameObject Instantiate(GameObject original) => original.Copy(null);
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && Engine.objects.Contains(this) && (transform.parent?.gameObject.activeInHierarchy ?? true);
    internal static IEnumerable<GameObject> live => Engine.objects.Where(g => g.activeInHierarchy);
    public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name);
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    internal GameObject Copy(Transform parent)
    {
        var copy = new GameObject(name) { tag = tag };
        copy.components.AddRange(components.Skip(1).Select(c => c.Clone()));
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.position = transform.position;
        copy.transform.parent = parent;
        transform.children.ForEach(child => child.gameObject.Copy(copy.transform));
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Clone() => (Component)MemberwiseClone();
}

public class Transform : Component
{
    public Vector3 position;
    public Transform parent;
    internal List<Transform> children => Engine.objects.Select(g => g.transform).Where(t => t.parent == this).ToList();
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public void Translate(Vector3 translation) => position += translation;
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal void Call(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    public void InvokeRepeating(string method, float time, float repeatRate) => Repeat(method, Time.time + time, repeatRate);

    void Repeat(string method, float at, float rate) => Engine.timers.Add((this, at, () => { Call(method); Repeat(method, at + rate, rate); }));

    /// <summary>
    /// Only a yielded WaitForSeconds resumes the routine, even on an inactive object; in Unity,
    /// yield null waits a frame and deactivation stops coroutines.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext() && routine.Current is WaitForSeconds wait)
            Engine.timers.Add((this, Time.time + wait.seconds, () => StartCoroutine(routine)));
    }
}

public record WaitForSeconds(float seconds);
public record Collision2D(GameObject gameObject);
public class SerializeField : Attribute { }
public class Sprite : Object { }
public class SpriteRenderer : Component { public Sprite sprite; }
public class BoxCollider2D : Component { public bool enabled = true; }

public class Rigidbody2D : Component
{
    public Vector3 velocity;
    public void AddForce(Vector3 force) => velocity += force * 0.02f;
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 left => new(-1, 0, 0);
    public static Vector3 right => new(1, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public record struct Vector2(float x, float y) { public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0); }

public enum KeyCode { A, D, S, W, R, Space, LeftControl }

public static class Input
{
    internal static HashSet<KeyCode> held, last;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    /// <summary>
    /// Gives exactly -1, 0 or 1 from A and D, whatever the axis name, without Unity's keyboard
    /// smoothing.
    /// </summary>
    public static float GetAxis(string horizontal) => (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
}

public static class Time { public static float time, deltaTime; }
public static class Physics2D { public static Vector3 gravity = new(0, -9.81f, 0); }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Random { internal static System.Random random; public static int Range(int min, int max) => random.Next(min, max); }
