/*
 * Checks the logic that runs without a scene: bike physics stepped in fixed 2 ms steps, rectangle
 * and segment geometry, the table row parsers and the UserData progress rules. The assembly-wide
 * attribute stops test classes from running side by side. The scene-driven tests read shared
 * static state such as Game.userData and AudioManager, and one test here swaps
 * CultureInfo.CurrentCulture for the duration of a check.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PhysicsTests
{
    /// <summary>
    /// Ground is a flat board along y 0 from x -50 to x 50, wide enough for every run below.
    /// </summary>
    static readonly Board Ground = new Board(new Vector2D(-50, 0), new Vector2D(50, 0));

    static Bike NewBike()
    {
        // The first vector is the same start point passed to CreateRegular further down, so the
        // two bikes begin alike.
        return new Bike(176f, 32f, 48f, new Vector2D(0, 1.2f), new Vector2D(0.598f, -0.6f), new Vector2D(-0.534f, -0.6f));
    }

    /// <summary>The steps of GameController.RunPhysics on one board.</summary>
    static void Run(Bike bike, float seconds, Board board = null)
    {
        // A fixed step of 0.002 s and gravity of -8 are used, so one simulated second is about 500
        // steps. Each step applies gravity, then the springs. Back wheel, front wheel and chassis
        // collisions are resolved only when any collision is possible. Update integrates last.
        board = board ?? Ground;
        for (float t = 0; t < seconds; t += 0.002f)
        {
            bike.ApplyGravity(new Vector2D(0, -8f), 0.002f);
            bike.IterateSprings(0.002f);
            if (bike.CheckAnyCollisionPossible(board))
            {
                bike.CollideBackWheelToBoard(board, 0.002f);
                bike.CollideFrontWheelToBoard(board, 0.002f);
                bike.CollideChassisToBoard(board, 0.002f);
            }
            bike.Update(0.002f);
        }
    }

    [Fact]
    public void DroppedBikeComesToRestOnTheBoard()
    {
        Bike bike = NewBike();
        Run(bike, 3f);
        // At rest the back wheel's center sits 0.3 to 0.5 above the board, the chassis stays near
        // its start height, and the bike is almost level and still.
        Assert.InRange(bike.bodyWheelBack.position.y, 0.3f, 0.5f);
        Assert.InRange(bike.GetChassisPosition().y, 0.8f, 1.2f);
        Assert.True(bike.GetVelocity().Magnitude() < 0.1f);
        Assert.InRange(bike.GetAngleDegrees(), -2f, 2f);
    }

    [Fact]
    public void AcceleratingDrivesAndBrakingSlows()
    {
        Bike bike = NewBike();
        Run(bike, 1f);
        bike.SetState(Bike.BikeState.ACCELERATING);
        Run(bike, 1f);
        float speed = bike.GetVelocity().x;
        Assert.True(speed > 5f && bike.GetChassisPosition().x > 2f);

        bike.SetState(Bike.BikeState.IDLE);
        Run(bike, 0.3f);
        // Idling for 0.3 s changes the speed by under 0.5, while braking for the same time removes
        // more than 5.
        Assert.InRange(bike.GetVelocity().x, speed - 0.5f, speed + 0.5f);
        bike.SetState(Bike.BikeState.BRAKING);
        Run(bike, 0.3f);
        Assert.True(bike.GetVelocity().x < speed - 5f);

        // The factory's regular bike brakes as hard as the one built with 48.
        Bike regular = Bike.CreateRegular(new Vector2D(0, 1.2f));
        // A fresh bike is built so both bikes go through the same rest, accelerate and brake
        // sequence.
        bike = NewBike();
        foreach (Bike each in new[] { bike, regular })
        {
            Run(each, 1f);
            each.SetState(Bike.BikeState.ACCELERATING);
            Run(each, 1f);
            each.SetState(Bike.BikeState.BRAKING);
            Run(each, 0.3f);
        }
        Assert.InRange(regular.GetVelocity().x, bike.GetVelocity().x - 0.5f, bike.GetVelocity().x + 0.5f);
    }

    [Fact]
    public void ChassisInTheBoardIsFatalUntilCrashed()
    {
        Bike bike = NewBike();
        // The wall is a vertical board at x 0.3 that cuts through the chassis. close is a level
        // board at y 1.5, just above the chassis start at y 1.2. far lies well ahead of the bike.
        var wall = new Board(new Vector2D(0.3f, -5), new Vector2D(0.3f, 5));
        var far = new Board(new Vector2D(10, 0), new Vector2D(20, 0));
        var close = new Board(new Vector2D(-1, 1.5f), new Vector2D(1, 1.5f));
        Assert.True(bike.CheckFatalCollision(wall));
        Assert.True(bike.CheckFatalCollision(close));
        Assert.False(bike.CheckFatalCollision(far));
        Assert.False(bike.CheckFatalCollision(Ground));

        // Once the state is CRASHED, even the wall is not fatal, and a spring pass leaves the bike
        // with zero velocity.
        bike.SetState(Bike.BikeState.CRASHED);
        Assert.False(bike.CheckFatalCollision(wall));
        bike.IterateSprings(0.1f);
        Assert.Equal(0f, bike.GetVelocity().Magnitude());
    }

    [Fact]
    public void RotateTiltsTheBikeButNotIntoTheGroundWithTheFrontWheelDown()
    {
        Bike bike = NewBike();
        for (int i = 0; i < 50; i++)
        {
            // Fifty 0.01 s steps of positive rotation tilt the bike past 5 degrees.
            bike.Rotate(5f, 0.01f, false);
            bike.Update(0.01f);
        }
        Assert.True(bike.GetAngleDegrees() > 5f);

        Bike grounded = NewBike();
        // With the last argument true, a negative rotation leaves the angle at 0 to three
        // decimals.
        grounded.Rotate(-5f, 0.01f, true);
        grounded.Update(0.01f);
        Assert.Equal(0f, grounded.GetAngleDegrees(), 3);
    }

    [Fact]
    public void SpringPullsStretchedBodiesTogetherAndPushesOnlyTheDynamicBody()
    {
        var b1 = new Body2D(new Vector2D(0, 0), new Vector2D(), 1f, 0, 0);
        var b2 = new Body2D(new Vector2D(3, 0), new Vector2D(), 1f, 0, 0);
        // Stiffness 10, no damping, rest length 2 and bodies 3 apart give a stretch of 1 and a
        // force of 10. Over 1 s on unit masses this moves b1 to +10 and b2 to -10, so the bodies
        // are pulled together.
        float force = new SpringShockAbsorber(10f, 0f, 2f).Apply(b1, b2, 1f);
        Assert.Equal(10f, force, 3);
        Assert.Equal(-10f, b2.velocity.x, 3);
        Assert.Equal(10f, b1.velocity.x, 3);

        var wheel = new Body2D(new Vector2D(0, 0.3f), new Vector2D(), 1f, 0, 0);
        var ground = new Body2D(new Vector2D(0, 0), new Vector2D(), 1f, 0, 0);
        // The wheel is 0.3 above the ground body, against a rest length of 0.5, so the spring is
        // squeezed. It pushes the wheel up along (0, 1) and leaves the ground body still.
        new SpringShockAbsorber(100f, 0f, 0.5f).Apply(wheel, ground, new Vector2D(0, 1), 0.1f);
        Assert.True(wheel.velocity.y > 0);
        Assert.Equal(0f, ground.velocity.Magnitude());
    }

    [Fact]
    public void ComposedBodyAndBoardGeometry()
    {
        var body = new ComposedBody();
        body.AddBodyPart(new Body2D(new Vector2D(0, 0), new Vector2D(2, 0), 1f, 0, 0));
        body.AddBodyPart(new Body2D(new Vector2D(2, 0), new Vector2D(0, 0), 3f, 0, 0));
        // The center of mass is (0*1 + 2*3) / 4 = 1.5, and its velocity is (2*1 + 0*3) / 4 = 0.5.
        Assert.Equal(1.5f, body.GetCenterOfMassPosition().x, 3);
        Assert.Equal(0.5f, body.GetCenterOfMassVelocity().x, 3);

        var board = new Board(new Vector2D(2, 2), new Vector2D(0, 0));
        // The board runs from (2, 2) to (0, 0), so its direction (-2, -2) gives -135 degrees. Its
        // midpoint x is 1, and a copy keeps the size's y of 2.
        Assert.Equal(-135f, board.GetAngleDegrees(), 3);
        Assert.Equal(1f, board.GetCenter().x, 3);
        Assert.Equal(2f, new Board(board).GetSize().y, 3);
        Assert.Equal(new Vector3(1, 2, 0), (Vector3)new Vector2D(1, 2).Rotate(0));
        // (1,2,3) + (1,1,1) = (2,3,4). Times 3 gives (6,9,12), divided by 1.5 gives (4,6,8), and
        // minus (0,3,3) gives (4,3,5).
        Assert.Equal(new[] { 4f, 3f, 5f }, new Vector3D(1, 2, 3).Add(new Vector3D(1, 1, 1)).Mult(3).Div(1.5f).Sub(new Vector3D(0, 3, 3)).ToArray());
    }
}

public class GeometryAndRowTests
{
    [Fact]
    public void RectContainsItsLeftAndTopEdgesOnly()
    {
        // The arguments are left, right, top and bottom. Points on the right edge x 2 or the
        // bottom edge y 2 are outside. A rect whose left exceeds its right contains nothing.
        var r = new RectF(0, 2, 0, 2);
        Assert.True(r.contains(0, 0));
        Assert.False(r.contains(2, 1));
        Assert.False(r.contains(1, 2));
        Assert.False(new RectF(2, 0, 0, 2).contains(1, 1));
    }

    [Fact]
    public void RectIntersectNeedsOverlapAndShrinksToIt()
    {
        var r = new RectF(0, 2, 0, 2);
        // Rects that only touch at x 2 do not intersect. An overlapping rect shrinks r to left 1,
        // right 2, top 0, bottom 1.
        Assert.False(r.intersect(new RectF(2, 3, 0, 2)));
        Assert.True(r.intersect(new RectF(1, 3, -1, 1)));
        Assert.Equal(new[] { 1f, 2f, 0f, 1f }, new[] { r.left, r.right, r.top, r.bottom });
    }

    [Fact]
    public void LinesCrossUnlessBothEndsLieOnOneSide()
    {
        var a = new Vector2D(0, 0);
        var b = new Vector2D(4, 0);
        Assert.True(Utils.CheckLinesCrossing(a, b, new Vector2D(1, -1), new Vector2D(1, 1)));
        // An end lying exactly on the line still counts as crossing. Both ends above the segment,
        // or a crossing past its end at x 5, do not count.
        Assert.True(Utils.CheckLinesCrossing(a, b, new Vector2D(1, 0), new Vector2D(1, 1)));
        Assert.False(Utils.CheckLinesCrossing(a, b, new Vector2D(1, 1), new Vector2D(2, 1)));
        Assert.False(Utils.CheckLinesCrossing(a, b, new Vector2D(5, -1), new Vector2D(5, 1)));
    }

    [Fact]
    public void ProjectionFallsOnTheSegmentOrItsNearestEnd()
    {
        var a = new Vector2D(0, 0);
        var b = new Vector2D(4, 0);
        // A point beyond either end projects onto that end instead of onto the extended line.
        Assert.True(Utils.ProjectionPointOnLine(new Vector2D(1, 3), a, b).IsEqual(new Vector2D(1, 0)));
        Assert.True(Utils.ProjectionPointOnLine(new Vector2D(5, 1), a, b).IsEqual(b));
        Assert.True(Utils.ProjectionPointOnLine(new Vector2D(-1, 1), a, b).IsEqual(a));
    }

    [Fact]
    public void RowParsersFillWhatTheyCanAndDefaultTheRest()
    {
        // Text that cannot be parsed becomes 0.
        Assert.Equal(0, BaseRow.ToInt("x"));
        Assert.Equal(1.5f, BaseRow.ToFloat("1.5"));
        // The current culture is switched to one with a comma decimal separator. ToFloat must
        // still read "62.5" as 62.5, and the finally block restores the culture for the other
        // tests.
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.NumberFormat.NumberDecimalSeparator = ",";
        culture.NumberFormat.NumberGroupSeparator = ".";
        var current = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = culture;
        try
        {
            Assert.Equal(62.5f, BaseRow.ToFloat("62.5"));
        }
        finally
        {
            CultureInfo.CurrentCulture = current;
        }
        // Missing parts default to 0 and extra parts are ignored. Three numbers make one Vector2,
        // five make one Vector3 and nine make two Rects, dropping the leftover.
        Assert.Equal(new Vector3(1, 2, 0), BaseRow.ToVector3("1;2"));
        Assert.Equal(new Vector2(1, 2), BaseRow.ToVector2("1;2;3"));
        Assert.Equal(new List<int> { 1, 0, 3 }, BaseRow.ToListInt("1;a;3"));
        Assert.Single(BaseRow.ToListVector2("1;2;3"));
        Assert.Single(BaseRow.ToListVector3("1;2;3;4;5"));
        Rect rect = BaseRow.ToRect("1;2;3");
        Assert.Equal(new[] { 1f, 2f, 3f, 0f }, new[] { rect.x, rect.y, rect.width, rect.height });
        Assert.Equal(2, BaseRow.ToListRect("1;2;3;4;5;6;7;8;9").Count);
        Assert.Equal("a", BaseRow.ToString("a"));
        Assert.False(new BaseRow().Convert("1"));
        var row = new StoreRow();
        // The first row is refused. The second row's seventh comma-separated field, 62.5, becomes
        // AccSpeed.
        Assert.False(row.Convert("0,none,i,p,0,1,2,3"));
        Assert.True(row.Convert("3,Name,icon,Prefab,40,70,62.5,66"));
        Assert.Equal(62.5f, row.AccSpeed);
    }
}

public class UserDataTests
{
    [Fact]
    public void StarsAreKeptAndTheNextStageUnlocks()
    {
        var data = new UserData();
        Assert.True(data.IsStageLocked(2));
        // Saving 2 stars for stage 3 pads the list with zeros for stages 1 and 2 and unlocks stage
        // 4. A later result for stage 1 does not lower maxStage, and the totals become 3 + 0 + 2 =
        // 5.
        data.UpdateStage(3, 2);
        Assert.Equal(new List<int> { 0, 0, 2 }, data.stars);
        Assert.Equal(4, data.maxStage);
        data.UpdateStage(1, 3);
        Assert.Equal(4, data.maxStage);
        Assert.Equal(5, data.TotalStar);
        // A stage beyond the list reads as 0 stars.
        Assert.Equal(0, data.StageStar(9));
        Assert.False(data.IsStageLocked(4));
    }

    [Fact]
    public void NoStageUnlocksPastSixty()
    {
        var data = new UserData { maxStage = 60 };
        // A finish on stage 60 stores its stars but leaves maxStage at 60.
        data.UpdateStage(60, 1);
        Assert.Equal(60, data.maxStage);
        Assert.Equal(1, data.StageStar(60));
    }

    [Fact]
    public void BikesAreAddedOnce()
    {
        var data = new UserData();
        data.AddBike(3);
        // Adding the same bike twice keeps one entry, after the default bike 1. A null bike list
        // makes HasBike false.
        data.AddBike(3);
        Assert.Equal(new List<int> { 1, 3 }, data.bikes);
        Assert.True(data.HasBike(3));
        Assert.False(new UserData { bikes = null }.HasBike(1));
    }
}
