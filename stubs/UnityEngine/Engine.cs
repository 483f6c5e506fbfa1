// Stand-in for Unity's player loop, input, time, log and physics (axis-aligned boxes).
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static List<GameObject> scene = new();
    internal static List<(MonoBehaviour, IEnumerator)> routines = new();
    static HashSet<MonoBehaviour> awoken = new();
    static HashSet<(BoxCollider, BoxCollider)> touching = new();
    static readonly LoopContext context = new();

    // Timers need a free pool thread while the loop sleeps
    static Engine() => ThreadPool.SetMinThreads(8, 8);

    static bool Live(GameObject g) => g.activeSelf && scene.Contains(g) && (g.transform.parent == null || Live(g.transform.parent.gameObject));
    public static List<T> Active<T>() => scene.Where(Live).SelectMany(g => g.components.OfType<T>()).ToList();

    public static void Frames(int count, bool paced = false)
    {
        var old = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(context);
        for (int f = 0; f < count; f++)
        {
            while (context.work.TryDequeue(out var work))
            {
                work();
            }
            var behaviours = Active<MonoBehaviour>();
            // Awake runs here at the start of the first frame a behaviour is live, while Unity
            // calls it as soon as an active object is created.
            behaviours.Where(awoken.Add).ToList().ForEach(b => Call(b, "Awake"));
            var boxes = Active<BoxCollider>();
            var now = boxes.SelectMany(a => boxes.Where(b => a != b && (a.isTrigger || b.isTrigger) && a.Overlaps(b)).Select(b => (a, b))).ToHashSet();
            foreach (var (a, b) in now.Except(touching))
            {
                a.gameObject.components.ToList().ForEach(c => Call(c, "OnTriggerEnter", b));
            }
            touching = now;
            behaviours.ForEach(b => Call(b, "Update"));
            routines.RemoveAll(r => behaviours.Contains(r.Item1) && !r.Item2.MoveNext());
            Thread.Sleep(paced ? (int)(Time.deltaTime * 1000) : 0);
        }
        SynchronizationContext.SetSynchronizationContext(old);
    }

    static void Call(object target, string name, params object[] args) =>
        target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

    class LoopContext : SynchronizationContext
    {
        internal ConcurrentQueue<Action> work = new();
        public override void Post(SendOrPostCallback d, object state) => work.Enqueue(() => d(state));
    }
}

public static class Time
{
    /// <summary>
    /// Fixed at a sixtieth of a second here; in Unity it is the measured length of the last frame.
    /// </summary>
    public static float deltaTime = 1f / 60f;
}

public static class Input
{
    public static bool held;
    /// <summary>
    /// Any button gives the one shared flag, whereas Unity reports each button separately.
    /// </summary>
    public static bool GetMouseButton(int button) => held;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size;
    internal Vector3 min => transform.position - size / 2f;
    internal Vector3 max => transform.position + size / 2f;
    internal bool Overlaps(BoxCollider o) => Enumerable.Range(0, 3).All(i => min[i] < o.max[i] && o.min[i] < max[i]);
}

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);

    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
    {
        hit = default;
        Vector3 d = direction.normalized;
        foreach (var box in Engine.Active<BoxCollider>())
        {
            var enter = Enumerable.Range(0, 3).Select(i => ((box.min[i] - origin[i]) / d[i], (box.max[i] - origin[i]) / d[i]));
            float near = enter.Max(t => Math.Min(t.Item1, t.Item2)), far = enter.Min(t => Math.Max(t.Item1, t.Item2));
            if (near >= 0f && near <= far && near <= maxDistance)
            {
                maxDistance = near;
                hit = new RaycastHit { collider = box, point = origin + d * near };
            }
        }
        return hit.collider != null;
    }
}
