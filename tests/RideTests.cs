/*
 * Drives the running game through scripted clicks, touches, tilts and waits, and checks a stage's
 * ride from the opening animation through finishing, failing, pausing and the result panels. Each
 * test calls Start, and usually EnterStage, before it scripts input. State is read back through
 * scene paths, the timer text, the bike object's position and the saved UserData string. Run
 * returns the printed output, so sound and music cues are checked by searching it for their
 * "[sound]" or "[music]" lines.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class RideTests : HostTest
{
    /// <summary>
    /// The bike is found by this hierarchy path under the stage's start point, so Body, the wheel
    /// lookup and the collision hook all break if the path changes.
    /// </summary>
    const string Bike = "Stage/StartPoint/Bike1(Clone)";

    /// <summary>
    /// The timer text is parsed with the invariant culture, so a text such as "0.90" reads as 0.9
    /// whatever the machine's culture is.
    /// </summary>
    static float Timer { get { return float.Parse(TextOf("Canvas/GamePanel/content/timer"), CultureInfo.InvariantCulture); } }

    static Vector3 Body { get { return GameObject.Find(Bike).transform.position; } }

    [Fact]
    public void RideOpensWithTheGuideAndRunsFromTheFirstTouch()
    {
        Start();
        // One second into the stage the opening animation still sits at x 15. After 3.2 more
        // seconds it has reached x 3, and the timer has not started.
        Run("click Canvas/ClassifyPanel/bg/Button1", "click Canvas/StagePanel/ScrollView/content/StagePage/Cell1", "wait 1");
        Assert.True(AudioManager.DefaultMusicSource.mute);
        Assert.False(Shown("Canvas/GamePanel/content"));
        Assert.Equal(new Vector3(15, 4, 0), GameObject.Find("Stage/OpeningAni").transform.position);
        Assert.Contains("[sound] openning1", Run("wait 3.2"));
        Assert.Equal(new Vector3(3, 4, 0), GameObject.Find("Stage/OpeningAni").transform.position);
        Assert.Equal("0.00", TextOf("Canvas/GamePanel/content/timer"));

        Assert.True(Shown("Canvas/GuidePanel"));
        // A click on OK right after the guide opens leaves the guide shown. Only the click made
        // after the 2 second wait closes it.
        Run("click Canvas/GuidePanel/buttonOK");
        Assert.True(Shown("Canvas/GuidePanel"));
        Run("wait 2", "click Canvas/GuidePanel/buttonOK", "wait 1");
        Assert.False(Shown("Canvas/GuidePanel"));
        Assert.Equal(3f, Body.x, 2);
        Assert.True(Shown("Canvas/GamePanel/content/tips"));

        // The first touch hides the tips and starts the timer, so one second later the timer reads
        // about 1 and the bike is past x 5.
        Run("touch right", "wait 1");
        Assert.False(Shown("Canvas/GamePanel/content/tips"));
        Assert.InRange(Timer, 0.9f, 1.1f);
        float x = Body.x;
        Assert.True(x > 5);
        // The camera's x is compared exactly with the bike's x, so the camera follows the bike
        // with no lag or offset.
        Assert.Equal(x, Camera.main.transform.position.x);
        Assert.True(GameObject.Find(Bike + "/backWheel").GetComponent<WheelState>().OnRoad);

        Run("wait 0.25");
        // before is the distance covered in 0.25 s while still accelerating. After half a second
        // of left touch, the next 0.25 s must cover less than half of that.
        float before = Body.x - x;
        Run("touch left", "wait 0.5", "untouch");
        x = Body.x;
        Run("wait 0.25");
        Assert.True(Body.x - x < before / 2);

        // Tilting to -1 must raise the bike's z rotation to between 5 and 90 degrees within 0.3 s.
        Run("tilt -1", "wait 0.3");
        Assert.InRange(GameObject.Find(Bike).transform.eulerAngles.z, 5f, 90f);
    }

    [Fact]
    public void FinishGivesStarsByTheTimerAndSavesThem()
    {
        Start();
        EnterStage();
        string printed = Run("touch right", "wait 10");
        Assert.Contains("[sound] victory", printed);
        // Splitting on the cue and subtracting one counts how often it appears, so the output
        // holds exactly three star cues.
        Assert.Equal(3, printed.Split("[sound] star").Length - 1);
        Assert.True(Shown("Canvas/WinPanel/star3"));
        Assert.True(float.Parse(TextOf("Canvas/WinPanel/timer"), CultureInfo.InvariantCulture) <= 10f);
        // The three star times for this stage are 18, 14 and 10 seconds. A finish within 10 s
        // earns all three.
        Assert.Equal(new[] { "18", "14", "10" }, new[] { TextOf("Canvas/WinPanel/star1Time"), TextOf("Canvas/WinPanel/star2Time"), TextOf("Canvas/WinPanel/star3Time") });
        // The saved progress now unlocks stage 2 and stores 3 stars for stage 1.
        Assert.Contains("\"maxStage\":2,\"bikeId\":1,\"stars\":[3]", PlayerPrefs.GetString("UserData"));
        Assert.NotNull(Camera.main.GetComponent<BlurOptimized>());

        Play("click Canvas/WinPanel/Restart");
        // Four seconds of reversing first pushes the finish past the three-star time but keeps it
        // within the two-star time.
        Run("touch left", "wait 4", "touch right", "wait 12");
        Assert.True(Get<Image>("Canvas/WinPanel/star2").enabled);
        Assert.False(Get<Image>("Canvas/WinPanel/star3").enabled);
        Assert.Equal(2, Game.userData.StageStar(1));

        Play("click Canvas/WinPanel/Restart");
        // This slower run ends on the fail panel, and the stored two stars stay unchanged.
        Run("touch left", "wait 12", "touch right", "wait 12");
        Assert.True(Shown("Canvas/FailPanel"));
        Assert.Equal(2, Game.userData.StageStar(1));
    }

    [Fact]
    public void ChassisOnTheRoadThrowsTheRiderAndFails()
    {
        Start();
        EnterStage();
        var hits = new List<string>();
        // The hook records the name of each object the bike body touches, in order. The first one
        // must be p0.
        GameObject.Find(Bike).GetComponent<BikeBody>().onCollisionEnter = c => hits.Add(c.gameObject.name);
        string printed = Run("touch right", "tilt -1", "wait 3");
        Assert.Equal("p0", hits[0]);
        Assert.Contains("[sound] destroy", printed);
        Assert.Contains("[sound] fail", printed);
        Assert.True(Shown("Canvas/FailPanel"));
        Assert.False(Shown("Canvas/GamePanel"));
        Assert.True(Shown("man"));
        // The rider is thrown forward past x 3.5, and the bike sprite is made fully transparent.
        Assert.True(GameObject.Find("man").transform.position.x > 3.5f);
        Assert.Equal(new Color(1, 1, 1, 0), GameObject.Find(Bike).GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void FallingIntoTheGapFailsAndFallingBehindTheStartRestarts()
    {
        Start();
        EnterStage();
        // 1.2 s of throttle and then coasting leaves the bike in the gap past x 44, below y -5,
        // which fails the stage.
        Run("touch right", "wait 1.2", "untouch", "wait 8");
        Assert.True(Shown("Canvas/FailPanel"));
        Assert.True(Body.y < -5 && Body.x > 44);

        Play("click Canvas/FailPanel/Restart");
        // The stage object is kept, so the test can show that rolling back behind the start builds
        // a new stage instead of failing.
        GameObject stage = GameObject.Find("Stage");
        Assert.True(Shown("Canvas/GamePanel/content"));
        Run("touch left", "wait 0.1", "untouch", "wait 6");
        Assert.NotSame(stage, GameObject.Find("Stage"));
        Assert.True(Shown("Canvas/GamePanel"));
        Assert.False(Shown("Canvas/FailPanel"));
    }

    [Fact]
    public void WinPanelGoesHomeRestartsAndGoesNextOrBackToTheCategoriesAfterTheTwentieth()
    {
        // The seeded progress lets the second page's Cell9 be entered. That is stage 19 of the
        // first category, so Next leads to stage 20.
        Start(Saved(20, 57));
        EnterStage("StagePage(Clone)/Cell9");
        Run("touch right", "wait 10", "untouch", "click Canvas/WinPanel/Next", "wait 4.5");
        Assert.Equal(20, Game.userData.stageId);
        Assert.True(Shown("Canvas/GamePanel/content"));

        Run("touch right", "wait 10", "untouch");
        Assert.Contains("[music] bgm", Run("click Canvas/WinPanel/Home"));
        Assert.True(Shown("Canvas/StagePanel"));
        Assert.Null(GameObject.Find("Stage"));
        Assert.False(AudioManager.DefaultMusicSource.mute);

        // Cell10 on the second page is stage 20, the last of the first category. After it, Next
        // returns to the category panel instead of a stage.
        Run("click Canvas/StagePanel/ScrollView/content/StagePage(Clone)/Cell10", "wait 4.5", "touch right", "wait 10", "untouch");
        Run("click Canvas/WinPanel/Restart", "wait 4.5");
        // After Restart and the opening wait the timer reads exactly 0, because it only starts at
        // the first touch.
        Assert.Equal(0f, Timer);
        Run("touch right", "wait 10", "untouch", "click Canvas/WinPanel/Next");
        Assert.True(Shown("Canvas/ClassifyPanel"));
    }

    [Fact]
    public void FailPanelGoesHomeOrCountsDownBackToTheStageList()
    {
        Start();
        EnterStage();
        // Touch and tilt are released before Home, so the next ride starts with neutral input.
        Run("touch right", "tilt -1", "wait 3", "untouch", "tilt 0", "click Canvas/FailPanel/Home");
        Assert.True(Shown("Canvas/StagePanel"));
        Assert.Null(GameObject.Find("Stage"));

        Play("click Canvas/StagePanel/ScrollView/content/StagePage/Cell1");
        Run("touch right", "tilt -1", "wait 3");
        float fill = Get<Image>("Canvas/FailPanel/imageCircle").fillAmount;
        Run("wait 5");
        // The countdown ring loses about 0.1 of its fill per second, so 5 s removes 0.5. About 10
        // s after the fail the stage list returns.
        Assert.Equal(fill - 0.5f, Get<Image>("Canvas/FailPanel/imageCircle").fillAmount, 0.01f);
        Run("wait 5.5");
        Assert.True(Shown("Canvas/StagePanel"));
    }

    [Fact]
    public void PauseStopsTimeAndTweensUntilContinue()
    {
        Start();
        EnterStage();
        Run("touch right", "wait 1", "click Canvas/GamePanel/content/Pause");
        // While paused the timer, the bike position and DOTween's time scale are all frozen.
        float timer = Timer, x = Body.x;
        Run("wait 1");
        Assert.Equal(timer, Timer);
        Assert.Equal(x, Body.x);
        Assert.Equal(0f, DG.Tweening.DOTween.timeScale);

        Run("click Canvas/PausePanel/Continue", "wait 0.5");
        Assert.True(Timer > timer);
        Run("click Canvas/GamePanel/content/Pause");
        Play("click Canvas/PausePanel/Restart");
        // Restart and Home from the pause panel must both set Time.timeScale back to 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("Canvas/GamePanel/content"));
        Run("click Canvas/GamePanel/content/Pause", "click Canvas/PausePanel/Home");
        Assert.True(Shown("Canvas/StagePanel"));
        Assert.Equal(1f, Time.timeScale);
    }
}
