// A plain stand-in, not Unity, for the part of the engine that the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    // Copy the object, with its components and their fields, into the running scene.
    public static GameObject Instantiate(GameObject original, Transform parent = null)
    {
        GameObject copy = new GameObject { transform = (Transform)original.transform.MemberwiseClone() };
        copy.transform.parent = parent;
        original.components.ForEach(part => copy.Add((Component)part.MemberwiseClone()));
        return copy;
    }

    // The object leaves the scene at the end of the frame.
    public static void Destroy(GameObject target) => Engine.doomed.Add(target);
}

public class GameObject : Object
{
    public Transform transform = new Transform();
    public int layer;
    internal List<Component> components = new List<Component>();

    // A new object joins the running scene.
    public GameObject() => Engine.scene.Add(this);

    public T AddComponent<T>() where T : Component, new() => Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal T Add<T>(T part) where T : Component
    {
        part.gameObject = this;
        components.Add(part);
        return part;
    }
}

public class Transform : Object
{
    public Vector3 position;
    public Transform parent;

    // The turn about z in degrees; Unity keeps a Quaternion, which the scripts only copy.
    public float rotation;

    // The way the object faces: its y axis, turned.
    public Vector3 up => new Vector3(-MathF.Sin(rotation * MathF.PI / 180), MathF.Cos(rotation * MathF.PI / 180));
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
}

// A body of mass 1; force and torque are those given since the last step.
public class Rigidbody2D : Component
{
    /// <summary>
    /// No gravity acts here, unlike Unity, where a Rigidbody2D falls under gravity scale 1 by
    /// default.
    /// </summary>
    public Vector3 velocity;
    private Vector3 force;
    private float spin, torque;

    public Vector3 position { get => transform.position; set => transform.position = value; }
    public float rotation { get => transform.rotation; set => transform.rotation = value; }
    public void AddForce(Vector3 push) => force += push;
    public void AddTorque(float turn) => torque += turn;

    // Apply the force and torque over one step, then move and turn.
    internal void Step()
    {
        velocity += force * Time.deltaTime;
        spin += torque * Time.deltaTime * 180 / MathF.PI;
        position += velocity * Time.deltaTime;
        rotation += spin * Time.deltaTime;
        force = new Vector3();
        torque = 0;
    }
}

public class CircleCollider2D : Component
{
    public float radius;
}

public class Collision2D
{
    public GameObject gameObject;
}

public class SpriteRenderer : Component
{
    public bool enabled = true;
}

public class Camera : Component
{
    public float orthographicSize;
    /// <summary>
    /// First throws with no camera, where Unity gives null.
    /// </summary>
    public static Camera main => Engine.Find<Camera>().First();
}

public static class Screen
{
    public static int width = 800, height = 600;
}

// A frame is one fixed step.
public static class Time
{
    /// <summary>
    /// Fixed here; Unity's deltaTime is the time the last frame took.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public enum KeyCode { UpArrow, LeftArrow, RightArrow, Space, Return }

// The keys held in this frame, and those first pressed in it.
public static class Input
{
    private static KeyCode[] held = { }, pressed = { };

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

    // Hold the keys in this frame; those not held in the last one are down.
    internal static void Hold(KeyCode[] keys)
    {
        pressed = keys.Except(held).ToArray();
        held = keys;
    }
}

public static class Random
{
    private static System.Random numbers = new System.Random();

    public static int Range(int min, int max) => numbers.Next(min, max);

    // A random point inside the circle of radius 1.
    public static Vector3 insideUnitCircle => new Transform { rotation = numbers.NextSingle() * 360 }.up * MathF.Sqrt(numbers.NextSingle());
}

public static class Mathf
{
    // The value wrapped into 0 up to length.
    public static float Repeat(float value, float length) => value - MathF.Floor(value / length) * length;
}

// A point or a move; 2D bodies keep z at 0, as no script names a Vector2.
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    /// <summary>
    /// A zero vector gives NaN here; Unity gives a zero vector.
    /// </summary>
    public Vector3 normalized => this * (1 / magnitude);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float scale) => new Vector3(a.x * scale, a.y * scale, a.z * scale);
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
}

public class RequireComponent : Attribute
{
    /// <summary>
    /// Ignored here; Unity adds the named component when the script is added.
    /// </summary>
    public RequireComponent(Type type) { }
}

// The host's part, which Unity's player does: the running scene and its frames.
public static class Engine
{
    // The objects in play, those destroyed in this frame, the code that builds scene 0, and whether to build it again.
    public static List<GameObject> scene = new List<GameObject>();
    internal static List<GameObject> doomed = new List<GameObject>();
    private static Action buildScene;
    internal static bool reload;

    // The components of type T in the running scene.
    public static IEnumerable<T> Find<T>() => scene.SelectMany(item => item.components).OfType<T>();

    // Destroy the running scene, then build scene 0 with the given code.
    public static void Load(Action build)
    {
        buildScene = build;
        Send(Scripts(scene.ToArray()), "OnDestroy");
        scene = new List<GameObject>();
        build();
    }

    // Play one frame with the given keys held.
    public static void Frame(params KeyCode[] keys)
    {
        Input.Hold(keys);
        GameObject[] live = scene.ToArray();

        // Start each new script before its first update.
        MonoBehaviour[] fresh = Scripts(live).Where(script => !script.started).ToArray();
        Array.ForEach(fresh, script => script.started = true);
        Send(fresh, "Start");
        Send(Scripts(live), "FixedUpdate");

        // Move each body over the step.
        foreach (Rigidbody2D body in Find<Rigidbody2D>())
        {
            body.Step();
        }

        // Tell each object whose circle overlaps another's that it touched that one.
        CircleCollider2D[] circles = Find<CircleCollider2D>().ToArray();
        foreach (CircleCollider2D one in circles)
        {
            foreach (CircleCollider2D other in circles)
            {
                if (one != other && (one.transform.position - other.transform.position).magnitude < one.radius + other.radius)
                {
                    // Sent every frame the circles overlap, unlike Unity, which sends it on first
                    // contact only.
                    Send(Scripts(one.gameObject), "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                }
            }
        }
        Send(Scripts(live), "Update");

        // The destroyed objects leave the scene, each with OnDestroy once.
        GameObject[] gone = doomed.Where(scene.Remove).ToArray();
        doomed.Clear();
        Send(Scripts(gone), "OnDestroy");

        // A scene load asked for in this frame happens at its end.
        if (reload)
        {
            reload = false;
            Load(buildScene);
        }
    }

    // The scripts on the objects.
    private static MonoBehaviour[] Scripts(params GameObject[] objects) => objects.SelectMany(item => item.components).OfType<MonoBehaviour>().ToArray();

    // Call the named method, private ones too, of each script, as Unity sends its messages.
    private static void Send(MonoBehaviour[] scripts, string message, params object[] arguments)
    {
        foreach (MonoBehaviour script in scripts)
        {
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
        }
    }
}
