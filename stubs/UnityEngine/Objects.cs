// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Only the root of the hierarchy is marked to be kept. Unity instead ignores the call,
            // with a warning, when it is given an object that is not a root.
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            T copy = (T)Cloner.Clone(original, null, null);
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            go.transform.SetParent(parent, false);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal bool keep;
        [NonSerialized] Transform transformValue;

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag is set that the project has
        /// not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            transformValue.go = this;
            components.Add(transformValue);
            Engine.Register(this);
        }

        public Transform transform => transformValue;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transformValue.parent == null || transformValue.parent.gameObject.activeInHierarchy);
        public bool active { get => activeSelfValue; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
            if (was && !activeInHierarchy) Engine.StopCoroutinesUnder(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (Engine.CanWake(this)) Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (Transform child in g.transform) Collect(child.gameObject, list, includeInactive);
        }

        /// <summary>
        /// Only the whole name is compared, and only active objects that are not prefabs are
        /// returned. Unity's GameObject.Find also accepts a hierarchy path with '/' separators.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.Objects) if (g && !g.isPrefab && g.name == name && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool enabledValue = true;
        /// <summary>
        /// Setting this only stores the flag. Unity also calls OnEnable or OnDisable on the
        /// behaviour when the value changes on an active object.
        /// </summary>
        public bool enabled { get => enabledValue; set => enabledValue = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutine(this, null);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentValue;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value, true); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentValue) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
            if (p && p.gameObject.isPrefab) Engine.MakePrefab(gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform root => parentValue ? parentValue.root : this;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public bool IsChildOf(Transform p) => this == p || (parentValue && parentValue.IsChildOf(p));

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentValue ? parentValue.TransformPoint(q) : q;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentValue ? parentValue.InverseTransformPoint(p) : p;
            q = Quaternion.Inverse(localRotation) * (q - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }

        public Vector3 position
        {
            get => parentValue ? parentValue.TransformPoint(localPosition) : localPosition;
            set => localPosition = parentValue ? parentValue.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => parentValue ? parentValue.rotation * localRotation : localRotation;
            set => localRotation = parentValue ? Quaternion.Inverse(parentValue.rotation) * value : value;
        }
        public Vector3 lossyScale => parentValue ? Vector3.Scale(parentValue.lossyScale, localScale) : localScale;
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
    }
}
