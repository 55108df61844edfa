/*
 * Stand-in for the Unity engine: UnityEngine.EventSystems. A click (EngineHost's "click PATH")
 * raycasts as Unity does: under the pointer of object X are X, its ancestors, and any active
 * graphic drawn later (a nested canvas that overrides sorting draws by its sortingOrder) whose rect
 * covers the whole canvas (an open popup's mask, the tutorial overlay). The topmost gets pointer
 * down, up and click, each going to the nearest object, from it up through its ancestors, that
 * handles it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>Every object under the pointer, topmost first.</summary>
        internal readonly List<GameObject> hits;

        internal PointerEventData(List<GameObject> hits)
        {
            this.hits = hits;
        }

        public RaycastResult pointerCurrentRaycast
        {
            get { return new RaycastResult { gameObject = hits[0] }; }
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem system;

        public static EventSystem current
        {
            // Never null here: the first read builds an EventSystem with new, whereas Unity's
            // current is null until an EventSystem component is enabled in the scene.
            get { return system ?? (system = new EventSystem()); }
        }

        /// <summary>
        /// The pointer position plays no part: this copies the list Raycast built for the clicked
        /// object, whereas Unity asks every raycaster to hit-test the pointer position.
        /// </summary>
        public void RaycastAll(PointerEventData eventDataFromPointer, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject go in eventDataFromPointer.hits)
            {
                raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }

        /// <summary>What lies under the pointer of target, topmost first; the first is hit.</summary>
        internal static List<GameObject> Raycast(GameObject target)
        {
            List<GameObject> drawn = new List<GameObject>();
            foreach (GameObject root in Engine.roots)
            {
                Collect(root, drawn);
            }
            drawn = drawn.OrderBy(SortingOrder).ToList();
            List<GameObject> hits = new List<GameObject>();
            for (int i = drawn.Count - 1; i > drawn.IndexOf(target); i--)
            {
                if (Covers(drawn[i]))
                {
                    hits.Add(drawn[i]);
                }
            }
            // The target and all its ancestors count as hit even with no graphic, whereas Unity's
            // GraphicRaycaster hits only active graphics that have raycastTarget set and contain
            // the point.
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                hits.Add(t.gameObject);
            }
            return hits;
        }

        private static void Collect(GameObject go, List<GameObject> drawn)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            drawn.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.gameObject, drawn);
            }
        }

        /// <summary>
        /// The sortingOrder of the canvas go draws on: the nearest that overrides sorting, else the root.
        /// </summary>
        private static int SortingOrder(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && (canvas.overrideSorting || t.parent == null))
                {
                    return canvas.sortingOrder;
                }
            }
            return 0;
        }

        private static bool Covers(GameObject go)
        {
            UI.Graphic graphic = null;
            foreach (Component c in go.m_Components)
            {
                if (c is UI.Graphic g && g.enabled && !c.m_Destroyed)
                {
                    graphic = g;
                }
            }
            if (graphic == null)
            {
                return false;
            }
            Vector3[] mine = new Vector3[4], canvas = new Vector3[4];
            ((RectTransform)go.transform).GetWorldCorners(mine);
            ((RectTransform)go.transform.root).GetWorldCorners(canvas);
            return mine[0].x <= canvas[0].x + 0.5f && mine[0].y <= canvas[0].y + 0.5f && mine[2].x >= canvas[2].x - 0.5f && mine[2].y >= canvas[2].y - 0.5f;
        }

        internal static void Click(GameObject target)
        {
            PointerEventData data = new PointerEventData(Raycast(target));
            GameObject hit = data.hits[0];
            ExecuteEvents.ExecuteHierarchy(hit, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(hit, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(hit, data, ExecuteEvents.pointerClickHandler);
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);

        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component c in target.m_Components.ToArray())
            {
                if (c is T handler && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    handled = true;
                    try
                    {
                        functor(handler, eventData);
                    }
                    catch (Exception e)
                    {
                        Engine.ReportException(e);
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// Returns nothing, whereas Unity's public ExecuteHierarchy returns the object that handled
        /// the event, or null.
        /// </summary>
        internal static void ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, functor))
                {
                    return;
                }
            }
        }
    }
}
