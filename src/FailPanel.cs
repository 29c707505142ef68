/*
 * Failure screen. It shows the current bike, offers a random better bike for a trial through a
 * video, and runs a 10-second countdown ring that returns to stage select when it empties. In the
 * trial flow, ButtonTestBike requests a video. When SDK.isClose turns true, Update saves the real
 * bike in nowBikeid, equips testBikeid and restarts the stage, and the next Show restores the
 * saved bike.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FailPanel : Panel
{
    public Image imageBike;
    public Image imageCircle;
    public Image imageTestBike;
    public Text textBikeName;

    public int testBikeid,nowBikeid;

    public void ButtonHome_Click()
    {
		Game.ClearStage();
		UI.HideAllPanel();
		UI.stagePanel.Show();

        AudioManager.PlaySound("click");

        imageCircle.DOKill();
    }

    public void ButtonRestart_Click()
    {
        UI.HideAllPanel();
		UI.gamePanel.Show();
		Game.LoadStage(0);

        AudioManager.PlaySound("click");

        imageCircle.DOKill();




    }

    public void ButtonTestBike()
    {
        SDK.showVideo(this.transform.name);
    }


    void Update()
    {





        if (SDK.isClose)
        {
            // Saves the bike the player really owns so that Show can put it back after the trial
            // run.
            nowBikeid = Game.userData.bikeId;
            Game.userData.bikeId = testBikeid;
            ButtonRestart_Click();
            SDK.isClose = false;




        }
    }

    public override void Show()
    {
        base.Show();
        SDK.showInters();



        StoreRow row = TableManager.StoreTable.GetRow(Game.userData.bikeId);
        imageBike.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", row.Icon));

        // A nonzero nowBikeid means a trial run just ended; the bike is restored and the marker
        // cleared so this happens only once.
        if (nowBikeid != 0)
        {
            Game.userData.bikeId = nowBikeid;
            nowBikeid = 0;

        }

        if (Game.userData.bikeId < 6)
        {
            // Random.Range with integers excludes its upper bound, so bike 3 offers one of 4, 5 or
            // 6; bike 6 or higher hides the offer.
            testBikeid = Random.Range(Game.userData.bikeId + 1, 7);
            StoreRow testRow = TableManager.StoreTable.GetRow(testBikeid);
            imageTestBike.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", testRow.Icon));
            textBikeName.text = testRow.Name;
            imageTestBike.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            imageTestBike.transform.parent.gameObject.SetActive(false);
        }

        // Killing any earlier countdown first stops its OnComplete from firing on a panel shown
        // again; the buttons and Hide kill it for the same reason.
        imageCircle.DOKill();
        imageCircle.fillAmount = 1f;
        imageCircle.DOFillAmount(0f, 10f).OnComplete(delegate () {
            Game.ClearStage();
            UI.HideAllPanel();
            UI.stagePanel.Show();
        }).SetEase(Ease.Linear);
    }

    public override void Hide()
    {
        base.Hide();

        imageCircle.DOKill();
    }
}
