// A plain stand-in for the Unity engine, written from what the game's scripts call. It draws nothing;
// Engine.Frame is the host's call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 up => new Vector2(0, 1);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
}

public struct Quaternion
{
    public static Quaternion identity;
}

public enum KeyCode { RightArrow, LeftArrow, UpArrow, DownArrow }

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.localPosition = position;
        // Only the object's own components are copied, and shallowly; its children are not, unlike
        // Unity, whose Instantiate clones the whole hierarchy.
        copy.components.AddRange(original.components.Skip(1).Select(c => (Component)c.MemberwiseClone()));
        // As in the engine, a field that pointed at the original points at the copy.
        foreach (var c in copy.components.Skip(1))
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.GetValue(c) == original))
            {
                f.SetValue(c, copy);
            }
        }
        return copy;
    }

    public static void Destroy(Object obj)
    {
        // The object leaves the list at once here, while Unity destroys it only after the current
        // Update loop ends.
        Engine.objects.Remove((GameObject)obj);
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { gameObject = this });
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => activeSelf && Engine.objects.Contains(this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public new string name => gameObject.name;
}

public class Transform : Component
{
    public Transform parent;
    public Vector2 localPosition;

    public Vector2 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value + -parent.position; }
    }

    public void Translate(Vector2 translation) => localPosition += translation;
}

public class Collider2D : Component
{
    public Vector2 size = new Vector2(0.9f, 0.9f);
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal void Send(string message, params object[] args) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        var next = Time.time + time;
        Engine.invokes.Add(() =>
        {
            while (gameObject.activeInHierarchy && next <= Time.time)
            {
                next += repeatRate;
                Send(methodName);
            }
        });
    }
}

public static class Physics2D
{
    public static Collider2D OverlapCircle(Vector2 point, float radius)
    {
        return Engine.Colliders().FirstOrDefault(c =>
        {
            var d = point + -c.transform.position;
            float dx = Math.Max(Math.Abs(d.x) - c.size.x / 2, 0), dy = Math.Max(Math.Abs(d.y) - c.size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        });
    }
}

public static class Random
{
    /// <summary>
    /// NextSingle stays below 1, so the max is never returned here, unlike Unity's float Range,
    /// which includes it.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + System.Random.Shared.NextSingle() * (maxInclusive - minInclusive);
}

public static class Time
{
    public static float timeScale = 1;
    internal static float time;
}

public static class Input
{
    // The keys that the host holds this frame.
    public static HashSet<KeyCode> keys = new();

    public static bool GetKey(KeyCode key) => keys.Contains(key);
}

public static class Application
{
    public static bool hasQuit;

    public static void Quit() => hasQuit = true;
}

public static class PlayerPrefs
{
    public static string path = "PlayerPrefs.txt";
    static string loaded;
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values()
    {
        if (loaded != path)
        {
            loaded = path;
            values = File.Exists(path) ? File.ReadLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
        }
        return values;
    }

    public static int GetInt(string key) => Values().GetValueOrDefault(key);

    public static void SetInt(string key, int value) => Values()[key] = value;

    public static void Save() => File.WriteAllLines(path, Values().Select(p => p.Key + "=" + p.Value));
}

// The host's side: the objects of the loaded scene, and one frame of the player loop.
public static class Engine
{
    public static List<GameObject> objects = new();
    internal static List<Action> invokes = new();
    static HashSet<(Collider2D, Collider2D)> contacts = new();

    internal static IEnumerable<Collider2D> Colliders() => objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null);

    public static void Frame(float deltaTime)
    {
        var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        behaviours.ForEach(b => b.Send("Update"));
        Time.time += deltaTime * Time.timeScale;
        invokes.ToList().ForEach(i => i());
        var colliders = Colliders().ToList();
        var touching = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Where(b =>
        {
            var d = a.transform.position + -b.transform.position;
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y;
        }).Select(b => (a, b))).ToHashSet();
        // Every newly overlapping pair gets OnTriggerEnter2D both ways here; Unity sends it only
        // when a trigger collider is involved and one of the two has a Rigidbody2D.
        foreach (var (a, b) in touching.Except(contacts).SelectMany(p => new[] { p, (p.Item2, p.Item1) }).ToList())
        {
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send("OnTriggerEnter2D", b));
        }
        contacts = touching;
    }
}
