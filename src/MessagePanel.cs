/*
 * Shows a text message and hides itself when the player clicks anywhere on the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MessagePanel : Panel, IPointerClickHandler
{
    public Text content;

    public void OnPointerClick(PointerEventData eventData)
    {
        Hide();
    }

    public void Show(string s)
    {
        // Activates the object directly instead of calling the virtual Show, so subclass overrides
        // of Show do not run here.
        gameObject.SetActive(true);
        content.text = s;
    }
}
