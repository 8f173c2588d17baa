// A stand-in for the Unity engine, not the engine: objects, components and behaviours, with only
// the members that the game's scripts call. The frames, messages and scenes behind them are in Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661 // == treats a destroyed object as null; Equals stays by reference
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// Only a GameObject can be copied here: passing a component fails the cast and throws,
        /// whereas Unity clones the component's whole object and returns the matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Host.Copy((GameObject)(Object)original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)(Object)Host.Copy((GameObject)(Object)original, (position, rotation));

        public static void Destroy(Object obj) => Host.Destroy(obj);
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, isActive = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Host.Created(this);
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public Transform transform { get; }
        public bool activeSelf => isActive;
        public bool activeInHierarchy => isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            isActive = value;
            Host.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.required.IsInstanceOfType)) AddComponent(r.required);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        /// <summary>
        /// An unknown tag gives an empty array in this stub, unlike Unity, which throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        public void SendMessage(string methodName) => Host.Send(this, methodName);

        public void SendMessage(string methodName, object value) => Host.Send(this, methodName, value);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// It is a plain field, so switching it runs no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Host.Schedule(this, methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Schedule(this, methodName, time, repeatRate);

        public void StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Host.Message(this, methodName, value));

        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Vector3 worldPosition;
        Quaternion worldRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// It is only stored and scales neither children nor their positions, whereas in Unity a
        /// parent's scale applies to its children.
        /// </summary>
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Positions and rotations are kept in the world; children move and turn with their parent.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                var delta = value - worldPosition;
                worldPosition = value;
                foreach (var child in children) child.position += delta;
            }
        }

        public Quaternion rotation
        {
            get => worldRotation;
            set
            {
                var turn = value * Quaternion.Inverse(worldRotation);
                worldRotation = value;
                foreach (var child in children)
                {
                    child.position = worldPosition + turn * (child.worldPosition - worldPosition);
                    child.rotation = turn * child.worldRotation;
                }
            }
        }

        public Vector3 eulerAngles => worldRotation.eulerAngles;
        public Vector3 right => worldRotation * new Vector3(1, 0, 0);
        public Vector3 up => worldRotation * new Vector3(0, 1, 0);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : worldRotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (worldPosition - point);
            rotation = turn * worldRotation;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Matches direct children by exact name only, while Unity's Transform.Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }
}
