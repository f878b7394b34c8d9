// Stand-in for the Unity engine (UnityEngine): objects, components, transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int next;
        internal int id = ++next;
        internal bool destroyed, dying;
        string nm;
        public virtual string name { get => nm; set => nm = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone(original as GameObject, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)(Object)Engine.Clone(original as GameObject, position, rotation);
        public static Object FindObjectOfType(Type t) => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).FirstOrDefault(t.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool live;
        internal Action<GameObject> builder;
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a new GameObject a plain
            // Transform.
            tr = new RectTransform { go = this };
            comps.Add(tr);
            Engine.Created(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (tr.p == null || tr.p.go.activeInHierarchy);

        public void SetActive(bool v)
        {
            if (activeSelf == v) return;
            activeSelf = v;
            if (v && live) Engine.WakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { go = this };
            comps.Add(c);
            if (live) Engine.WakeTree(this);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }

        /// <summary>
        /// Only an exact name matches here. Unity's Find also accepts a path with '/'.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public void SendMessage(string method, object arg = null)
        {
            // A method that no script defines is skipped silently here. By default, Unity logs an
            // error when nothing receives the message.
            foreach (var m in comps.OfType<MonoBehaviour>().ToArray()) m.Call(method, arg);
        }

        internal void Collect(List<GameObject> l) { l.Add(this); foreach (var k in tr.kids) k.go.Collect(l); }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public void SendMessage(string method, object arg = null) => go.SendMessage(method, arg);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal void Call(string n, object arg = null, AnimationEvent e = null)
        {
            var t = GetType();
            if (!cache.TryGetValue((t, n), out var mi))
                cache[(t, n)] = mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == n && x.GetParameters().Length <= 1);
            if (mi == null) return;
            object[] a = null;
            if (mi.GetParameters().Length == 1)
            {
                var pt = mi.GetParameters()[0].ParameterType;
                a = new[] { e == null ? arg : pt == typeof(int) ? (object)e.intParameter : pt == typeof(float) ? (object)e.floatParameter : pt == typeof(string) ? e.stringParameter : null };
            }
            mi.Invoke(this, BindingFlags.DoNotWrapExceptions, null, a, null);
        }
    }

    public class Transform : Component
    {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => p; set => SetParent(value, true); }
        public void SetParent(Transform np, bool worldPositionStays = true)
        {
            Vector3 wp = position;
            Quaternion wr = rotation;
            p?.kids.Remove(this);
            p = np;
            np?.kids.Add(this);
            // Only position and rotation are kept here. Unity also adjusts localScale to keep the
            // world scale.
            if (worldPositionStays) { position = wp; rotation = wr; }
            if (go.live) Engine.WakeTree(go);
        }
        public int childCount => kids.Count;
        public Transform GetChild(int i) => kids[i];
        public Transform Find(string n)
        {
            var t = this;
            foreach (var s in n.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == s)) == null) return null;
            return t;
        }

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where it scales the local offset.
            get => p == null ? localPosition : p.position + p.rotation * localPosition;
            set => localPosition = p == null ? value : p.rotation.Inverse() * (value - p.position);
        }
        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : p.rotation.Inverse() * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class RectTransform : Transform { public Vector2 sizeDelta; }
}
