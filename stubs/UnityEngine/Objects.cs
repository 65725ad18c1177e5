// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour and
// the Transform hierarchy, with activation, the OnEnable/OnDisable messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;
        public virtual string name { get => m_name; set => m_name = value; }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return go.clone(null) as T;
            if (original is Component c) return c.gameObject.clone(null).GetComponent(c.GetType()) as T;
            throw new NotSupportedException("Instantiate " + typeof(T));
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.destroy();
            else if (obj is Component c) c.destroyComponent();
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            EngineLoop.behaviours.FirstOrDefault(b => !b.destroyed && type.IsInstanceOfType(b) && b.gameObject.activeInHierarchy);

        public override string ToString() => name;

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<IDisposable> disposeOnDestroy = new List<IDisposable>();
        bool m_active = true;
        public Transform transform { get; }

        public GameObject() : this("GameObject") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            attach(transform);
        }

        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy) activationChanged(!was);
        }

        internal void activationChanged(bool nowActive)
        {
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed)
                    EngineLoop.send(mb, nowActive ? "OnEnable" : "OnDisable");
            }
            foreach (var child in transform.children.ToArray())
            {
                if (child.gameObject.m_active) child.gameObject.activationChanged(nowActive);
            }
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            attach(c);
            return c;
        }

        void attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
        }

        internal void destroy()
        {
            if (destroyed) return;
            if (activeInHierarchy) activationChanged(false);
            foreach (var child in transform.children.ToArray()) child.gameObject.destroy();
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            foreach (var d in disposeOnDestroy) d.Dispose();
            transform.SetParent(null);
            EngineLoop.behaviours.RemoveAll(b => b.gameObject == this);
        }

        /// <summary>Copies this object, its components (field by field) and its children.</summary>
        internal GameObject clone(Transform parent)
        {
            var map = new Dictionary<object, object>();
            var copy = cloneTree(map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component src && !(src is Transform)) copyFields(src, (Component)pair.Value, map);
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        GameObject cloneTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { m_active = m_active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components)
            {
                if (c is Transform) continue;
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (var child in transform.children)
            {
                child.gameObject.cloneTree(map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static void copyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(src);
                    if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                    f.SetValue(dst, v);
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal virtual void destroyComponent()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) EngineLoop.send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.startCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.stopCoroutine(routine);

        internal override void destroyComponent()
        {
            base.destroyComponent();
            EngineLoop.behaviours.Remove(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.children.IndexOf(this);

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value + m_parent.position * -1f;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (was != gameObject.activeInHierarchy) gameObject.activationChanged(!was);
        }

        /// <summary>Finds a descendant by a path of names, such as "Background/Checkmark".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
    }
}
