/*
 * On Start, sets a UI Graphic to beginColor and then tweens it linearly to endColor with DOTween,
 * using the delay and loop settings; it falls back to a Graphic on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenColor : MonoBehaviour
{
    public Graphic g;
    public Color beginColor;
    public Color endColor;
    public float duration = 1f;
    public float delay;
    /// <summary>
    /// Passed to DOTween's SetLoops, where -1 loops forever.
    /// </summary>
    public int loop = 1;
    public LoopType loopType;

    void Start()
    {
        if (!g)
        {
            g = GetComponent<Graphic>();
        }
        if (g)
        {
            g.color = beginColor;
            g.DOColor(endColor, duration).SetEase(Ease.Linear).SetDelay(delay).SetLoops(loop, loopType);
        }
    }

}
