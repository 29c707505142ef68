/*
 * One stage button: its properties store the stage id, star count and lock flag and update the
 * label, star images and lock icon to match. A click passes the cell to onclick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class StageCell : MonoBehaviour, IPointerClickHandler
{
    public Text textId;
    public Image imageLock;
    public Image[] stars;

    public UnityAction<StageCell> onclick;

    private int stageId;
    private int star;
    private bool isLocked;

    public void OnPointerClick(PointerEventData eventData)
    {
        if(onclick != null)
        {
            onclick(this);
        }
    }

    public int StageId { get { return stageId; } set { stageId = value; textId.text = stageId.ToString(); } }

    /// <summary>
    /// Needs at least three star images; e.g. Star = 2 shows the first two and hides the third.
    /// </summary>
    public int Star { get { return star; } set { star = value; stars[0].enabled = star > 0; stars[1].enabled = star > 1; stars[2].enabled = star > 2; } }

    /// <summary>
    /// A locked cell shows the lock image in place of its number.
    /// </summary>
    public bool IsLocked { get { return isLocked; } set { isLocked = value; imageLock.enabled = isLocked; textId.enabled = !isLocked; } }
}
