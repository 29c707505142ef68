/*
 * Computes a damped spring force between two Body2D objects and applies it to them. It reuses
 * preallocated Vector2D scratch fields, so no vectors are created per call. Both Apply overloads
 * call CalculateForce, which fills the shared auxForce field and returns that same field, so a
 * result only holds until the next call on this instance.
 */
using UnityEngine;

public class SpringShockAbsorber
{
    private float c;
    private float k;
    private float distEquilibrium;

    private Vector2D auxDeltaPos = new Vector2D();
    private Vector2D auxDeltaPos_DiffEq = new Vector2D();
    private Vector2D auxDeltaPos_Eq = new Vector2D();
    private Vector2D auxDeltaVel = new Vector2D();
    private Vector2D auxForce = new Vector2D();
    private Vector2D auxForceC = new Vector2D();
    private Vector2D auxForceK = new Vector2D();
    private Vector2D auxProjection = new Vector2D();

    public SpringShockAbsorber(float k, float c, float d)
    {
        this.k = k;
        this.c = c;
        this.distEquilibrium = d;
    }

    private Vector2D CalculateForce(Body2D b1, Body2D b2)
    {
        this.auxDeltaPos.Set(b2.position).Sub(b1.position);
        // Scales the separation vector to length distEquilibrium, so the next line gives the
        // stretch past the rest length; the bodies must not share a position, because the
        // magnitude divides here.
        this.auxDeltaPos_Eq.Set(this.auxDeltaPos).Mult(this.distEquilibrium / this.auxDeltaPos.Magnitude());
        this.auxDeltaPos_DiffEq.Set(this.auxDeltaPos).Sub(this.auxDeltaPos_Eq);

        // Worked example: b1 at (0,0), b2 at (3,0) and d = 2 give a separation of (3,0), a rest
        // vector of (2,0) and a stretch of (1,0), so the spring force on b2 is (-k,0), pulling it
        // back toward b1.
        auxForceK.Set(auxDeltaPos_DiffEq).Mult(-k);
        auxDeltaVel.Set(b2.velocity).Sub(b1.velocity).Projection_MemoryOptimized(auxDeltaPos, auxProjection);
        // Damping comes from the relative velocity's component along the separation, as
        // Projection_MemoryOptimized computes it, scaled by -c so it opposes the two bodies
        // closing or parting.
        this.auxForceC.Set(this.auxDeltaVel.Projection_MemoryOptimized(this.auxDeltaPos, this.auxProjection)).Mult(-c);

        auxForce.Set(auxForceK).Add(auxForceC);
        return auxForce;
    }

    public float Apply(Body2D b1, Body2D b2, float dt)
    {
        this.auxForce.Set(this.CalculateForce(b1, b2));
        b2.ApplyForce(this.auxForce, dt);
        // b1 gets the same force negated, so the two bodies receive equal and opposite pushes; the
        // returned magnitude is the size of that force.
        this.auxForce.Mult(-1);
        b1.ApplyForce(this.auxForce, dt);
        return this.auxForce.Magnitude();
    }

    public float Apply(Body2D dynamicBody, Body2D fixedBody, Vector2D fixedBodyNormal, float dt)
    {
        this.auxForce.Set(this.CalculateForce(dynamicBody, fixedBody));
        // The magnitude is read before the projection, so the return value reports the full spring
        // force rather than its part along the normal.
        var mag = this.auxForce.Magnitude();

        this.auxForce.Projection_MemoryOptimized(fixedBodyNormal, this.auxProjection).Mult(-1);
        // Only the dynamic body is pushed; the fixed body receives no force.
        dynamicBody.ApplyForce(this.auxForce, dt);

        return mag;
    }
}
