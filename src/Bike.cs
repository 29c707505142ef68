/*
 * Simulates a bike as three point bodies, a chassis and two wheels, grouped in a ComposedBody and
 * held together by spring-dampers between the chassis and each wheel and between the two wheels.
 * Each step a caller can apply gravity, iterate the springs, collide the bodies with straight
 * Board segments and update the composed body. Collision methods first run a cheap box test, then
 * push a body out of the board with a stiffer wheel-to-board spring and add drive or braking along
 * the board. BikeState picks which wheels drive or brake, and several aux fields are shared
 * scratch vectors that later steps overwrite.
 */
using UnityEngine;

public class Bike
{
    protected const float COLLISION_SAFE_DISTANCE_CHASSIS = 0.5f;
    protected const float COLLISION_SAFE_DISTANCE_WHEELS = 0.76f;
    protected const float FILTER_ROTATION_K = 15f;
    protected const float REGULAR_BIKE_MAX_ACCELERATION = 32f;
    protected const float REGULAR_BIKE_MAX_BRAKING = 48f;
    protected const float REGULAR_BIKE_MAX_POWER = 176f;
    protected const float REGULAR_BIKE_MAX_WHEEL_ROTATION = 2000f;
    protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_C = 112f;
    protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_K = 4900f;
    protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_KSI = 0.8f;
    protected const float SPRING_SHOCK_ABSORBER_EXTERNAL_W0 = 70f;
    protected const float SPRING_SHOCK_ABSORBER_INTERAL_KSI = 0.5f;
    protected const float SPRING_SHOCK_ABSORBER_INTERNAL_C = 40f;
    protected const float SPRING_SHOCK_ABSORBER_INTERNAL_K = 1600f;
    protected const float SPRING_SHOCK_ABSORBER_INTERNAL_W0 = 40f;
    protected const float SUPER_BIKE_MAX_ACCELERATION = 32f;
    protected const float SUPER_BIKE_MAX_BRAKING = 12f;
    protected const float SUPER_BIKE_MAX_POWER = 132f;
    protected const float SUPER_BIKE_MAX_WHEEL_ROTATION = 2000f;
    protected const float WHEEL_BACK_DISPLACEMENT_X_TO_CHASSIS = -0.534f;
    protected const float WHEEL_BACK_DISPLACEMENT_Y_TO_CHASSIS = -0.6f;
    protected const float WHEEL_FRONT_DISPLACEMENT_X_TO_CHASSIS = 0.598f;
    protected const float WHEEL_FRONT_DISPLACEMENT_Y_TO_CHASSIS = -0.6f;
    /// <summary>
    /// Rest length from chassis to back wheel for the default layout: sqrt(0.534² + 0.6²) ≈ 0.803;
    /// the front one below works out to about 0.847.
    /// </summary>
    public static float SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_CHASSIS_WHEEL_BACK = Mathf.Sqrt(Mathf.Pow(WHEEL_BACK_DISPLACEMENT_X_TO_CHASSIS, 2f) + Mathf.Pow(WHEEL_BACK_DISPLACEMENT_Y_TO_CHASSIS, 2f));
    public static float SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_CHASSIS_WHEEL_FRONT = Mathf.Sqrt(Mathf.Pow(WHEEL_FRONT_DISPLACEMENT_X_TO_CHASSIS, 2f) + Mathf.Pow(WHEEL_FRONT_DISPLACEMENT_Y_TO_CHASSIS, 2f));
    public static float SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_WHEELS = 1.132f;
    public static float WHEEL_RADIUS = 0.5f;
    public Body2D bodyChassis;
    public Body2D bodyWheelBack;
    public Body2D bodyWheelFront;
    protected ComposedBody composedBody;
    protected bool indestructible;
    protected float maxAcceleration;
    protected float maxBreaking;
    protected float maxPower;
    protected float maxWheelRotation;
    protected Vector2D auxVector = new Vector2D();
    protected Vector2D auxVector2 = new Vector2D();
    protected Vector2D auxVector3 = new Vector2D();
    protected Vector2D auxVector4 = new Vector2D();
    protected RectF auxAABB = new RectF();
    /// <summary>
    /// Represents the board's contact point as a body, so the wheel-to-board spring can use the
    /// same Body2D-based Apply as the bike's own springs.
    /// </summary>
    protected Body2D auxBodyBoard = new Body2D(new Vector2D(), new Vector2D(), 1f, 0f, 0f);
    protected RectF auxRectF = new RectF();
    protected bool collidable = true;
    /// <summary>
    /// The protected constructor keeps these initial springs; the public constructor replaces them
    /// with rest lengths taken from the wheel offsets it is given.
    /// </summary>
    public SpringShockAbsorber springShockAbsorberWheelBoard = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_EXTERNAL_K, SPRING_SHOCK_ABSORBER_EXTERNAL_C, WHEEL_RADIUS);
    public SpringShockAbsorber springShockBetweenWheels = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, SPRING_SHOCK_ABSORBER_INTERNAL_C, SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_WHEELS);
    public SpringShockAbsorber springShockChassisWheelBack = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, SPRING_SHOCK_ABSORBER_INTERNAL_C, SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_CHASSIS_WHEEL_BACK);
    public SpringShockAbsorber springShockChassisWheelFront = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, SPRING_SHOCK_ABSORBER_INTERNAL_C, SPRING_SHOCK_ABSORBER_DIST_EQUILIBRIUM_CHASSIS_WHEEL_FRONT);

    /// <summary>
    /// frontWheelPos and backWheelPos are offsets from position, and the spring rest lengths come
    /// from those same offsets, so every spring starts at its rest length. Here maxWheelRotation is
    /// fixed at 2000 whatever the caller wants, and the chassis is not collidable.
    /// </summary>
    public Bike(float maxPower, float maxAcceleration, float maxBreaking, Vector2D position, Vector2D frontWheelPos, Vector2D backWheelPos)
    {
        // The zero vector is the starting velocity passed to all three bodies.
        Vector2D zero = new Vector2D();
        this.auxVector.Set(zero).Add(position);
        this.bodyChassis = new Body2D(this.auxVector, zero, 1f, 0f, 0f);
        this.bodyChassis.name = "chassis";
        this.auxVector.Set(frontWheelPos).Add(position);
        this.bodyWheelFront = new Body2D(this.auxVector, zero, 1f, 0f, 0f);
        this.bodyWheelFront.name = "wheelFront";
        this.auxVector.Set(backWheelPos).Add(position);
        this.bodyWheelBack = new Body2D(this.auxVector, zero, 1f, 0f, 0f);
        this.bodyWheelBack.name = "wheelBack";
        this.composedBody = new ComposedBody();
        this.composedBody.AddBodyPart(this.bodyChassis);
        this.composedBody.AddBodyPart(this.bodyWheelFront);
        this.composedBody.AddBodyPart(this.bodyWheelBack);
        this.maxPower = maxPower;
        this.maxAcceleration = maxAcceleration;
        this.maxBreaking = maxBreaking;
        this.maxWheelRotation = 2000f;
        this.indestructible = false;
        this.collidable = false;
        this.springShockAbsorberWheelBoard = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_EXTERNAL_K, SPRING_SHOCK_ABSORBER_EXTERNAL_C, WHEEL_RADIUS);
        this.springShockBetweenWheels = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, SPRING_SHOCK_ABSORBER_INTERNAL_C, this.auxVector.Set(frontWheelPos).Sub(backWheelPos).Magnitude());
        this.springShockChassisWheelBack = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, SPRING_SHOCK_ABSORBER_INTERNAL_C, backWheelPos.Magnitude());
        this.springShockChassisWheelFront = new SpringShockAbsorber(SPRING_SHOCK_ABSORBER_INTERNAL_K, SPRING_SHOCK_ABSORBER_INTERNAL_C, frontWheelPos.Magnitude());
        this.State = BikeState.IDLE;
    }

    /// <summary>
    /// Wheels are placed at the fixed default offsets, which match the rest lengths of the
    /// field-initialised springs. State is not set here, so it keeps the enum default, IDLE.
    /// </summary>
    protected Bike(float maxPower, float maxAcceleration, float maxBreaking, float maxWheelRotation, Vector2D position, bool indestructible, bool collidable)
    {
        Vector2D zero = new Vector2D();
        this.auxVector.Set(0f, 0f).Add(position);
        this.bodyChassis = new Body2D(this.auxVector, zero, 1f, 0f, 0f);
        this.bodyChassis.name = "chassis";
        this.auxVector.Set(WHEEL_FRONT_DISPLACEMENT_X_TO_CHASSIS, WHEEL_FRONT_DISPLACEMENT_Y_TO_CHASSIS).Add(position);
        this.bodyWheelFront = new Body2D(this.auxVector, zero, 1f, 0f, 0f);
        this.bodyWheelFront.name = "wheelFront";
        this.auxVector.Set(WHEEL_BACK_DISPLACEMENT_X_TO_CHASSIS, WHEEL_BACK_DISPLACEMENT_Y_TO_CHASSIS).Add(position);
        this.bodyWheelBack = new Body2D(this.auxVector, zero, 1f, 0f, 0f);
        this.bodyWheelBack.name = "wheelBack";
        this.composedBody = new ComposedBody();
        this.composedBody.AddBodyPart(this.bodyChassis);
        this.composedBody.AddBodyPart(this.bodyWheelFront);
        this.composedBody.AddBodyPart(this.bodyWheelBack);
        this.maxPower = maxPower;
        this.maxAcceleration = maxAcceleration;
        this.maxBreaking = maxBreaking;
        this.maxWheelRotation = maxWheelRotation;
        this.indestructible = indestructible;
        this.collidable = collidable;
    }

    public BikeState State { get; protected set; }
    public static Bike CreateRegular(Vector2D position)
    {
        return new Bike(REGULAR_BIKE_MAX_POWER, REGULAR_BIKE_MAX_ACCELERATION, REGULAR_BIKE_MAX_BRAKING, REGULAR_BIKE_MAX_WHEEL_ROTATION, position, false, false);
    }

    public void ApplyGravity(Vector2D gravity, float dt)
    {
        this.composedBody.ApplyAcceleration(gravity, dt);
    }

    /// <summary>
    /// Broad-phase test: the box around the three body centres grows by 0.5 on each side and is
    /// checked against the board's box grown the same way. Top holds the smaller y; for example,
    /// bodies spanning x from 0 to 2 give left -0.5 and right 2.5.
    /// </summary>
    public bool CheckAnyCollisionPossible(Board board)
    {
        this.auxAABB.left = Mathf.Min(this.bodyChassis.position.x, Mathf.Min(this.bodyWheelBack.position.x, this.bodyWheelFront.position.x)) - 0.5f;
        this.auxAABB.right = Mathf.Max(this.bodyChassis.position.x, Mathf.Max(this.bodyWheelBack.position.x, this.bodyWheelFront.position.x)) + 0.5f;
        this.auxAABB.top = Mathf.Min(this.bodyChassis.position.y, Mathf.Min(this.bodyWheelBack.position.y, this.bodyWheelFront.position.y)) - 0.5f;
        this.auxAABB.bottom = Mathf.Max(this.bodyChassis.position.y, Mathf.Max(this.bodyWheelBack.position.y, this.bodyWheelFront.position.y)) + 0.5f;
        if (board.v1.x < board.v2.x)
        {
            this.auxRectF.left = board.v1.x - 0.5f;
            this.auxRectF.right = board.v2.x + 0.5f;
        }
        else
        {
            this.auxRectF.left = board.v2.x - 0.5f;
            this.auxRectF.right = board.v1.x + 0.5f;
        }
        if (board.v1.y < board.v2.y)
        {
            this.auxRectF.top = board.v1.y - 0.5f;
            this.auxRectF.bottom = board.v2.y + 0.5f;
        }
        else
        {
            this.auxRectF.top = board.v2.y - 0.5f;
            this.auxRectF.bottom = board.v1.y + 0.5f;
        }
        return this.auxAABB.intersect(this.auxRectF);
    }

    /// <summary>
    /// Reports a crash when the board passes between the chassis and either wheel, or when the
    /// chassis centre is within 0.5 of the nearest point of the board segment. It never reports one
    /// for an already crashed or indestructible bike, or when the chassis is outside the padded
    /// board box.
    /// </summary>
    public bool CheckFatalCollision(Board board)
    {
        if ((this.State == BikeState.CRASHED) || (this.indestructible || !CheckBoardCollisionPossible(this.bodyChassis, board, COLLISION_SAFE_DISTANCE_CHASSIS)))
        {
            return false;
        }
        if (Utils.CheckLinesCrossing(board.v1, board.v2, this.bodyChassis.position, this.bodyWheelFront.position) || Utils.CheckLinesCrossing(this.bodyChassis.position, this.bodyWheelBack.position, board.v1, board.v2))
        {
            return true;
        }
        // ProjectionPointOnLine returns a shared static vector, so it is copied into auxVector at
        // once.
        this.auxVector.Set(Utils.ProjectionPointOnLine(this.bodyChassis.position, board.v1, board.v2)).Sub(this.bodyChassis.position);
        if (this.auxVector.Magnitude() > 0.5f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only the back wheel can drive, and only in ACCELERATING; both wheels brake in BRAKING.
    /// </summary>
    public float CollideBackWheelToBoard(Board board, float dt)
    {
        if (!CheckBoardCollisionPossible(this.bodyWheelBack, board, COLLISION_SAFE_DISTANCE_WHEELS))
        {
            return 0f;
        }
        return CollideBodyToBoard(this.bodyWheelBack, board, dt, this.State == BikeState.ACCELERATING, this.State == BikeState.BRAKING);
    }

    public float CollideChassisToBoard(Board board, float dt)
    {
        if (!(this.collidable && CheckBoardCollisionPossible(this.bodyChassis, board, COLLISION_SAFE_DISTANCE_CHASSIS)))
        {
            return 0f;
        }
        // The chassis is always passed as braking, so contact with the board also slows it along
        // the board.
        return CollideBodyToBoard(this.bodyChassis, board, dt, false, true);
    }

    public float CollideFrontWheelToBoard(Board board, float dt)
    {
        if (!CheckBoardCollisionPossible(this.bodyWheelFront, board, COLLISION_SAFE_DISTANCE_WHEELS))
        {
            return 0f;
        }
        return CollideBodyToBoard(this.bodyWheelFront, board, dt, false, this.State == BikeState.BRAKING);
    }

    /// <summary>
    /// Returns the chassis's own velocity vector, so changing the result changes the simulation.
    /// </summary>
    public Vector2D GetVelocity()
    {
        return this.bodyChassis.velocity;
    }

    public float GetAngleDegrees()
    {
        return Mathf.Rad2Deg * GetAngleRadians();
    }

    /// <summary>
    /// Pitch is the angle of the line from the back wheel to the front wheel, in radians: 0 when
    /// level, positive when the front wheel is higher.
    /// </summary>
    public float GetAngleRadians()
    {
        return Mathf.Atan2(this.bodyWheelFront.position.y - this.bodyWheelBack.position.y, this.bodyWheelFront.position.x - this.bodyWheelBack.position.x);
    }

    public Vector2D GetCenterOfMassPosition()
    {
        return this.composedBody.GetCenterOfMassPosition();
    }

    public Vector2D GetCenterOfMassVelocity()
    {
        return this.composedBody.GetCenterOfMassVelocity();
    }

    public Vector2D GetChassisPosition()
    {
        return this.bodyChassis.position;
    }

    public bool HasCrashed()
    {
        return this.State == BikeState.CRASHED;
    }

    /// <summary>
    /// After a crash these springs stop acting, so the chassis and wheels are no longer held
    /// together.
    /// </summary>
    public void IterateSprings(float dt)
    {
        if (this.State != BikeState.CRASHED)
        {
            this.springShockChassisWheelBack.Apply(this.bodyChassis, this.bodyWheelBack, dt);
            this.springShockChassisWheelFront.Apply(this.bodyChassis, this.bodyWheelFront, dt);
            this.springShockBetweenWheels.Apply(this.bodyWheelBack, this.bodyWheelFront, dt);
        }
    }

    /// <summary>
    /// While the front wheel is on the ground, a negative rotation step is dropped and only zero or
    /// positive steps are applied.
    /// </summary>
    public void Rotate(float accel, float dt, bool frontWheelTouchingGround)
    {
        if (this.State != BikeState.CRASHED)
        {
            float deltaAlpha = this.composedBody.Rotate_calculateDeltaAlpha(accel, FILTER_ROTATION_K, dt);
            if (!frontWheelTouchingGround || (deltaAlpha >= 0f))
            {
                this.composedBody.Rotate_useDeltaAlpha(deltaAlpha);
            }
        }
    }

    /// <summary>
    /// Moves the bike to a given position and angle instead of using forces. The chassis velocity
    /// becomes the displacement divided by dt: moving from (0,0) to (0.1,0) with dt 0.02 gives
    /// (5,0). With dt 0 the old velocity is kept.
    /// </summary>
    public void SetPositionAndVelocities(float posX, float posY, float rotationAngleRad, float dt)
    {
        if (dt != 0f)
        {
            this.bodyChassis.velocity.Set(this.bodyChassis.position).Mult(-1f);
            this.bodyChassis.position.Set(posX, posY);
            this.bodyChassis.velocity.Add(this.bodyChassis.position).Div(dt);
        }
        else
        {
            this.bodyChassis.position.Set(posX, posY);
        }
        // Wheel spin is the distance travelled divided by 0.1, in radians, converted to degrees.
        // In the example above, 0.1 travelled gives 1 radian, about 57.3 degrees, which is
        // subtracted from both wheels.
        float wheelSpin = (((this.bodyChassis.velocity.Magnitude() * dt) / 0.1f) * 180f) / Mathf.PI;
        // Wheels are placed at the chassis x offsets with y -0.32, not the -0.6 used when the bike
        // is built, rotated about the chassis by the given angle.
        this.auxVector.Set(WHEEL_BACK_DISPLACEMENT_X_TO_CHASSIS, -0.32f).Rotate(rotationAngleRad).Add(this.bodyChassis.position);
        this.bodyWheelBack.position.Set(this.auxVector);
        this.bodyWheelBack.rotationAngle -= wheelSpin;
        this.auxVector.Set(WHEEL_FRONT_DISPLACEMENT_X_TO_CHASSIS, -0.32f).Rotate(rotationAngleRad).Add(this.bodyChassis.position);
        this.bodyWheelFront.position.Set(this.auxVector);
        this.bodyWheelFront.rotationAngle -= wheelSpin;
    }

    /// <summary>
    /// ACCELERATING spins the back wheel at -maxWheelRotation, BRAKING stops the spin of both
    /// wheels, and IDLE changes only the state. CRASHED takes the chassis out of the composed body,
    /// and IterateSprings and Rotate then do nothing.
    /// </summary>
    public void SetState(BikeState state)
    {
        this.State = state;
        switch (this.State)
        {
            case BikeState.ACCELERATING:
                this.bodyWheelBack.rotationalVelocity = -this.maxWheelRotation;
                return;

            case BikeState.BRAKING:
                this.bodyWheelBack.rotationalVelocity = 0f;
                this.bodyWheelFront.rotationalVelocity = 0f;
                return;

            case BikeState.CRASHED:
                this.composedBody.RemoveBodyPart(this.bodyChassis);
                return;
        }
    }

    public void Update(float dt)
    {
        this.composedBody.Update(dt);
    }

    /// <summary>
    /// True when the body centre lies in the board's box grown by safeDistance on each side.
    /// Because the padding is positive, even a horizontal or vertical board gives a box with area,
    /// which RectF.contains requires. Example: board (0,0)-(4,1) with 0.76 accepts x in [-0.76,
    /// 4.76) and y in [-0.76, 1.76).
    /// </summary>
    protected bool CheckBoardCollisionPossible(Body2D body, Board board, float safeDistance)
    {
        if (board.v1.x < board.v2.x)
        {
            this.auxRectF.left = board.v1.x - safeDistance;
            this.auxRectF.right = board.v2.x + safeDistance;
        }
        else
        {
            this.auxRectF.left = board.v2.x - safeDistance;
            this.auxRectF.right = board.v1.x + safeDistance;
        }
        if (board.v1.y < board.v2.y)
        {
            this.auxRectF.top = board.v1.y - safeDistance;
            this.auxRectF.bottom = board.v2.y + safeDistance;
        }
        else
        {
            this.auxRectF.top = board.v2.y - safeDistance;
            this.auxRectF.bottom = board.v1.y + safeDistance;
        }
        if (this.auxRectF.contains(body.position.x, body.position.y))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Narrow phase: finds the nearest point of the board segment to the body. Within WHEEL_RADIUS,
    /// the board spring pushes along the board normal and drive or braking is added along the board
    /// direction. Returns the board spring's Apply result, or 0 when there is no contact.
    /// </summary>
    protected float CollideBodyToBoard(Body2D body, Board board, float dt, bool bodyIsAccelerating, bool bodyIsBraking)
    {
        float force = 0f;
        this.auxVector.Set(Utils.ProjectionPointOnLine(body.position, board.v1, board.v2));
        // auxVector2 holds the offset from the contact point, then the push direction, then the
        // board direction, each Set overwriting the one before; the distance check runs first.
        this.auxVector2.Set(body.position).Sub(this.auxVector);
        if (this.auxVector2.Magnitude() < WHEEL_RADIUS)
        {
            // Board direction (dx, dy) turned a quarter turn to (-dy, dx) gives the push
            // direction.
            this.auxVector2.Set(board.v1.y - board.v2.y, board.v2.x - board.v1.x);
            this.auxBodyBoard.position.Set(this.auxVector);
            this.auxBodyBoard.name = board.name;
            force = this.springShockAbsorberWheelBoard.Apply(body, this.auxBodyBoard, this.auxVector2, dt);
            this.auxVector2.Set(board.v2).Sub(board.v1);
            float magnitude = this.auxVector2.Magnitude();
            if (bodyIsAccelerating)
            {
                float drive;
                // Drive is capped by power. With direction (2,0), length 2 and velocity (3,0):
                // 6·32/2 = 96 < 176, so drive = 16 and (32·dt, 0) is added. At velocity (6,0): 192
                // ≥ 176, so drive = 176/12 ≈ 14.7.
                if (Mathf.Abs((this.auxVector2.Scalar(body.velocity) * this.maxAcceleration) / magnitude) < this.maxPower)
                {
                    drive = this.maxAcceleration / magnitude;
                }
                else
                {
                    drive = this.maxPower / Mathf.Abs(this.auxVector2.Scalar(body.velocity));
                }
                // Flips the drive for a body on the negative side of v1→v2, so the push direction
                // depends on which side of the board the wheel is on.
                if (Utils.CalculateTriangleOrientedArea(board.v1, board.v2, body.position) < 0f)
                {
                    drive *= -1f;
                }
                this.auxVector3.Set(this.auxVector2).Mult(drive * dt);
                body.velocity.Add(this.auxVector3);
            }
            else if (bodyIsBraking)
            {
                // Adds maxBreaking along the board against the velocity's component on it.
                // Example: direction (2,0), velocity (3,0), maxBreaking 12 adds (-12·dt, 0); a
                // zero component pushes the positive way.
                this.auxVector3.Set(this.auxVector2).Mult(((this.maxBreaking / magnitude) * dt) * (!(this.auxVector2.Scalar(body.velocity) > 0f) ? 1f : -1f));
                body.velocity.Add(this.auxVector3);
            }
            this.auxVector4.Set(body.position).Sub(this.auxVector);
            // Spin, in degrees, of the body about the contact point: (r × v)/|r|², with r running
            // from contact to centre. For r = (0, 0.5) and v = (2, 0) this is -1/0.25 = -4 rad/s,
            // about -229 degrees per second.
            body.rotationalVelocity = Mathf.Rad2Deg * ((this.auxVector4.x * body.velocity.y - this.auxVector4.y * body.velocity.x) / (this.auxVector4.x * this.auxVector4.x + this.auxVector4.y * this.auxVector4.y));
        }
        return force;
    }

    public enum BikeState
    {
        IDLE,
        ACCELERATING,
        BRAKING,
        CRASHED
    }
}
