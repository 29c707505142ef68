/*
 * Runs one level. It spawns the saved bike at the start point and builds collision segments from
 * the road points. Each fixed step turns touch and tilt into a bike state, runs the substepped
 * physics and copies the result onto the bike's transforms. Setup runs through timed calls, so the
 * physics model is absent for the first four seconds and FixedUpdate idles. Finishing grades the
 * time into stars. A fatal collision or a fall ends the run, and after that only a crashed bike
 * keeps being simulated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;

public class GameController : MonoBehaviour {

    static readonly float PHYSICS_ITERATION_MAX_DT = 0.003f;	// 最大物理迭代微元时间
    static readonly float TOUCHING_GROUND_FILTER_K = 3f;// 低通滤波系数，用于过滤接地状态

    public OpeningAni openingAni;
    public BikeController bikeCtrl;
    protected Bike bike;

    public Transform startPoint;				// 起点
    public Transform endPoint;					// 终点
    public Transform cameraTFM;					// 摄像机
    public Transform flagTFM;					// 终点旗
    public float bikeTouchingGround = 1;        // 触地程度，0最不触地，1最触地
    public Vector2D gravityToUse = new Vector2D(0, -8f);    // 首选重力方向
    public float timer = 0;                     // 计时
    public bool gaming;                         // 正在进行游戏
    public bool backWheelTouchingGround;        // 后轮是否着地
    public bool frontWheelTouchingGround;       // 前轮是否着地
    public float timeOfBikeCrash;               // 摩托车坠毁时间
    public List<Board> boards = new List<Board>();

    public float runningTime = 0;               // 摩托车运行时间
    /// <summary>
    /// Tilt-driven rotation input; it is rebuilt every fixed step and stays zero once the bike has
    /// crashed.
    /// </summary>
    private float angleSpeed = 0;

    public bool IsSpeedUp { get; set;}         // 是否加速
    public bool IsSpeedDown { get; set; }       // 是否下降
    public bool IsTurnLeft { get; set; }        // 是否左转
    public bool IsTurnRight { get; set; }       // 是否右转

#region Unity

    void Start () {
        if (flagTFM == null)
        {
            flagTFM = transform.Find("Road/Flag");
        }

        if (endPoint == null)
        {
            endPoint = flagTFM;
        }
        flagTFM.GetComponent<Collider2D>().isTrigger = true;
        var store = TableManager.StoreTable.GetRow(Game.userData.bikeId);
        // The prefab name comes from the store row for the saved bike id; a missing row makes
        // GetRow return null, and this line then throws.
        var go = Instantiate(Resources.Load<GameObject>(string.Format("Prefab/{0}", store.Prefab)));
        go.transform.SetParent(startPoint);
        go.transform.localPosition = new Vector3(0, 0, -0.1f);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;

        bikeCtrl = go.GetComponent<BikeController>();
        bikeCtrl.onFinish = Bike_OnFinish;
        Camera cam = Camera.main;
        cameraTFM = cam.transform;
        DOVirtual.DelayedCall(2f, () =>
        {
            openingAni.Play();
        });

        // The physics model and boards are built only here, after the opening animation has had
        // two seconds, so bike stays null until then.
        DOVirtual.DelayedCall(4f, () =>
        {
            SDK.CloseBanner();

            UI.gamePanel.Init();
            UI.gamePanel.ShowContent();

            bike = new Bike(bikeCtrl.maxPower, bikeCtrl.maxAcceleration, bikeCtrl.maxBreaking, startPoint.position,
                bikeCtrl.frontWheelTFM.localPosition, bikeCtrl.backWheelTFM.localPosition);

            boards = new List<Board>();
            Road[] roads = GetComponentsInChildren<Road>();
            for (int i = 0, iMax = roads.Length; i < iMax; i++)
            {
                Road road = roads[i];
                // n road points give n - 1 segments between neighbours; for example, 5 children
                // yield boards "0" to "3".
                int roadChildCount = road.RoadTFM.childCount - 1;
                for (int j = 0, jMax = roadChildCount; j < jMax; j++)
                {
                    Vector3 a = road.RoadTFM.GetChild(j).position;
                    Vector3 b = road.RoadTFM.GetChild(j + 1).position;
                    Board board = new Board(a, b);
                    board.name = j.ToString();
                    boards.Add(board);
                }
            }
            bikeCtrl.PlayAudio();
        });

        UI.gamePanel.HideContent();
        UI.gamePanel.game = this;
        // Play begins only when this callback fires, not when setup completes.
        UI.gamePanel.onStart = () =>
        {
            gaming = true;
        };

        if (Game.userData.stageId == 1)
        {
            float delay = 3.5f;
            DOVirtual.DelayedCall(delay, () =>
            {
                UI.guidePanel.Show();
            }, true);
        }
    }

    #region 结束游戏

    void Bike_OnDrop()
    {
        // The guard stops a second ending event from showing the panels twice.
        if (!gaming)
        {
            return;
        }
        gaming = false;
        var blur = Camera.main.gameObject.AddComponent<BlurOptimized>();
        blur.blurShader = Shader.Find("Hidden/FastBlur");

        UI.gamePanel.Hide();
        UI.failPanel.Show();
    }

    void Bike_OnFinish()
    {
        if (!gaming)
        {
            return;
        }
        gaming = false;
        AudioManager.PlaySound("victory", false);
        var blur = Camera.main.gameObject.AddComponent<BlurOptimized>();
        blur.blurShader = Shader.Find("Hidden/FastBlur");
        int star = 0;
        var stageId = Game.userData.stageId;
        var row = TableManager.StageTable.GetRow(stageId);
        // Lower times are better, so the checks run from three stars down; with Star3 30, Star2
        // 45, Star1 60, a time of 50 gives one star.
        if (timer <= row.Star3)
        {
            star = 3;
        }
        else if (timer <= row.Star2)
        {
            star = 2;
        }
        else if (timer <= row.Star1)
        {
            star = 1;
        }

        // A finish slower than Star1 counts as a failure and saves no progress.
        if (star > 0)
        {
            UI.gamePanel.Hide();
            UI.winPanel.Show(star, timer, row.Star1, row.Star2, row.Star3);
            Game.UpdateStage(stageId, star);
        }
        else
        {
            UI.gamePanel.Hide();
            UI.failPanel.Show();
        }
    }

    #endregion

    void FixedUpdate()
    {
        if (bikeCtrl == null || bike == null)
        {
            return;
        }

        // After a crash the physics keeps running so the wreck still falls; a bike that is not
        // crashed stays frozen while not gaming.
        if(bike.State != Bike.BikeState.CRASHED && !gaming)
        {
            return;
        }

        angleSpeed = 0;
        if (bike.State != Bike.BikeState.CRASHED)
        {
            // Only the first touch counts: the right half of the screen accelerates, the left half
            // brakes, and no touch idles.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).position.x > Screen.width * 0.5f)
                {
                    bike.SetState(Bike.BikeState.ACCELERATING);
                }
                else
                {
                    bike.SetState(Bike.BikeState.BRAKING);
                }
            }
            else
            {
                bike.SetState(Bike.BikeState.IDLE);
            }

            angleSpeed = Input.acceleration.x * -5;
        }

        RunPhysics(Time.fixedDeltaTime);

        if(bike.GetVelocity().Magnitude() > 0.1f)
        {
            bikeCtrl.AniResume();
        }
        else
        {
            bikeCtrl.AniPause();
        }

        // The physics model owns the pose, and the transforms are overwritten every fixed step.
        bikeCtrl.bodyTFM.position = bike.bodyChassis.position;
        bikeCtrl.bodyTFM.eulerAngles = new Vector3(0, 0, bike.GetAngleDegrees());
        bikeCtrl.frontWheelTFM.position = bike.bodyWheelFront.position;
        bikeCtrl.frontWheelTFM.eulerAngles = new Vector3(0,0,bike.bodyWheelFront.rotationAngle);
        bikeCtrl.backWheelTFM.position = bike.bodyWheelBack.position;
        bikeCtrl.backWheelTFM.eulerAngles = new Vector3(0, 0, bike.bodyWheelBack.rotationAngle);
    }

    void Update()
    {
        if (gaming)
        {
            timer += Time.deltaTime;
            UI.gamePanel.SetTimer(timer);
        }

        if (bikeCtrl != null)
        {
            Vector3 pos = bikeCtrl.bodyTFM.position;
            // The camera follows the bike, but x stays between 0 and 10 past the end point and y
            // stays between 0 and 50.
            pos.x = pos.x < 0 ? 0 : pos.x;
            pos.x = pos.x > endPoint.position.x + 10 ? endPoint.position.x + 10 : pos.x;
            pos.y = Mathf.Clamp(pos.y, 0, 50);
            pos.z = -10;
            cameraTFM.position = pos;
        }
    }

#endregion

    void RunPhysics(float timeSinceLastFrame)
    {
        // Splits the frame into equal substeps no longer than the maximum; for example, 0.02 s
        // gives (int)6.67 = 6, plus 1 = 7 steps of about 0.00286 s.
        int numberOfIterations = (int)(timeSinceLastFrame / PHYSICS_ITERATION_MAX_DT) + 1;	// 必须保证dt小于最大值
        float dt = timeSinceLastFrame / numberOfIterations;
        float targetTouching = 0;
        backWheelTouchingGround = false;	// 是否接地需要重新检测
        frontWheelTouchingGround = false;

        // 根据迭代次数和微元时间迭代
        for(int i = 0; i < numberOfIterations; i++)
        {
            // 将系统微元化后，应用重力
            bike.ApplyGravity(gravityToUse, dt);

            // 模拟摩托车减震系统
            bike.IterateSprings(dt);

            // 进行物理碰撞模拟
            foreach (Board board in boards)
            {
                // Wheel and chassis collisions run only for boards that pass this check; a
                // positive depth in any substep marks that wheel as touching for the whole frame.
                if (bike.CheckAnyCollisionPossible(board))
                {
                    float depth = bike.CollideBackWheelToBoard(board, dt);
                    if (depth > 0)
                    {
                        backWheelTouchingGround = true;
                    }

                    depth = bike.CollideFrontWheelToBoard(board, dt);
                    if (depth > 0)
                    {
                        frontWheelTouchingGround = true;
                    }

                    depth = bike.CollideChassisToBoard(board, dt);
                }
            }

            // 积分得到摩托车此时此刻的物理状态
            bike.Update(dt);

            if (!bike.HasCrashed())
            {
                // Tilt rotation applies only while not crashed, and it is told whether the front
                // wheel touches.
                bike.Rotate(angleSpeed, dt, frontWheelTouchingGround);
            }
        }

        // 检查摩托车是否发生不可恢复的碰撞
        foreach (Board board in boards)
        {
            // The first fatal board is enough, hence the break; the state check keeps the crash
            // from firing again on later frames.
            if (bike.CheckFatalCollision(board))
            {
                if (bike.State != Bike.BikeState.CRASHED)
                {
                    bike.SetState(Bike.BikeState.CRASHED);
                    timeOfBikeCrash = runningTime;
                    bikeCtrl.Crash();
                    Bike_OnDrop();
                }

                break;
            }
        }

        // 检查摩托车是否掉落
        if (bike.GetChassisPosition().y < -5)
        {
			// Falling below y -5 behind the start reloads the stage, while falling past it counts
			// as a crash.
			if (bike.GetChassisPosition().x < startPoint.position.x)
			{
				UI.HideAllPanel();
				UI.gamePanel.Show();
				// Zero makes LoadStage reuse the saved stage id.
				Game.LoadStage(0);
			}
			else if(bike.State != Bike.BikeState.CRASHED)
			{
				bike.SetState(Bike.BikeState.CRASHED);
				timeOfBikeCrash = runningTime;
				bikeCtrl.Crash();
                Bike_OnDrop();
			}
        }

        // 低通滤波接地状态
        if (frontWheelTouchingGround || backWheelTouchingGround)
        {
            targetTouching = 1;
        }
        // Moves the value a fraction k·dt toward the target using the last substep's dt; for
        // example, 3 × 0.00286 is about 0.86% per fixed step.
        bikeTouchingGround += (targetTouching - bikeTouchingGround) * TOUCHING_GROUND_FILTER_K * dt;
    }
}
