/*
 * Stand-in for the Unity engine: the runtime behind the object model. It keeps the scene roots,
 * sends the messages a behaviour declares (found by name on its runtime type, most-derived first,
 * any access), runs fixed frames of 1/30 s of game time (Start, Update, coroutines, then the
 * destroys and scene load of that frame), deep-clones objects for Instantiate and loads scenes
 * through the builders the host registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Each frame here moves game time on by exactly 1/30 s, so Time.time at frame n is n/30
        /// (frame 30 starts at 1.0 s); in Unity the step follows the real frame rate and varies.
        /// </summary>
        internal const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static int frameCount;
        internal static bool inFrame;
        internal static bool quit;

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Action> frameActions = new List<Action>();
        private static string pendingScene;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
            {
                DestroyNow(go);
            }
            roots.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            awoken.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            frameActions.Clear();
            sceneBuilders.Clear();
            pendingScene = null;
            frameCount = 0;
            Time.time = 0;
            quit = false;
            Input.keysDown.Clear();
            Input.keysNext.Clear();
        }

        internal static void ReportException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.Error.WriteLine("Exception: " + e);
        }

        #region messages

        private static MethodInfo FindMessage(Type type, string message, Type[] args)
        {
            lock (messages)
            {
                if (messages.TryGetValue((type, message), out MethodInfo found))
                {
                    return found;
                }
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                    if (found != null)
                    {
                        break;
                    }
                }
                messages[(type, message)] = found;
                return found;
            }
        }

        internal static bool HasMessage(Component c, string message)
        {
            return FindMessage(c.GetType(), message, Type.EmptyTypes) != null;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            Type[] types = new Type[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                types[i] = args[i].GetType();
            }
            MethodInfo m = FindMessage(c.GetType(), message, types);
            if (m == null)
            {
                return;
            }
            // An exception thrown by a message is written to the standard error stream and the
            // frame goes on; Unity reports it in its own console log instead.
            try
            {
                m.Invoke(c, args);
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }

        /// <summary>Sends a message to every live behaviour of the scenes (OnApplicationFocus).</summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.m_Destroyed && b.isActiveAndEnabled)
                {
                    Send(b, message, args);
                }
            }
        }

        #endregion

        #region life cycle

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
        }

        /// <summary>Serialized UnityEvent fields are never null, as Unity's serializer makes them.</summary>
        internal static void FillEvents(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null)
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        internal static bool IsAwake(Component c)
        {
            return awoken.Contains(c);
        }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour) || !awoken.Add(c))
            {
                return;
            }
            Send(c, "Awake");
            if (HasMessage(c, "Start"))
            {
                pendingStart.Add((MonoBehaviour)c);
            }
        }

        internal static void Enable(Component c)
        {
            if (c is MonoBehaviour b && b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                Send(c, "OnEnable");
            }
        }

        internal static void Disable(Component c)
        {
            if (c is MonoBehaviour b && awoken.Contains(c))
            {
                Send(b, "OnDisable");
            }
        }

        /// <summary>Fires what a change of activeInHierarchy means for go and its subtree.</summary>
        internal static void ActivationChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now)
            {
                return;
            }
            if (now)
            {
                Activate(go);
            }
            else
            {
                Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!c.m_Destroyed)
                {
                    Awake(c);
                    Enable(c);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.activeInHierarchy)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(child.m_GameObject);
                }
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b && !c.m_Destroyed)
                {
                    StopAllCoroutines(b);
                    if (b.enabled)
                    {
                        Disable(b);
                    }
                }
            }
        }

        internal static void SetKept(GameObject go, bool kept)
        {
            go.m_Kept = kept;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                SetKept(child.m_GameObject, kept);
            }
        }

        internal static Transform CreateChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name, parent.m_GameObject.m_Asset);
            go.m_Auto = true;
            go.m_AutoComponents = true;
            go.transform.SetParent(parent, false);
            return go.m_Transform;
        }

        #endregion

        #region destroy

        /// <summary>
        /// Unity always defers Destroy until after the current frame's update loop; this stub
        /// defers it only while a frame is running and destroys at once when called between frames.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj) || destroyQueue.Contains(obj))
            {
                return;
            }
            destroyQueue.Add(obj);
            if (!inFrame)
            {
                FlushDestroys();
            }
        }

        private static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj is GameObject go)
                {
                    DestroyNow(go);
                }
                else if (obj is Component c)
                {
                    DestroyComponent(c);
                }
                else if (obj != null)
                {
                    obj.m_Destroyed = true;
                }
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                Deactivate(go);
            }
            DestroyTree(go);
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            roots.Remove(go);
        }

        private static void DestroyTree(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components.ToArray())
            {
                Finish(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
        }

        private static void Finish(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            if (c is MonoBehaviour b)
            {
                StopAllCoroutines(b);
                if (awoken.Contains(c))
                {
                    Send(c, "OnDestroy");
                }
                behaviours.Remove(b);
                pendingStart.Remove(b);
                awoken.Remove(c);
            }
            c.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            // Destroying a Transform is ignored here without a word, where Unity logs an error
            // instead.
            if (c.m_Destroyed || c is Transform)
            {
                return;
            }
            if (c is Behaviour b && b.enabled && c.gameObject != null && c.gameObject.activeInHierarchy)
            {
                Disable(c);
            }
            Finish(c);
            c.gameObject?.m_Components.Remove(c);
        }

        #endregion

        #region instantiate

        private static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Public fields and [SerializeField] ones, of the type and its bases.</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            lock (serializedFields)
            {
                if (serializedFields.TryGetValue(type, out List<FieldInfo> list))
                {
                    return list;
                }
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        {
                            list.Add(f);
                        }
                    }
                }
                serializedFields[type] = list;
                return list;
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    foreach (FieldInfo f in SerializedFields(c.GetType()))
                    {
                        f.SetValue(pair.Value, CopyValue(f.FieldType, f.GetValue(c), map));
                    }
                    FillEvents((Component)pair.Value);
                }
            }
            clone.m_Transform.position = original.m_Transform.position;
            roots.Add(clone);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c)
                {
                    Register(c);
                }
            }
            if (clone.activeInHierarchy)
            {
                Activate(clone);
            }
            return clone;
        }

        private static GameObject CloneTree(GameObject original, GameObject parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name, true);
            go.m_Asset = false;
            go.m_ActiveSelf = original.m_ActiveSelf;
            go.m_Auto = original.m_Auto;
            go.m_AutoComponents = original.m_AutoComponents;
            map[original] = go;
            map[original.m_Transform] = go.m_Transform;
            foreach (Component c in original.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(go.m_Transform);
            }
            foreach (Transform child in original.m_Transform.m_Children)
            {
                CloneTree(child.m_GameObject, go, map);
            }
            return go;
        }

        /// <summary>
        /// A serialized field of a reference type not handled below, such as a public Dictionary,
        /// is set to null in the clone, where Unity skips it and leaves the value the clone's own
        /// field initializer gave.
        /// </summary>
        private static object CopyValue(Type type, object value, Dictionary<Object, Object> map)
        {
            // A null list, array or serializable class stays null in the clone; Unity's serializer
            // has no null for these and gives the clone an empty list or array or a new instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Events.UnityEventBase)
            {
                // The clone's event starts with no listeners, where Unity's Instantiate copies the
                // persistent listeners set in the Inspector (listeners added at run time are lost
                // in both).
                return Activator.CreateInstance(value.GetType());
            }
            if (value is string || type.IsPrimitive || type.IsEnum || type.IsValueType)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetType().GetElementType(), array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(type.GetGenericArguments()[0], item, map));
                }
                return copy;
            }
            // Only the public fields of a serializable class are copied; Unity also copies its
            // [SerializeField] private fields, which here keep whatever the constructor gave them.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !(value is IEnumerable))
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    f.SetValue(copy, CopyValue(f.FieldType, f.GetValue(value), map));
                }
                return copy;
            }
            // Unity serializes no other reference types.
            return null;
        }

        #endregion

        #region coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("StartCoroutine: '" + owner.name + "' is not active in the scene, so the routine does not run");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null)
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            for (int i = coroutines.Count - 1; i >= 0; i--)
            {
                if (coroutines[i].owner == owner)
                {
                    coroutines[i].done = true;
                    coroutines.RemoveAt(i);
                }
            }
        }

        private static void Step(Coroutine co)
        {
            co.lastStep = frameCount;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                ReportException(e);
                more = false;
            }
            if (!more)
            {
                StopCoroutine(co);
                return;
            }
            object current = co.routine.Current;
            if (current is IEnumerator nested && !(current is CustomYieldInstruction))
            {
                current = StartCoroutine(co.owner, nested);
            }
            co.wait = current;
            co.waitStart = Time.time;
        }

        private static bool Ready(Coroutine co)
        {
            if (co.lastStep == frameCount)
            {
                return false;
            }
            switch (co.wait)
            {
                case WaitForSeconds w:
                    return Time.time >= co.waitStart + w.seconds - 0.0001f;
                case Coroutine other:
                    return other.done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }

        #endregion

        #region frames and scenes

        /// <summary>Runs an action at the start of the next frame, before Update (the input of that frame).</summary>
        internal static void AtNextFrame(Action action)
        {
            frameActions.Add(action);
        }

        internal static void RunFrame()
        {
            inFrame = true;
            Time.time = frameCount * FrameTime;
            Input.keysDown.Clear();
            Input.keysDown.UnionWith(Input.keysNext);
            Input.keysNext.Clear();
            foreach (Action action in frameActions.ToArray())
            {
                frameActions.Remove(action);
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    ReportException(e);
                }
            }
            foreach (MonoBehaviour b in pendingStart.ToArray())
            {
                if (!b.m_Destroyed && b.isActiveAndEnabled)
                {
                    pendingStart.Remove(b);
                    Send(b, "Start");
                }
            }
            // A frame sends only Start and Update; Unity also sends FixedUpdate and LateUpdate,
            // which no behaviour receives from these frames.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.m_Destroyed && b.isActiveAndEnabled && !pendingStart.Contains(b) && HasMessage(b, "Update"))
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && Ready(co))
                {
                    Step(co);
                }
            }
            FlushDestroys();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
                FlushDestroys();
            }
            frameCount++;
            inFrame = false;
        }

        internal static void LoadScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Console.Error.WriteLine("LoadScene: no scene named '" + name + "' is built here");
                return;
            }
            // Unity loads the scene on the next frame; here a load asked during a frame happens at
            // that frame's end, after its destroys, and one asked between frames happens at once.
            if (inFrame)
            {
                pendingScene = name;
            }
            else
            {
                LoadSceneNow(name);
            }
        }

        private static void LoadSceneNow(string name)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.m_Kept)
                {
                    DestroyNow(go);
                }
            }
            sceneBuilders[name]();
        }

        #endregion
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object wait;
        internal float waitStart;
        internal int lastStep;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }
}
