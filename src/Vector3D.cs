/*
 * Mutable 3D vector in the same style as Vector2D: Add, Sub, Mult, Div and Set change this
 * instance and return it for chaining, with no copy made.
 */
using UnityEngine;

public class Vector3D{
	public float x;
	public float y; 
	public float z;

	public Vector3D(){
		this.x = 0;
		this.y = 0;
		this.z = 0;
	}

	public Vector3D(float x, float y, float z){
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3D(Vector3D other){
		this.x = other.x;
		this.y = other.y;
		this.z = other.z;
	}

	public float[] ToArray(){
		return new float[]{this.x, this.y, this.z};
	}

	public Vector3D Add(Vector3D other){
		this.x += other.x;
		this.y += other.y;
		this.z += other.z;
		return this;
	}

	public Vector3D Sub(Vector3D other){
		this.x -= other.x;
		this.y -= other.y;
		this.z -= other.z;
		return this;
	}

	public Vector3D Mult(float k){
		this.x *= k;
		this.y *= k;
		this.z *= k;
		return this;
	}

	public Vector3D Div(float k){
		this.x /= k;
		this.y /= k;
		// Nothing checks k, so dividing by zero gives infinite or NaN components.
		this.z /= k;
		return this;
	}

	public Vector3D Set(Vector3D other){
		this.x = other.x;
		this.y = other.y;
		this.z = other.z;
		return this;
	}

	public Vector3D Set(float x, float y, float z){
		this.x = x;
		this.y = y;
		this.z = z;
		return this;
	}
}
