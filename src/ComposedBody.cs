/*
 * Treats several Body2D parts as one rigid body. It derives the combined center of mass, velocity,
 * moment of inertia and angular momentum about that center. It then nudges each part's velocity so
 * the group turns toward a target angular momentum. Rotate_useDeltaAlpha reads the offsets that
 * CalculateCenterOfMass stores in cmParts, so it needs a fresh calculation first.
 */
using System.Collections.Generic;
using UnityEngine;

// 该类允许由多个身体零件组成的刚体运动
public class ComposedBody {
	
	protected List<Body2D> bodyParts = new List<Body2D>();
	/// <summary>
	/// Each part's position relative to the center of mass; the vectors are created in AddBodyPart
	/// and overwritten in place.
	/// </summary>
	protected Dictionary<Body2D, Vector2D> cmParts = new Dictionary<Body2D, Vector2D>();
	protected Vector2D cmPos = new Vector2D();
	protected Vector2D cmVel = new Vector2D();
	protected float cmInertia = 0;
	protected float deltaAngularMomentum = 0;

	// 辅助变量
	protected Vector2D auxVector = new Vector2D();
	
	public ComposedBody(){
		
	}
	
	public void AddBodyPart(Body2D b){
		this.bodyParts.Add(b);
		this.cmParts.Add(b, new Vector2D());
	}
	
	public void RemoveBodyPart(Body2D b){
		this.bodyParts.Remove(b);
		this.cmParts.Remove(b);
	}
	
	public void CalculateCenterOfMass(){
		int i, n;
		Body2D b;
		
		this.cmPos.Set(0, 0);
		this.cmVel.Set(0, 0);
		
		float totalMass = 0;
		n = this.bodyParts.Count;
		i = 0;

		while(i < n){
			b = this.bodyParts[i];
			
			this.auxVector.Set(b.position).Mult(b.mass);
			this.cmPos.Add(this.auxVector);
			
			this.auxVector.Set(b.velocity).Mult(b.mass);
			this.cmVel.Add(this.auxVector);
			
			totalMass += b.mass;
		
			i++;
		}
		
		// Example: masses 1 at (0,0) and (2,0) give cmPos (1,0); with no parts this divides by
		// zero.
		this.cmPos.Div(totalMass);
		this.cmVel.Div(totalMass);
		
		this.cmInertia = 0;
		this.deltaAngularMomentum = 0;
		
		i = 0;
		while(i < n){
			b = this.bodyParts[i];
			
			Vector2D relativePos = this.cmParts[b];
			relativePos.Set(b.position).Sub(this.cmPos);
			
			// Sum of m·|r|² about the center; in the example each offset has length 1, so
			// cmInertia is 2.
			this.cmInertia += relativePos.Scalar(relativePos)*b.mass;
			this.deltaAngularMomentum += b.position.Cross(b.velocity)*b.mass;
			
			i++;
		}
		
		// Removing the center's own term leaves the angular momentum about the center of mass.
		this.deltaAngularMomentum -= this.cmPos.Cross(this.cmVel)*totalMass;
	}
	
	public float Rotate_calculateDeltaAlpha(float targetAngularMomentum, float kFilter, float dt){
		this.CalculateCenterOfMass();
		// The gap to the target, scaled by the gain and dt and divided by inertia, is this step's
		// change in angular velocity.
		return (targetAngularMomentum - this.deltaAngularMomentum)*kFilter*dt/this.cmInertia;
	}
	
	public void Rotate_useDeltaAlpha(float dAlpha){
		int i, n;
		Body2D b;
		n = this.bodyParts.Count;
		i = 0;
		while(i < n){
			b = this.bodyParts[i];
			
			this.auxVector.Set(this.cmParts[b]);
			// An offset turned 90° counterclockwise and scaled by dAlpha is the velocity that a
			// rigid spin adds at that point.
			this.auxVector.Rotate(Mathf.PI*0.5f).Mult(dAlpha);
			
			b.velocity.Add(this.auxVector);

			i++;
		}
	}

	public void Update(float dt){
		int i, n;
		n = this.bodyParts.Count;
		i = 0;
		while(i < n){
			this.bodyParts[i].Update(dt);
			i++;
		}
		
		this.CalculateCenterOfMass();
	}

	public void ApplyAcceleration(Vector2D acceleration, float dt){
		int i, n;
		n = this.bodyParts.Count;
		i = 0;
		while(i < n){
			this.bodyParts[i].ApplyAcceleration(acceleration, dt);
			i++;
		}
	}
	
	public Vector2D GetCenterOfMassPosition(){
		this.CalculateCenterOfMass();
		// Returns the internal vector itself, so later recalculations change what the caller
		// holds.
		return this.cmPos;
	}
	
	public Vector2D GetCenterOfMassVelocity(){
		this.CalculateCenterOfMass();
		return this.cmVel;
	}
}
