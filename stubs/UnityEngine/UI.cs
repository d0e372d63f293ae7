// Stand-in for the Unity engine: the UnityEngine.UI components; nothing is drawn.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, MiddleLeft }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Outline : MonoBehaviour { }

    // Places its active children in cells, row by row from the upper left, as the layout rebuild
    // does each frame; automatic navigation then finds a child's neighbours by these positions.
    public class GridLayoutGroup : MonoBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount }

        public Vector2 cellSize = new Vector2(100, 100);
        public Constraint constraint;
        public int constraintCount = 2;

        void LateUpdate()
        {
            // There is no width to fill here, so a flexible grid is one row.
            int columns = constraint == Constraint.FixedColumnCount ? constraintCount : int.MaxValue;
            int cell = 0;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                child.localPosition = new Vector3(cell % columns * cellSize.x, -(cell / columns) * cellSize.y);
                cell++;
            }
        }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
    }

    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler
    {
        public bool interactable = true;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };
        public SpriteState spriteState;

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Any pointer button selects here, while Unity's Selectable ignores presses of buttons
            // other than the left one.
            if (interactable && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }

        public Selectable FindSelectableOnUp() { return Find(navigation.selectOnUp, 0, 1); }

        public Selectable FindSelectableOnDown() { return Find(navigation.selectOnDown, 0, -1); }

        public Selectable FindSelectableOnLeft() { return Find(navigation.selectOnLeft, -1, 0); }

        public Selectable FindSelectableOnRight() { return Find(navigation.selectOnRight, 1, 0); }

        // Explicit navigation gives its target; otherwise the nearest active selectable in that direction, by position.
        Selectable Find(Selectable explicitTarget, float dx, float dy)
        {
            // Horizontal and Vertical modes still search in every direction here, and None does
            // too, while Unity returns null for a direction the mode does not allow.
            if (navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
            Selectable best = null;
            float bestScore = 0;
            Vector3 me = transform.position;
            foreach (Selectable s in FindObjectsOfType<Selectable>())
            {
                if (s == this || !s.interactable || !s.enabled || s.navigation.mode == Navigation.Mode.None) continue;
                Vector3 p = s.transform.position - me;
                float dot = dx * p.x + dy * p.y;
                if (dot <= 0) continue;
                float score = dot / (p.x * p.x + p.y * p.y + p.z * p.z);
                if (score > bestScore)
                {
                    bestScore = score;
                    best = s;
                }
            }
            return best;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && interactable) isOn = !m_IsOn;
        }
    }

    public class InputField : Selectable, IPointerClickHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }

        public class SubmitEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        // Nothing to draw: focus is the EventSystem's selection.
        public void ActivateInputField() { }

        /// <summary>
        /// A click does nothing in this stub, while Unity's InputField starts editing on a click.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// This is a plain unclamped field, while Unity's Slider.value is a property kept between
        /// minValue and maxValue that raises onValueChanged.
        /// </summary>
        public float value;
    }
}
