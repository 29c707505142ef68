/*
 * Mutable 2D vector for the physics code. The arithmetic methods change this instance and return
 * it, so calls chain as in a.Set(b).Mult(dt) and reuse one object without allocating. Callers that
 * need the old value must copy it first.
 */
using UnityEngine;

public class Vector2D{
	public float x;
	public float y;

	public Vector2D(){
		this.x = 0;
		this.y = 0;
	}

	public Vector2D(float x, float y){
		this.x = x;
		this.y = y;
	}

	public Vector2D(Vector2D vec){
		this.x = vec.x;
		this.y = vec.y;
	}

	public Vector2D Set(float x, float y){
		this.x = x;
		this.y = y;
		return this;
	}

	public Vector2D Set(Vector2D v){
		this.x = v.x;
		this.y = v.y;
		return this;
	}

	public float[] ToArray(){
		return new float[]{this.x, this.y};
	}

	public Vector2D Rotate(float radians){
		float cos = Mathf.Cos(radians);
		float sin = Mathf.Sin(radians);
		// x is saved first because the new y needs the old x; for example, (1,0) rotated by π/2
		// gives about (0,1).
		float auxx = this.x;
		this.x = this.x*cos - this.y*sin;
		this.y = auxx*sin + this.y*cos;
		return this;                                                 
	}

	public Vector2D Add(Vector2D other){                             
		this.x += other.x;
		this.y += other.y;
		return this;
	}

	public Vector2D Add(float x, float y){
		this.x += x;
		this.y += y;
		return this;
	}

	public Vector2D Sub(Vector2D other){
		this.x -= other.x;
		this.y -= other.y;
		return this;
	}

	public Vector2D Sub(float x, float y){
		this.x -= x;
		this.y -= y;
		return this;
	}

	public Vector2D Mult(float k){
		this.x *= k;
		this.y *= k;
		return this;
	}

	public Vector2D Div(float k){
		this.x /= k;
		this.y /= k;
		return this;
	}

	public float Scalar(Vector2D other){
		return this.x*other.x + this.y*other.y;
	}

	public float Magnitude(){
		if(this.x == 0 && this.y == 0){
			return 0;
		}
		return Mathf.Sqrt(this.x*this.x + this.y*this.y); 
	}

	public Vector2D Normalize(){
		float magnitude = this.Magnitude();
		// A zero vector is left as is instead of dividing by zero.
		if(magnitude != 0){
			this.Div(magnitude);
		}
		return this;                                                          
	}

	public Vector2D Projection(Vector2D other){
		// Allocates a new vector on each call, whereas the memory-optimized version overwrites the
		// caller's scratch vector instead.
		Vector2D aux = new Vector2D(other).Normalize();
		aux.Mult(this.Scalar(aux));
		this.Set(aux);
		return this;                                                          
	}

	public Vector2D Projection_MemoryOptimized(Vector2D other, Vector2D memAux){
		memAux.Set(other).Normalize();
		memAux.Mult(this.Scalar(memAux));
		this.Set(memAux);
		return this;
	}

	public float Cross(Vector2D other){                                        
		// This is the z component of the 3D cross product, positive when other lies
		// counterclockwise from this.
		return this.x*other.y - this.y*other.x;
	}

	public bool IsEqual(Vector2D other){
		// Exact float comparison, so values that differ only by rounding count as unequal.
		if(this.x == other.x && this.y == other.y){
			return true;
		}                       
		return false;
	}

	/// <summary>
	/// Both conversions create new instances: converting to Vector3 sets z to 0, and converting
	/// from Vector3 drops z.
	/// </summary>
	public static implicit operator Vector3(Vector2D v){
		return new Vector3(v.x, v.y);
	}

	public static implicit operator Vector2D(Vector3 v){
		return new Vector2D(v.x, v.y);
	}
}
