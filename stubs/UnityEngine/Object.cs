// Stand-in for Unity's object model (Object, Component, MonoBehaviour, GameObject, Transform):
// only the members the game's scripts call, run by the player loop in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The original is cast to GameObject, so passing a component throws InvalidCastException here.
    /// Unity instead clones the component's whole object and returns the cloned component.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>False for null and for objects whose scene was unloaded, as in Unity.</summary>
        public static implicit operator bool(Object o)
        {
            return o != null && !o.destroyed;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Host.Wake(clone);
            return clone;
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }

        internal Component CopyTo(GameObject owner)
        {
            // MemberwiseClone is shallow. List and array fields stay shared with the original, and
            // references to objects in the cloned hierarchy still point at the original ones.
            // Unity's Instantiate instead copies serialized collections and remaps such references
            // to the clone.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = copy.started = false;
            return copy;
        }

        /// <summary>Calls the method of that name, private ones included, if there is one. Like Unity, an
        /// exception a script throws is logged and the loop goes on.</summary>
        internal bool Message(string methodName, object value, out object result)
        {
            result = null;
            if (!methods.TryGetValue((GetType(), methodName), out MethodInfo m))
            {
                m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                methods[(GetType(), methodName)] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                ParameterInfo[] p = m.GetParameters();
                object[] args = p.Length == 0 ? null : new[] { value == null || p[0].ParameterType.IsInstanceOfType(value)
                    ? value : Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) };
                result = m.Invoke(this, args);
            }
            catch (Exception e)
            {
                Exception error = e.InnerException ?? e;
                Debug.Log(error.GetType().Name + ": " + error.Message);
            }
            return true;
        }

        internal bool Message(string methodName, object value)
        {
            return Message(methodName, value, out object _);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(string methodName)
        {
            StartCoroutine(methodName, null);
        }

        public void StartCoroutine(string methodName, object value)
        {
            Message(methodName, value, out object routine);
            Host.Resume(this, routine as IEnumerator);
        }

        public void Invoke(string methodName, float time)
        {
            Host.timers.Add(new Host.Due { owner = this, method = methodName, at = Time.now + time, frame = Host.frames });
        }

        public void CancelInvoke(string methodName)
        {
            Host.timers.RemoveAll(d => d.owner == this && d.method == methodName);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag;
        public Transform transform { get; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            active = value;
            Host.Wake(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.FirstOrDefault(c => c is T);
        }

        /// <summary>During play the new component wakes at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            if (!Host.Send(this, methodName, value))
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>Only active objects are found, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            // The whole name is compared, so a name containing '/' matches nothing. Unity's
            // GameObject.Find walks such a name as a path through the hierarchy.
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { active = active, tag = tag };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.SetParent(parent);
            copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
            foreach (Transform child in transform)
            {
                child.gameObject.Clone(copy.transform);
            }
            return copy;
        }
    }

    /// <summary>Positions are kept as they are set: a child does not move with its parent.</summary>
    public sealed class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Only direct children are searched, by exact name, so a path such as "a/b" finds nothing.
        /// Unity's Transform.Find accepts a slash-separated path.
        /// </summary>
        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        public void LookAt(Vector3 point)
        {
            double dx = point.x - position.x, dy = point.y - position.y, dz = point.z - position.z;
            rotation = Quaternion.Euler((float)(-Math.Atan2(dy, Math.Sqrt(dx * dx + dz * dz)) * 180 / Math.PI),
                (float)(Math.Atan2(dx, dz) * 180 / Math.PI), 0);
        }
    }
}
