/*
 * Stand-in for the Unity engine (UnityEngine.dll): the object model. GameObjects hold components
 * and a RectTransform, form a hierarchy of scene roots and children, and fire Awake, OnEnable and
 * OnDisable as they are added, activated and deactivated. Destroy takes effect at the end of the
 * frame, after which the object compares == null. Objects of a prefab made on first use create a
 * missing child on Find or GetChild and add the component that GetComponent asks for.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                Engine.SetKept(go.transform.root.gameObject, true);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            // A null original throws NullReferenceException here, as does any original that is
            // neither a GameObject nor a Component, whereas Unity throws ArgumentException on null
            // and clones other objects such as ScriptableObjects.
            if (original is GameObject go)
            {
                return Engine.Clone(go) as T;
            }
            Component c = original as Component;
            GameObject clone = Engine.Clone(c.gameObject);
            return clone.m_Components[c.gameObject.m_Components.IndexOf(c)] as T;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>Part of a prefab asset: outside every scene, never active.</summary>
        internal bool m_Asset;
        /// <summary>Kept across scene loads (DontDestroyOnLoad).</summary>
        internal bool m_Kept;
        /// <summary>Made on first use: Find and GetChild create missing children.</summary>
        internal bool m_Auto;
        /// <summary>Made on first use and not listed in a view file: GetComponent adds what is missing.</summary>
        internal bool m_AutoComponents;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_Asset = asset;
            // Every object gets a RectTransform, even one made outside a canvas, whereas Unity
            // gives a new GameObject a plain Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed || m_Asset)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return parent == null ? Engine.roots.Contains(this) : parent.m_GameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this returns silently, whereas Unity throws
            // MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActivationChanged(this, before);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            if (m_AutoComponents && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return AddComponent(type);
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T found = FindInChildren<T>(this);
            if (found == null && m_Auto && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                // The label of a button made on first use is its first child.
                return m_Transform.GetChild(0).gameObject.GetComponent<T>();
            }
            return found;
        }

        private static T FindInChildren<T>(GameObject go)
        {
            // The object itself is searched even when inactive, whereas Unity returns a component
            // only from an active GameObject, self included.
            foreach (Component c in go.m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_GameObject.activeInHierarchy)
                {
                    T found = FindInChildren<T>(child.m_GameObject);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.FillEvents(c);
            Engine.Register(c);
            if (activeInHierarchy)
            {
                Engine.Awake(c);
                Engine.Enable(c);
            }
            return c;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject == null ? null : m_GameObject.m_Transform; }
        }

        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set
            {
                if (m_GameObject == null)
                {
                    base.name = value;
                }
                else
                {
                    m_GameObject.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.activeInHierarchy && Engine.IsAwake(this))
                {
                    if (value)
                    {
                        Engine.Enable(this);
                    }
                    else
                    {
                        Engine.Disable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopAllCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            // World position is the sum of local positions, and parent scale and rotation are
            // ignored, whereas Unity transforms localPosition by the parent's full matrix.
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        /// <summary>
        /// Internal here, whereas Unity's Transform.lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z);
            }
        }

        public Transform GetChild(int index)
        {
            while (m_GameObject.m_Auto && index >= m_Children.Count)
            {
                Engine.CreateChild(this, m_Children.Count == 0 ? "Text" : "Child" + m_Children.Count);
            }
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("GetChild(" + index + "): the transform has " + m_Children.Count + " children");
            }
            return m_Children[index];
        }

        /// <summary>A relative path of child names; inactive children count too.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    if (!current.m_GameObject.m_Auto)
                    {
                        return null;
                    }
                    next = Engine.CreateChild(current, part);
                }
                current = next;
            }
            return current;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            GameObject go = m_GameObject;
            bool before = go.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(go);
            }
            m_Parent = p;
            if (p == null)
            {
                if (!go.m_Asset)
                {
                    Engine.roots.Add(go);
                }
            }
            else
            {
                p.m_Children.Add(this);
                Engine.SetKept(go, p.m_GameObject.m_Kept);
            }
            // Only position is kept in world space and localScale is left as is, whereas Unity
            // also adjusts local scale and rotation so the world values stay.
            if (worldPositionStays)
            {
                position = world;
            }
            Engine.ActivationChanged(go, before);
        }

        private List<Transform> Siblings
        {
            get
            {
                if (m_Parent != null)
                {
                    return m_Parent.m_Children;
                }
                List<Transform> list = new List<Transform>();
                foreach (GameObject r in Engine.roots)
                {
                    list.Add(r.m_Transform);
                }
                return list;
            }
        }

        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null)
            {
                Engine.roots.Remove(m_GameObject);
                Engine.roots.Insert(Math.Clamp(index, 0, Engine.roots.Count), m_GameObject);
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>Anchors sit at the parent's centre, so this is the local position.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            // The pivot is always the centre, whereas Unity offsets rect by the pivot, so that x
            // is -pivot.x * width.
            get { return new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y); }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 p = position;
            Vector3 s = lossyScale;
            float w = m_SizeDelta.x * s.x / 2, h = m_SizeDelta.y * s.y / 2;
            fourCornersArray[0] = new Vector3(p.x - w, p.y - h, p.z);
            fourCornersArray[1] = new Vector3(p.x - w, p.y + h, p.z);
            fourCornersArray[2] = new Vector3(p.x + w, p.y + h, p.z);
            fourCornersArray[3] = new Vector3(p.x + w, p.y - h, p.z);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
