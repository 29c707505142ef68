/*
 * Tracks whether the pointer is held on a UI element and calls onPressed every frame while it is.
 * Releasing the pointer, leaving the element or disabling the object ends the hold.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LongPressButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityAction onPressed;

    public bool IsPressed { get; set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsPressed = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsPressed = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IsPressed = false;
    }

    void Update()
    {
        if (IsPressed && onPressed != null)
        {
            onPressed();
        }
    }

    /// <summary>
    /// Clears the flag so a hold cannot stay stuck on after the object is disabled and enabled
    /// again.
    /// </summary>
    void OnDisable()
    {
        IsPressed = false;
    }

}
