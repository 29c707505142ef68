/*
 * Ties a bike GameObject to its TweenSprite animation and to the sound manager. The animation
 * methods forward to the TweenSprite fetched in Start, so they must not run before it. Crash turns
 * the rider into a free physics body and hides the bike; touching a Flag trigger calls onFinish
 * and then stops the animation.
 */
using UnityEngine;
using UnityEngine.Events;

public class BikeController : MonoBehaviour
{
    public float maxPower;

    public float maxAcceleration;

    public float maxBreaking;
    private TweenSprite bikeAni;

    public Transform bodyTFM;
    public Transform frontWheelTFM;
    public Transform backWheelTFM;
    public Rigidbody2D man;
    public string openingClip = "openning1";
    public UnityAction onFinish;

    void Start()
    {
        bikeAni = GetComponent<TweenSprite>();

    }

    public void PlayAudio()
    {
        AudioManager.PlaySound(openingClip);
    }

    public void AniStart() {
        bikeAni.Play();
    }

    public void AniPause()
    {
        bikeAni.Pause();
    }

    public void AniResume()
    {
        bikeAni.Resume();
    }

    public void AniEnd()
    {
        bikeAni.Stop();
    }

    /// <summary>
    /// The rider is unparented before being launched with a force and a spin; the bike sprite
    /// becomes fully transparent and its own Rigidbody2D stops simulating.
    /// </summary>
    public void Crash()
    {
        man.gameObject.SetActive(true);
        man.transform.SetParent(null);
        man.AddForce(new Vector2(50, 50));
        man.angularVelocity = 360f;
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        GetComponent<Rigidbody2D>().simulated = false;

        bikeAni.Stop();
        AudioManager.PlaySound("destroy");
        AudioManager.PlaySound("fail");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Flag"))
        {
            if (onFinish != null)
            {
                onFinish.Invoke();
            }
            AniEnd();
        }
    }
}
