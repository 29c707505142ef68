/*
 * Drives the menus through scripted clicks, toggles and drags: categories, the paged stage list,
 * the store, the home screen and the sound toggle. Each test checks what the screens show and what
 * ends up in the saved UserData string. Start takes optional saved progress, so tests seed it with
 * Saved, with literal JSON, or with unreadable text to check the fallback to fresh progress.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : HostTest
{
    /// <summary>
    /// The first stage page is named StagePage and the second is StagePage(Clone). Paths below pick
    /// the page this way.
    /// </summary>
    const string Cells = "Canvas/StagePanel/ScrollView/content/";
    const string Boxes = "Canvas/StorePanel/ScrollRect/content/";

    [Fact]
    public void StartLoadsTablesPlaysMusicAndShowsTheCategories()
    {
        // A fresh start plays bgm, opens on the categories, owns only bike 1, saves maxStage 1 and
        // builds six store boxes.
        Assert.Contains("[music] bgm", Start());
        Assert.True(Shown("Canvas/ClassifyPanel"));
        Assert.False(Shown("Canvas/HomePanel"));
        Assert.Equal(new[] { 1 }, Game.userData.bikes);
        Assert.Contains("\"maxStage\":1", PlayerPrefs.GetString("UserData"));
        Assert.Equal(6, UI.storePanel.GetComponentsInChildren<BikeBox>(true).Length);
        // Passing false to PlayMusic turns looping off on the default music source.
        AudioManager.PlayMusic("bgm", false);
        Assert.False(AudioManager.DefaultMusicSource.loop);

        EnterStage();
        Run("touch right", "wait 1");
        // Restarting in the middle of a ride plays bgm again and unmutes the music that the ride
        // had muted.
        Assert.Contains("[music] bgm", Restart());
        Assert.False(AudioManager.DefaultMusicSource.mute);
    }

    [Fact]
    public void SavedProgressLoadsAndUnreadableProgressStartsAfresh()
    {
        // Seeded with 9 stars and bikes 1 and 2 owned, the second store box shows as selected.
        Start(Saved(5, 9, "1,2", 2));
        Assert.Equal(9, Game.userData.TotalStar);
        Assert.True(UI.storePanel.GetComponentsInChildren<BikeBox>(true)[1].IsSelected);

        // Text that is not JSON falls back to fresh progress: no stars and only stage 1 unlocked.
        Start("{not json");
        Assert.Equal(0, Game.userData.TotalStar);
        Assert.Equal(1, Game.userData.maxStage);
    }

    [Fact]
    public void HomeRoutesAndTheSoundToggleIsKept()
    {
        Start();
        Run("click Canvas/ClassifyPanel/bg/Back");
        Assert.True(Shown("Canvas/HomePanel"));
        Run("click Canvas/HomePanel/Start");
        Assert.True(Shown("Canvas/ClassifyPanel"));
        Run("click Canvas/ClassifyPanel/bg/Back", "click Canvas/HomePanel/Pay");
        Assert.True(Shown("Canvas/HomePanel/PayTest"));

        // With sound off, music is muted and opening the store prints no sound cue. The muted
        // setting survives Restart.
        Run("toggle Canvas/HomePanel/Sound off");
        Assert.True(AudioManager.DefaultMusicSource.mute);
        Assert.DoesNotContain("[sound]", Run("click Canvas/HomePanel/Store"));
        Assert.True(Shown("Canvas/StorePanel"));

        Restart();
        Assert.True(AudioManager.SoundMute);
        // Turning the toggle off and then on unmutes the music, and clicks play their sound again.
        Run("click Canvas/ClassifyPanel/bg/Back", "toggle Canvas/HomePanel/Sound off", "toggle Canvas/HomePanel/Sound on");
        Assert.False(AudioManager.DefaultMusicSource.mute);
        Assert.Contains("[sound] click", Run("click Canvas/HomePanel/Start"));
    }

    [Fact]
    public void ACategoryOpensItsTwentyStagesOnTwoPages()
    {
        Start();
        // The second category starts at stage 21, its second page ends at stage 40, and two page
        // tags are shown.
        Run("click Canvas/ClassifyPanel/bg/Button2");
        Assert.Equal("背景2", Get<Image>("Canvas/StagePanel").sprite.name);
        Assert.Equal("21", TextOf(Cells + "StagePage/Cell1/textId"));
        Assert.Equal("40", TextOf(Cells + "StagePage(Clone)/Cell10/textId"));
        Assert.Equal(2, UI.stagePanel.tags.childCount);

        Run("click Canvas/StagePanel/Back", "click Canvas/ClassifyPanel/bg/Button1");
        Assert.Equal("11", TextOf(Cells + "StagePage(Clone)/Cell1/textId"));
        Run("click Canvas/StagePanel/Back", "click Canvas/ClassifyPanel/Store");
        Assert.True(Shown("Canvas/StorePanel"));
    }

    [Fact]
    public void StageListShowsStarsAndLocksAndPagesByDragging()
    {
        // The stars [3, 1] total 4. With maxStage 3, cell 3 is open and cell 4 is locked.
        Start("{\"stageId\":1,\"maxStage\":3,\"bikeId\":1,\"stars\":[3,1],\"bikes\":[1]}");
        Run("click Canvas/ClassifyPanel/bg/Button1");
        Assert.Equal("4", TextOf("Canvas/StagePanel/textStar"));
        Assert.True(Get<Image>(Cells + "StagePage/Cell1/star3").enabled);
        Assert.False(Get<Image>(Cells + "StagePage/Cell2/star2").enabled);
        Assert.False(Get<Image>(Cells + "StagePage/Cell3/lock").enabled);
        Assert.True(Get<Image>(Cells + "StagePage/Cell4/lock").enabled);

        // Clicking a locked cell shows a message, and clicking the message text closes the panel.
        Run("click " + Cells + "StagePage/Cell4");
        Assert.Equal("通过上一关后解锁", TextOf("Canvas/MessagePanel/Text"));
        Run("click Canvas/MessagePanel/Text");
        Assert.False(Shown("Canvas/MessagePanel"));

        // A 400 drag snaps the content to the second page at -1920. A further 100 drag stays
        // there, and dragging 300 back returns to 0. The current page's tag turns white and the
        // other turns gray.
        Run("drag Canvas/StagePanel/ScrollView -400", "wait 0.5");
        Assert.Equal(-1920f, UI.stagePanel.contentTFM.anchoredPosition.x, 1);
        Assert.Equal(Color.white, UI.stagePanel.tags.GetChild(1).GetComponent<Image>().color);
        Assert.Equal(Color.gray, UI.stagePanel.tags.GetChild(0).GetComponent<Image>().color);
        Run("drag Canvas/StagePanel/ScrollView -100", "wait 0.5");
        Assert.Equal(-1920f, UI.stagePanel.contentTFM.anchoredPosition.x, 1);
        Run("drag Canvas/StagePanel/ScrollView 300", "wait 0.5");
        Assert.Equal(0f, UI.stagePanel.contentTFM.anchoredPosition.x, 1);

        Run("click " + Cells + "StagePage/Cell3", "wait 0.1");
        Assert.True(Shown("Canvas/GamePanel"));
        Assert.Equal(3, Game.userData.stageId);
        Assert.NotNull(GameObject.Find("Stage"));
    }

    [Fact]
    public void StoreUnlocksABikeOnlyWithEnoughStarsAndSelectsAnOwnedOne()
    {
        // Seeded with 15 stars, the box addressed as #2 refuses to unlock, and its message names
        // 40 stars.
        Start(Saved(6, 15));
        Run("click Canvas/ClassifyPanel/Store", "click " + Boxes + "BikeBox(Clone)#2", "click " + Boxes + "BikeBox(Clone)#2/content/button");
        Assert.Equal("需要达到40颗星解锁", TextOf("Canvas/MessagePanel/Text"));
        Assert.False(Shown(Boxes + "BikeBox/content/button"));

        // The first clone box unlocks with these 15 stars and saves bikes [1, 2]. Its button then
        // shows the confirm label, and a second click selects the bike and saves bikeId 2.
        Run("click Canvas/MessagePanel", "click " + Boxes + "BikeBox(Clone)", "click " + Boxes + "BikeBox(Clone)/content/button");
        Assert.False(Shown(Boxes + "BikeBox(Clone)/content/lock"));
        Assert.Equal("确定", TextOf(Boxes + "BikeBox(Clone)/content/button/Text"));
        Assert.Contains("\"bikes\":[1,2]", PlayerPrefs.GetString("UserData"));

        Run("click " + Boxes + "BikeBox(Clone)/content/button");
        Assert.True(Shown(Boxes + "BikeBox(Clone)/content/selected"));
        Assert.False(Shown(Boxes + "BikeBox/content/selected"));
        Assert.Contains("\"bikeId\":2", PlayerPrefs.GetString("UserData"));
        // For six boxes the content is 474 * 5 + 568 + 80 * 5 = 3338 wide.
        Assert.Equal(474 * 5 + 568 + 80 * 5, UI.storePanel.contentTFM.sizeDelta.x);
    }
}
