/*
 * Guide screen whose OK button stays disabled for two seconds after Start and then hides the panel
 * when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuidePanel : Panel
{
    public Button buttonOK;

    void Start()
    {
        buttonOK.interactable = false;
        buttonOK.onClick.AddListener(ButtonOK_Click);

        // The delay makes the player see the guide before they can dismiss it.
        DOVirtual.DelayedCall(2f, delegate () {
            this.buttonOK.interactable = true;
        });
    }

    void ButtonOK_Click()
    {
        Hide();
    }
}
