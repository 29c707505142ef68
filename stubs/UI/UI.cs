// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Image, Text, Button, Toggle, ScrollRect and
// HorizontalLayoutGroup. Not the engine and no renderer: they keep what is set, and buttons and
// toggles fire their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>A click reaches onClick only while the button is active and interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on = true;

        /// <summary>Setting a new value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : Behaviour { }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing;

        /// <summary>Places the active children side by side from the left edge.</summary>
        public void SetLayoutHorizontal()
        {
            RectTransform rt = (RectTransform)transform;
            float x = -rt.sizeDelta.x / 2;
            for (int i = 0; i < rt.childCount; i++)
            {
                RectTransform child = (RectTransform)rt.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    child.anchoredPosition = new Vector2(x + child.sizeDelta.x / 2, 0);
                    x += child.sizeDelta.x + spacing;
                }
            }
        }
    }
}
