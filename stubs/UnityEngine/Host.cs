// A stand-in for the Unity engine, not the engine: the host's part that the game never calls and
// the start and the tests do. It runs frames, loads the scenes the host registers, builds prefabs
// outside every scene, takes the mouse, and passes on the contacts the host reports (none are
// detected). The engine's messages (Awake, Start, Update, OnMouseDown, ...) are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float due, repeat;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> doomed = new List<Object>();
        static int building, prefabs, frames, loadDelay;
        static int? loadNext;
        static bool inFrame, mouseDown, mouseUp;

        // The build index of the scene last loaded, or -1.
        public static int Scene { get; private set; } = -1;

        // Forgets every scene, prefab, object, saved value and timer, and starts time again.
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Kill(o);
            scenes.Clear();
            Resources.registered.Clear();
            timers.Clear();
            doomed.Clear();
            PlayerPrefs.DeleteAll();
            loadNext = null;
            Scene = -1;
            Time.timeScale = 1;
            Time.time = 0;
            Input.mousePosition = default;
            mouseDown = mouseUp = false;
        }

        // The objects of the scene, and the first of them with a name.
        public static IEnumerable<GameObject> Objects => objects;

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

        // The builder makes the scene's content in code, as the scene file would hold it.
        public static void AddScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        // What the builder makes stands outside every scene; with a path, Resources.Load returns it.
        public static GameObject Prefab(Func<GameObject> build, string path = null)
        {
            prefabs++;
            try
            {
                var prefab = build();
                if (path != null) Resources.registered[path] = prefab;
                return prefab;
            }
            finally
            {
                prefabs--;
            }
        }

        // One frame: Starts, then Updates, then what comes due; then the destroyed objects go and a
        // scene load asked for during the frame happens.
        public static void Frame(float length = 1 / 60f)
        {
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            frames++;
            Input.down = mouseDown;
            Input.up = mouseUp;
            mouseDown = mouseUp = false;
            inFrame = true;
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => Runs(b) && !b.started))
            {
                b.started = true;
                Message(b, "Start");
            }
            foreach (var b in behaviours.Where(b => Runs(b) && b.started)) Message(b, "Update");
            for (Timer t; (t = timers.Where(x => x.due <= Time.time && x.frame < frames).OrderBy(x => x.due).FirstOrDefault()) != null;)
            {
                if (t.repeat > 0 && !t.owner.destroyed) t.due += t.repeat;
                else timers.Remove(t);
                if (t.owner.destroyed) continue;
                if (t.routine != null) Step(t.owner, t.routine);
                else Message(t.owner, t.method);
            }
            Input.down = Input.up = false;
            inFrame = false;
            foreach (var o in doomed.ToList()) Kill(o);
            doomed.Clear();
            if (loadNext is int next && loadDelay-- <= 0) Load(next, false);
        }

        // Frames of the given length for the given time.
        public static void Run(float seconds, float length = 1 / 60f)
        {
            for (int i = (int)Math.Ceiling(seconds / length - 1e-3); i > 0; i--) Frame(length);
        }

        // Button 0 goes down at the screen point: OnMouseDown to the object named, and
        // GetMouseButtonDown(0) during the next frame.
        public static void MouseDown(Vector3 screenPosition, GameObject target = null)
        {
            Input.mousePosition = screenPosition;
            mouseDown = true;
            if (target != null) Send(target, "OnMouseDown");
        }

        public static void MouseUp(Vector3 screenPosition, GameObject target = null)
        {
            Input.mousePosition = screenPosition;
            mouseUp = true;
            if (target != null) Send(target, "OnMouseUp");
        }

        // A contact between two bodies: each gets OnCollisionEnter2D with the other.
        public static void Collide(GameObject a, GameObject b, Vector2 relativeVelocity)
        {
            Send(a, "OnCollisionEnter2D", new Collision2D(b, relativeVelocity));
            Send(b, "OnCollisionEnter2D", new Collision2D(a, -relativeVelocity));
        }

        // A trigger contact: each gets OnTriggerEnter2D, or OnTriggerStay2D, with the other's collider.
        public static void Trigger(GameObject a, GameObject b, bool stay = false)
        {
            string message = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
            Send(a, message, b.GetComponent<Collider2D>());
            Send(b, message, a.GetComponent<Collider2D>());
        }

        internal static void Created(GameObject o)
        {
            if (prefabs > 0) o.prefab = true;
            else objects.Add(o);
        }

        // Awake, once, on the behaviours of an object that stands active in the scene.
        internal static void Wake(GameObject o)
        {
            if (building > 0 || o.prefab || o.destroyed || !o.activeInHierarchy) return;
            foreach (var b in Behaviours(o).ToList().Where(b => !b.awoken))
            {
                b.awoken = true;
                Message(b, "Awake");
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject o) => o.components.OfType<MonoBehaviour>()
            .Concat(o.transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => Behaviours(c.gameObject)));

        static bool Runs(MonoBehaviour b) => b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Load(int buildIndex, bool async)
        {
            if (inFrame || async)
            {
                loadNext = buildIndex;
                loadDelay = inFrame && async ? 1 : 0;
                return;
            }
            loadNext = null;
            foreach (var o in objects.ToList()) Kill(o);
            timers.Clear();
            doomed.Clear();
            Scene = buildIndex;
            building++;
            try
            {
                scenes[buildIndex]();
            }
            finally
            {
                building--;
            }
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Wake(o);
        }

        internal static void Destroy(Object o) => doomed.Add(o);

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (var component in g.components) component.destroyed = true;
                g.transform.parent = null;
                objects.Remove(g);
            }
        }

        // A copy of the object with its children and their components; public fields take the
        // original's values, and references to a part of the original point at the copy's part.
        internal static GameObject Copy(GameObject original, (Vector3 position, Quaternion rotation)? place)
        {
            var parts = new Dictionary<Object, Object>();
            var copy = Clone(original, null, parts);
            copy.name = original.name + "(Clone)";
            foreach (var (from, to) in parts.Where(p => p.Key is Component && !(p.Key is Transform)))
                foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(to, Counterpart(f.GetValue(from), parts));
            if (place is var (position, rotation))
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> parts)
        {
            var copy = new GameObject(original.name) { tag = original.tag, isActive = original.isActive };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            parts[original] = copy;
            parts[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var part = (Component)Activator.CreateInstance(c.GetType());
                part.gameObject = copy;
                copy.components.Add(part);
                parts[c] = part;
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform, parts);
            return copy;
        }

        static object Counterpart(object value, Dictionary<Object, Object> parts)
        {
            if (value is Object o) return parts.TryGetValue(o, out var part) ? part : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Counterpart(array.GetValue(i), parts), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Counterpart(item, parts));
                return copy;
            }
            return value;
        }

        static MethodInfo Method(MonoBehaviour b, string name, int parameters) =>
            b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);

        // Calls the method, whatever its access; what it throws is written out, as the console does.
        internal static object Message(MonoBehaviour b, string name, params object[] args)
        {
            try
            {
                return Method(b, name, args.Length)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception: " + e.InnerException);
                return null;
            }
        }

        internal static void Send(GameObject o, string name, params object[] args)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Message(b, name, args);
        }

        internal static void Schedule(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (Method(owner, method, 0) == null)
                Console.WriteLine("Error: Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
            else
                timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat, frame = frames });
        }

        // Runs the coroutine to its next yield; a WaitForSeconds comes due on scaled time.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e);
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            timers.Add(new Timer { owner = owner, routine = routine, due = Time.time + wait, frame = frames });
        }
    }
}
