/*
 * Stand-in for the Unity engine: UnityEngine.UI. Graphics keep what is set on them (nothing is
 * drawn); Image.fillAmount clamps to [0,1]; a Button invokes onClick on a click while it is active
 * and interactable under its CanvasGroups; Toggle.isOn and Scrollbar.value fire onValueChanged when
 * they change; the layout components lay nothing out.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            // Makes and keeps a new blank Material when none is set, where Unity returns the
            // graphic's default material.
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1;
        [SerializeField]
        internal bool m_Filled;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                m_FillAmount = Mathf.Clamp01(value);
                m_Filled = true;
            }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>Interactable, and so is every CanvasGroup above it.</summary>
        internal bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            // Checks every CanvasGroup up to the root; this stub has no ignoreParentGroups, which
            // in Unity stops the walk.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = null;
                foreach (Component c in t.gameObject.m_Components)
                {
                    group = c as CanvasGroup ?? group;
                }
                if (group != null && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField]
        private bool m_IsOn = true;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value != v)
                {
                    m_Value = v;
                    m_OnValueChanged.Invoke(v);
                }
            }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public class ScrollEvent : UnityEvent<float>
        {
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Empty, so sizes stay as set, unlike Unity, which resizes the rect to its content.
        /// </summary>
        public virtual void SetLayoutVertical()
        {
        }
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Empty, so children keep their positions, unlike Unity, which arranges them in a column.
        /// </summary>
        public virtual void SetLayoutVertical()
        {
        }
    }
}
