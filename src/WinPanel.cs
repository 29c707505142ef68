/*
 * Result screen after a finished stage. Show takes the earned star count, finish time and three
 * star time thresholds. It displays them and pops in each earned star with a staggered DOTween
 * animation. The buttons return to the stage list, replay the stage, or go on to the next stage,
 * falling back to the classify panel after every 20th stage.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : Panel
{
    public Image[] stars;
    public Text textTimer;
    public Text textStar1;
    public Text textStar2;
    public Text textStar3;

    public void ButtonHome_Click()
    {
        Game.ClearStage();
		
		 UI.HideAllPanel();
        UI.stagePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void ButtonRestart_Click()
    {
		UI.HideAllPanel();
        UI.gamePanel.Show();
        Game.LoadStage(0);
        AudioManager.PlaySound("click");
    }

    public void ButtonNext_Click()
    {
		UI.HideAllPanel();
        // Any multiple of 20 ends a run of stages; e.g. after stage 20 or 40 the classify panel
        // opens instead of loading 21 or 41.
        if (Game.userData.stageId % 20 == 0)
        {
            UI.classifyPanel.Show();
        }
        else
        {
            UI.gamePanel.Show();
            Game.LoadStage(Game.userData.stageId + 1);
        }
		
        AudioManager.PlaySound("click");
    }

    /// <summary>
    /// Star images beyond the earned count are hidden; the earned ones are animated in.
    /// </summary>
    public void Show(int star, float timer, float star1t, float star2t, float star3t)
    {
        base.Show();

        SDK.showInters();

       // Applies any non-zero bike id held on the fail panel and then resets it, as
       // StagePanel.Show does.
       if (UI.failPanel.nowBikeid != 0) {
            Game.userData.bikeId = UI.failPanel.nowBikeid;
            UI.failPanel.nowBikeid = 0;
        }

        stars[0].enabled = star > 0;
        stars[1].enabled = star > 1;
        stars[2].enabled = star > 2;

        if (star > 0)
        {
			
            RectTransform star1 = stars[0].transform as RectTransform;
            // Scale 0 keeps the star invisible until its pop-in; the delays of 0.5, 0.7 and 0.9 s
            // stagger the three stars.
            star1.localScale = new Vector3(0, 0, 0);
            
            DOVirtual.DelayedCall(0.5f, () =>
            {
                // Each star starts three times larger and 200 units below its anchor, then shrinks
                // to 1 and rises into place in 0.2 s with an overshooting ease.
                star1.localScale = new Vector3(3, 3, 3);
                star1.anchoredPosition = new Vector2(0f, -200f);
                star1.DOScale(1, 0.2f);
                star1.DOAnchorPos(Vector2.zero,0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }

        if (star > 1)
        {
			
            RectTransform star2 = stars[1].transform as RectTransform;
            star2.localScale = new Vector3(0, 0, 0);
            
            DOVirtual.DelayedCall(0.7f, () =>
            {
                star2.localScale = new Vector3(3, 3, 3);
                star2.anchoredPosition = new Vector2(0f, -200f);
                star2.DOScale(1, 0.2f);
                star2.DOAnchorPos(Vector2.zero, 0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }

        if (star > 2)
        {
			
            RectTransform star3 = stars[2].transform as RectTransform;
            star3.localScale = new Vector3(0, 0, 0);
           
            DOVirtual.DelayedCall(0.9f, () =>
            {
                star3.localScale = new Vector3(3, 3, 3);
                star3.anchoredPosition = new Vector2(0f, -200f);
                star3.DOScale(1, 0.2f);
                star3.DOAnchorPos(Vector2.zero,0.2f).SetEase(Ease.OutBack);
                AudioManager.PlaySound("star");
            });
        }

        // The time shows two decimals; the thresholds use default float formatting.
        textTimer.text = timer.ToString("f2");
        textStar1.text = star1t.ToString();
        textStar2.text = star2t.ToString();
        textStar3.text = star3t.ToString();
    }
}
