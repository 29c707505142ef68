/*
 * Plays a frame animation on a SpriteRenderer by tweening an integer index from 0 to the last
 * frame with DOTween and assigning the matching sprite on each update. Enabling the component
 * starts playback when isStartPlay is set. Disabling it kills the tween and shows the first frame.
 */
using UnityEngine;
using DG.Tweening;

public class TweenSprite : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer render;
    public float duration = 1f;
    public int loop = -1;
    public bool isStartPlay = true;

    private Tween m_Tween;

    public void Play()
    {
        int i = 0;
        // The last index is the tween's end value, so with a duration of 1 and 5 sprites each
        // frame shows for about a fifth of a second.
        int len = this.sprites.Length - 1;
        m_Tween = DOTween.To(() => i, (int p) =>
        {
            i = p;
            render.sprite = sprites[i];
        }, len, duration).SetEase(Ease.Linear).SetLoops(loop, LoopType.Restart);
    }

    public void Stop()
    {
        if (m_Tween != null)
        {
            // Kill(false) stops the tween without jumping to its end; the sprite is then reset to
            // frame 0 explicitly.
            m_Tween.Kill(false);
        }
        render.sprite = sprites[0];
    }

    public void Pause()
    {
        m_Tween.Pause();
    }

    public void Resume()
    {
        // A fresh tween is created only when none has been made yet; otherwise a paused tween
        // resumes.
        if (m_Tween == null)
        {
            this.Play();
        } else
        {
            if (!m_Tween.IsPlaying())
            {
                m_Tween.Play();
            }
        }
    }

    private void OnEnable()
    {
        if (isStartPlay)
        {
            Play();
        }
    }

    private void OnDisable()
    {
        Stop();
    }
}
