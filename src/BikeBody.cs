/*
 * Forwards Unity's 2D collision and trigger entry callbacks to handlers that other code assigns to
 * the two public delegate fields.
 */
using UnityEngine;
using UnityEngine.Events;

public class BikeBody : MonoBehaviour {

    public UnityAction<Collision2D> onCollisionEnter;
    public UnityAction<Collider2D> onTriggerEnter;

    void OnCollisionEnter2D(Collision2D collision) {
        // Skipped when no handler is assigned, since invoking a null delegate throws.
        if (onCollisionEnter != null) {
            onCollisionEnter.Invoke(collision);
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (onTriggerEnter != null) {
            onTriggerEnter.Invoke(collision);
        }
    }
}
