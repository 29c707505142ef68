/*
 * Places this object at a start position and scale, then Play moves and scales it linearly to the
 * end values over two seconds.
 */
using UnityEngine;
using DG.Tweening;

public class OpeningAni : MonoBehaviour {

    public Vector3 startPoint;
    public Vector3 startScale;
    public Vector3 endPoint;
    public Vector3 endScale;

    void Start()
    {
        transform.position = startPoint;
        transform.localScale = startScale;
    }

    public void Play()
    {
        transform.DOMove(endPoint, 2).SetEase(Ease.Linear);
        transform.DOScale(endScale, 2).SetEase(Ease.Linear);
    }
}
