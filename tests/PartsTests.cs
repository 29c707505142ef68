/*
 * Checks pieces of the game one at a time, some built by hand as bare GameObjects and some reached
 * by driving the host into a stage. The cases load the tables through a coroutine, wrap a two-part
 * SpriteCycle strip at set scroll positions, and follow a ride to check the bike's animation, the
 * background's parallax and the road width. They also sample the fading of the tips text and the
 * held state of a LongPressButton.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : HostTest
{
    [Fact]
    public void TablesLoadThroughCoroutines()
    {
        Start();
        // Clearing IsLoaded after Start lets the load below run from an unloaded state; any
        // MonoBehaviour can host the coroutine, and a StagePage serves as one here.
        typeof(TableManager).GetProperty("IsLoaded").SetValue(null, false);
        MonoBehaviour mono = new GameObject("loader", typeof(StagePage)).GetComponent<StagePage>();
        bool loaded = false;
        mono.StartCoroutine(TableManager.LoadDataAsync(mono, () => loaded = true));
        Run("wait 0.1");
        Assert.True(loaded);
        Assert.Equal(60, TableManager.StageTable.RowCount);
        Assert.Equal(new[] { 20, 20, 20 }, new[] { 1, 2, 3 }.Select(g => TableManager.StageTable.GetRows().Count(r => r.Category == g)));
        StageRow row = TableManager.StageTable.GetRow(41);
        Assert.Equal("41", row.Scene);
        Assert.True(row.Star1 > row.Star2 && row.Star2 > row.Star3);
        Assert.Equal(6, TableManager.StoreTable.RowCount);
        Assert.Equal(0, TableManager.StoreTable.FirstRow.Star);
        Assert.Equal("Bike6", TableManager.StoreTable.LastRow.Prefab);
        // A missing id gives null and prints a message instead of throwing, so the test goes on to
        // check the printed text.
        Assert.Null(TableManager.StoreTable.GetRow(7));
        Assert.Contains("StoreRow: Id = 7 can not find!", Printed);
    }

    [Fact]
    public void SpriteCycleWrapsItsStripAroundTheScroll()
    {
        Start();
        var strip = new GameObject("strip", typeof(SpriteCycle));
        SpriteCycle cycle = strip.GetComponent<SpriteCycle>();
        for (int i = 0; i < 2; i++)
        {
            var part = new GameObject("part" + i, typeof(SpriteRenderer));
            part.transform.SetParent(strip.transform);
            part.GetComponent<SpriteRenderer>().sprite = new Sprite("part", 5, 5);
            cycle.spriteRenderers.Add(part.GetComponent<SpriteRenderer>());
        }
        cycle.position = -17;
        // The two parts stay 5 apart at each position, and which one is on the left changes as the
        // scroll wraps: part0 is on the right at -17 and on the left at 12.
        Assert.Equal(new[] { 3f, -2f }, new[] { strip.transform.GetChild(0).localPosition.x, strip.transform.GetChild(1).localPosition.x });
        cycle.position = 12;
        Assert.Equal(new[] { 2f, 7f }, new[] { strip.transform.GetChild(0).localPosition.x, strip.transform.GetChild(1).localPosition.x });
        strip.transform.localScale = new Vector3(2, 2, 2);
        cycle.offset = 0.5f;
        cycle.position = 4;
        Assert.Equal(-3f, strip.transform.GetChild(0).localPosition.x);
    }

    [Fact]
    public void StagePartsFollowTheRide()
    {
        Start();
        EnterStage();
        SpriteRenderer bike = GameObject.Find("Stage/StartPoint/Bike1(Clone)").GetComponent<SpriteRenderer>();
        var frames = new HashSet<string>();
        Run("touch right");
        // Thirty 0.05 s steps sample 1.5 s of riding, and exactly three different sprite names
        // must show up in that time.
        for (int i = 0; i < 30; i++)
        {
            Run("wait 0.05");
            frames.Add(bike.sprite.name);
        }
        Assert.Equal(3, frames.Count);
        Assert.Equal(Camera.main.transform.position.x, GameObject.Find("Background").transform.position.x);
        // Layer1 scrolls at -0.2 times the camera's x, within 0.1: a camera at x 10 gives a
        // position near -2.
        Assert.Equal(-0.2f * Camera.main.transform.position.x, GameObject.Find("Background/Layer1").GetComponent<SpriteCycle>().position, 0.1f);
        Assert.Equal(0.2f, GameObject.Find("Stage/Road/Road1").GetComponent<LineRenderer>().widthMultiplier, 3);

        Run("wait 9");
        Assert.Equal("frame1", bike.sprite.name);
        Assert.True(Shown("Canvas/WinPanel"));
    }

    [Fact]
    public void TipsBlinkAndHoldButtonsKeepTheirPressOnlyWhileHeld()
    {
        Start();
        Run("click Canvas/ClassifyPanel/bg/Button1", "click Canvas/StagePanel/ScrollView/content/StagePage/Cell1", "wait 0.5");
        Text tips = GameObject.Find("Canvas/GamePanel/content/tips").GetComponent<Text>();
        // The stage is opened without waiting through its opening; sampled 0.5 s apart, the alpha
        // of the tips reads about 0.5, then 0, then 0.5 again.
        Assert.InRange(tips.color.a, 0.45f, 0.55f);
        Run("wait 0.5");
        Assert.InRange(tips.color.a, 0f, 0.05f);
        Run("wait 0.5");
        Assert.InRange(tips.color.a, 0.45f, 0.55f);

        LongPressButton hold = GameObject.Find("Canvas/GamePanel/content/ButtonLeft").GetComponent<LongPressButton>();
        int pressed = 0;
        hold.onPressed = () => pressed++;
        Run("wait 4", "press Canvas/GamePanel/content/ButtonLeft", "wait 0.5");
        Assert.True(hold.IsPressed);
        // 29 to 32 calls in 0.5 s of holding, which is about 60 a second.
        Assert.InRange(pressed, 29, 32);
        Run("release Canvas/GamePanel/content/ButtonLeft");
        Assert.False(hold.IsPressed);
        // A press that is still held while pausing and going home must not stay pressed.
        Run("press Canvas/GamePanel/content/ButtonLeft", "click Canvas/GamePanel/content/Pause", "click Canvas/PausePanel/Home");
        Assert.False(hold.IsPressed);
    }
}
