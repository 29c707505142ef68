/*
 * Drives the game through the host's text commands and checks the panels shown, the text printed
 * and the progress saved in PlayerPrefs. The cases cover the trial bike offered on the fail panel,
 * the paid-test buttons reaching billing, and quitting with Escape both from the menu and in the
 * middle of a ride.
 */
using UnityEngine;
using Xunit;

public class AndroidTests : HostTest
{
    [Fact]
    public void TrialBikeRidesOnceThenTheOwnedBikeComesBack()
    {
        Start();
        EnterStage();
        Run("touch right", "tilt -1", "wait 3", "untouch", "tilt 0");
        int trial = UI.failPanel.testBikeid;
        // The offered id must be one of 2 to 6 on a fresh start, and the bike name on the panel
        // must match that id's StoreTable row.
        Assert.InRange(trial, 2, 6);
        Assert.Equal(TableManager.StoreTable.GetRow(trial).Name, TextOf("Canvas/FailPanel/trial/textBikeName"));

        Assert.Contains("[ad] rewarded video played for FailPanel", Play("click Canvas/FailPanel/trial"));
        Assert.NotNull(GameObject.Find("Stage/StartPoint/Bike" + trial + "(Clone)"));
        Assert.Equal(trial, Game.userData.bikeId);

        Run("touch right", "wait 10");
        Assert.True(Shown("Canvas/WinPanel"));
        // Winning once puts the current bike back to 1, both in memory and in the saved UserData
        // JSON.
        Assert.Equal(1, Game.userData.bikeId);
        Assert.Contains("\"bikeId\":1", PlayerPrefs.GetString("UserData"));
    }

    [Fact]
    public void TrialOfferHidesOnTheBestBikeAndComesBackOnALowerOne()
    {
        // Saved(1, 0, "1,2,3,4,5,6", 6) gives
        // {"stageId":1,"maxStage":1,"bikeId":6,"stars":[],"bikes":[1,2,3,4,5,6]}: all six bikes
        // are owned and bike 6 is ridden, and stars / 3 = 0, so the star list is empty.
        Start(Saved(1, 0, "1,2,3,4,5,6", 6));
        EnterStage();
        Run("touch right", "tilt -1", "wait 3", "untouch", "tilt 0");
        Assert.False(Shown("Canvas/FailPanel/trial"));

        Run("click Canvas/FailPanel/Home", "click Canvas/StagePanel/Back", "click Canvas/ClassifyPanel/Store",
            "click Canvas/StorePanel/ScrollRect/content/BikeBox", "click Canvas/StorePanel/ScrollRect/content/BikeBox/content/button",
            "click Canvas/StorePanel/Back");
        EnterStage();
        Run("touch right", "tilt -1", "wait 3");
        Assert.True(Shown("Canvas/FailPanel/trial"));
    }

    [Fact]
    public void PayTestReachesBillingWhichAnswersUnpaid()
    {
        Start();
        string printed = Run("click Canvas/ClassifyPanel/bg/Back", "click Canvas/HomePanel/Pay", "click Canvas/HomePanel/PayTest/1", "click Canvas/HomePanel/PayTest/7");
        Assert.Contains("[pay] request 1 充值一元: unpaid", printed);
        Assert.Contains("[pay] request 7 解锁关卡: unpaid", printed);
        Assert.DoesNotContain("支付成功", printed);
        Run("click Canvas/HomePanel/PayTest/close");
        Assert.False(Shown("Canvas/HomePanel/PayTest"));
    }

    [Fact]
    public void EscapeQuitsThroughTheActivity()
    {
        Start();
        Assert.Contains("退出", Run("key escape"));
        Assert.True(Engine.HasQuit);
        Assert.Null(UI.classifyPanel);

        Start();
        EnterStage();
        Run("touch right", "wait 1");
        string printed = Run("key escape");
        Assert.Contains("退出", printed);
        Assert.DoesNotContain("Exception", printed);
        Assert.True(Engine.HasQuit);
    }
}
