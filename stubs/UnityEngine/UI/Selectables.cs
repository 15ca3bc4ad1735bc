// Stand-in for the Unity engine UI controls (UnityEngine.UI): Selectable, Button, Slider, Scrollbar
// and ScrollRect. A Button invokes onClick on a pointer click when active and interactable; the
// host presses it with ExecuteEvents (pointer down, up, click) as a touch would.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        // As in Unity, an enabled CanvasGroup above that is not interactable blocks interaction.
        public virtual bool IsInteractable()
        {
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
            {
                if (group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return _interactable;
        }

        // Unity only changes the pressed look here; the stand-in draws nothing.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }

        /// <summary>
        /// Unity ignores clicks from any button but the left. This stub checks no button, since its
        /// PointerEventData has none.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                _onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Unity's Slider also raises onValueChanged and can round to whole numbers. This stub has
    /// neither, so setting value or a limit only clamps and notifies nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable
    {
        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;

        public float minValue
        {
            get { return _minValue; }
            set { _minValue = value; this.value = _value; }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; this.value = _value; }
        }

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(value, _minValue, _maxValue); }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _value;
        [SerializeField] private ScrollEvent _onValueChanged = new ScrollEvent();

        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v != _value)
                {
                    _value = v;
                    _onValueChanged.Invoke(v);
                }
            }
        }

        public ScrollEvent onValueChanged
        {
            get { return _onValueChanged; }
        }
    }

    // Keeps the scroll position as normalized values (0 bottom, 1 top); the content is not moved.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private Vector2 _normalizedPosition = new Vector2(0f, 1f);
        [SerializeField] private ScrollRectEvent _onValueChanged = new ScrollRectEvent();

        public float verticalNormalizedPosition
        {
            get { return _normalizedPosition.y; }
            set
            {
                float v = Mathf.Clamp01(value);
                // Unity raises onValueChanged later, in LateUpdate, once the view has moved. This
                // stub raises it at once inside the setter.
                if (v != _normalizedPosition.y)
                {
                    _normalizedPosition.y = v;
                    _onValueChanged.Invoke(_normalizedPosition);
                }
            }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
        }
    }
}
