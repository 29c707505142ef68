/*
 * Tracks whether a wheel's 2D collider touches anything: any contact sets OnRoad, any exit clears
 * it until the next Stay.
 */
using UnityEngine;

public class WheelState : MonoBehaviour
{
    public bool OnRoad { get; private set; }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        OnRoad = true;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        OnRoad = true;
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        OnRoad = false;
    }
}
