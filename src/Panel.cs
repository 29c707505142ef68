/*
 * Base class for screens, shown and hidden by toggling the GameObject; subclasses override these
 * methods to add side effects.
 */
using UnityEngine;

public class Panel : MonoBehaviour {

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

}
