// Stand-in for Unity's objects, copies, Destroy and vector math (a Quaternion keeps its Euler angles);
// no screen, sound or particles. Rotations are not inherited.
using System.Collections;

namespace UnityEngine;

/// <summary>
/// No equality operator is overloaded, so a destroyed object never equals null here, as it does in
/// Unity.
/// </summary>
public class Object
{
    GameObject Root => this as GameObject ?? ((Component)this).gameObject;

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        T copy = Instantiate(original, (Transform)null);
        (copy.Root.transform.position, copy.Root.transform.rotation) = (position, rotation);
        return copy;
    }

    public static T Instantiate<T>(T original, Transform parent) where T : Object
    {
        var map = new Dictionary<Object, Object>();
        Copy(original.Root, parent, map);
        foreach (var c in map.Values.OfType<Component>())
        {
            foreach (var f in c.GetType().GetFields().Where(f => f.GetValue(c) is Object o && map.ContainsKey(o)))
            {
                f.SetValue(c, map[(Object)f.GetValue(c)]);
            }
        }
        return (T)map[original];
    }

    static void Copy(GameObject o, Transform parent, Dictionary<Object, Object> map)
    {
        var g = new GameObject { tag = o.tag, activeSelf = o.activeSelf };
        (map[o], map[o.transform], g.transform.parent) = (g, g.transform, parent);
        (g.transform.localPosition, g.transform.rotation) = (o.transform.localPosition, o.transform.rotation);
        foreach (var c in o.components)
        {
            // Every field, private ones included, is cloned, and only public fields are remapped
            // into the copy; Unity copies serialized fields only.
            var k = (Component)c.MemberwiseClone();
            k.gameObject = g;
            g.components.Add(k);
            map[c] = k;
        }
        foreach (Transform child in o.transform)
        {
            Copy(child.gameObject, g.transform, map);
        }
    }

    /// <summary>
    /// With t at zero the removal is immediate, whereas Unity destroys after the current Update
    /// loop; a GameObject's children stay in the scene list here.
    /// </summary>
    public static async void Destroy(Object obj, float t = 0f)
    {
        await Task.Delay((int)(t * 1000));
        (obj as Component)?.gameObject.components.Remove((Component)obj);
        Engine.scene.Remove(obj as GameObject);
    }
}

public class GameObject : Object
{
    public Transform transform;
    public string tag;
    public bool activeSelf { get; internal set; } = true;
    internal List<Component> components = new();

    public GameObject()
    {
        transform = new Transform { gameObject = this };
        Engine.scene.Add(this);
    }

    /// <summary>
    /// Only the flag flips; Unity also calls OnEnable or OnDisable.
    /// </summary>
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
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component;

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            Engine.routines.Add((this, routine));
        }
    }
}

public class Transform : Component, IEnumerable
{
    public Transform parent;
    public Quaternion rotation;
    Vector3 worldPosition;

    public Vector3 position
    {
        get => worldPosition;
        set
        {
            foreach (Transform child in this)
            {
                child.position += value - worldPosition;
            }
            worldPosition = value;
        }
    }

    public Vector3 localPosition
    {
        get => position - (parent?.position ?? Vector3.zero);
        set => position = value + (parent?.position ?? Vector3.zero);
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
    public IEnumerator GetEnumerator() => Engine.scene.Select(g => g.transform).Where(t => t.parent == this).ToList().GetEnumerator();
}

public class Camera : Behaviour;

public class AudioSource : Behaviour
{
    public void Play()
    {
    }
}

public class ParticleSystem : Component
{
    public void Stop()
    {
    }
}

public class TrailRenderer : Component
{
    public float time;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class HideInInspector : Attribute;

/// <summary>
/// As a record struct, == compares exactly, whereas Unity's Vector3 == treats vectors within about
/// 1e-5 as equal.
/// </summary>
public record struct Vector3(float x, float y, float z)
{
    public static Vector3 zero => default;
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 right => new(1, 0, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static Vector3 operator *(float f, Vector3 a) => a * f;
    public static Vector3 operator /(Vector3 a, float f) => a * (1 / f);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 MoveTowards(Vector3 from, Vector3 to, float step) => Distance(from, to) <= step ? to : from + (to - from).normalized * step;
    public override string ToString() => $"({x}, {y}, {z})";
}

public record struct Quaternion(Vector3 eulerAngles)
{
    public static Quaternion identity => default;
    public static Quaternion Euler(Vector3 euler) => new(euler);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 e = q.eulerAngles * Mathf.Deg2Rad;
        var r = System.Numerics.Vector3.Transform(new(v.x, v.y, v.z), System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y, e.x, e.z));
        return new(r.X, r.Y, r.Z);
    }
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180f;
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
}

public record struct Ray(Vector3 origin, Vector3 direction);

public record struct RaycastHit(Collider collider, Vector3 point, Vector3 normal);
