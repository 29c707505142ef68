/*
 * Holds one point mass with a heading and advances it by explicit Euler steps. Forces and
 * accelerations change velocity first, then Update moves position and angle.
 */
using UnityEngine;

public class Body2D{

	public Vector2D position = new Vector2D();	// 位置
	public Vector2D velocity = new Vector2D();	// 速度
	public float mass = 0;						// 质量

	public float rotationAngle = 0;				// 角度（度）
	public float rotationalVelocity = 0;		// 角速度

	public string name = string.Empty;

	// 临时变量
	private Vector2D auxAccel = new Vector2D();
	/// <summary>
	/// Scratch vectors are reused on every call, so applying forces and integrating allocate
	/// nothing.
	/// </summary>
	private Vector2D auxForce = new Vector2D();
	private Vector2D auxVel = new Vector2D();

	// 初始化位置，加速度，质量等
	public Body2D(Vector2D position, Vector2D velocity, float mass, float rotationAngle, float rotationalVelocity){
		this.position.Set(position);
		this.velocity.Set(velocity);
		this.mass = mass;
		this.rotationAngle = rotationAngle;
		this.rotationalVelocity = rotationalVelocity;
	}

    // 应用加速度
	public void ApplyAcceleration(Vector2D acceleration, float dt){
		this.auxAccel.Set(acceleration).Mult(dt);	// Vector2D的Mult非静态方法
		this.velocity.Add(this.auxAccel);
	}

    //  应用力
	public void ApplyForce(Vector2D force, float dt){
		// Converts force to acceleration with a = F / m, so zero mass gives infinite or NaN
		// velocity.
		this.auxForce.Set(force).Div(mass);
		this.ApplyAcceleration(this.auxForce, dt);
	}

    // 积分计算位置
	public void Update(float dt){
		this.auxVel.Set(this.velocity).Mult(dt);
		this.position.Add(this.auxVel);

		this.rotationAngle += this.rotationalVelocity*dt;
		// C# % keeps the sign, so the angle stays within (-360, 360); for example, -370 becomes
		// -10.
		this.rotationAngle %= 360;
	}
}
