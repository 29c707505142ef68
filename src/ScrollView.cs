/*
 * Paged horizontal swiper: dragging moves the content directly, and releasing snaps it to a page.
 * Init counts the active children of contentTFM and stores one snap x-position per page, spaced by
 * the view's own width. OnBeginDrag records the pointer start and the nearest page. OnEndDrag
 * steps at most one page when the pointer has travelled past a threshold, then tweens to that page
 * and reports its index through onCenter. The drag handlers do nothing until Init has run.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ScrollView : MonoBehaviour, IEndDragHandler, IDragHandler, IBeginDragHandler
{
    public UnityAction<int> onCenter;
    public RectTransform contentTFM;
    public bool autoInit;

    /// <summary>
    /// Snap targets for contentTFM.anchoredPosition.x, one per active page: 0, -width, -2*width and
    /// so on.
    /// </summary>
    private List<float> points = new List<float>();
    /// <summary>
    /// Overwritten by Init with this RectTransform's actual width.
    /// </summary>
    private float width = 1920;
    private bool isInited = false;
    /// <summary>
    /// Current page index and its snap x, set in OnBeginDrag and possibly stepped in OnEndDrag.
    /// </summary>
    private int index;
    private float point;
    private Vector2 startPos;

    private void Start()
    {
        if(autoInit)
        {
            Init();
        }
    }

    public void Init()
    {
        isInited = true;

        width = (transform as RectTransform).rect.width;

        // Only active children count, so hidden pages get no snap point; e.g. 3 active children
        // with width 1920 give points 0, -1920, -3840.
        int childCount = 0;
        for(int i = 0, l = contentTFM.childCount; i < l; i++)
        {
            if(contentTFM.GetChild(i).gameObject.activeSelf)
            {
                childCount++;
            }
        }
        points.Clear();
        for(int i = 0; i < childCount; i++)
        {
            points.Add(i * -width);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isInited)
            return;

        // Stops any running snap tween so the drag starts from where the content is now.
        contentTFM.DOKill();
        startPos = eventData.position;
        // The page is taken from the current position, so a drag that interrupts a snap still
        // starts from the nearest page.
        FindClosestPos(contentTFM.anchoredPosition.x, out index, out point);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isInited)
            return;

        Vector2 pos = contentTFM.anchoredPosition;
        pos.x += eventData.delta.x;
        {
            // A very short tween per drag event, e.g. a 40-pixel delta lasts 0.01 s; killing first
            // keeps only the latest target.
            float duration = Mathf.Abs(eventData.delta.x) / 4000;
            contentTFM.DOKill();
            contentTFM.DOAnchorPos(pos, duration);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isInited)
            return;

        // Uses total pointer travel since OnBeginDrag: more than 200 pixels left goes to the next
        // page, more than 200 right to the previous one, and anything shorter snaps back to the
        // page found at drag start.
        float dis = eventData.position.x - startPos.x;

        if(dis < -200f)
        {
            // Clamped at the last page, so a swipe past the end just snaps back.
            if (index < points.Count - 1)
            {
                index++;
                point = points[index];
            }
        }
        else if(dis > 200f)
        {
            if (index > 0)
            {
                index--;
                point = points[index];
            }
        }

        contentTFM.DOKill();
        // onCenter fires only when the 0.2 s snap finishes; a new drag kills the tween first, so
        // no callback fires in that case.
        contentTFM.DOAnchorPosX(point, 0.2f)
            .OnComplete(() =>
            {
                if(onCenter != null)
                {
                    onCenter(index);
                }
            }
        );
    }

    /// <summary>
    /// Linear search for the point nearest currentPos, where ties keep the lower index; with no
    /// points it returns index 0 and position 0.
    /// </summary>
    private void FindClosestPos(float currentPos, out int idx, out float pos)
    {
        idx = 0;
        pos = 0;
        float minDis = float.PositiveInfinity;
        for (int i = 0; i < points.Count; i++)
        {
            float p = points[i];
            float dis = Mathf.Abs(p - currentPos);
            if (dis < minDis)
            {
                minDis = dis;
                pos = p;
                idx = i;
            }
        }
    }

    private Transform GetActiveChild(Transform parent, int index)
    {
        Transform ret = null;
        for (int i = 0, l = contentTFM.childCount; i < l; i++)
        {
            Transform child = contentTFM.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                index--;
                if (index == -1)
                {
                    ret = child;
                    break;
                }
            }
        }
        return ret;
    }
}
