/*
 * Pause overlay that freezes both Unity time and DOTween tweens while shown and restores them when
 * hidden. Its buttons return to the stage list, restart the stage, or resume.
 */
using UnityEngine;
using DG.Tweening;

public class PausePanel : Panel
{
    private void Start()
    {
        SDK.showInters();
    }

    private void Update()
    {
        
    }

    public void ButtonHome_Click()
    {
        Game.ClearStage();

        // HideAllPanel also hides this panel, so both time scales are back at 1 before the next
        // panel shows.
        UI.HideAllPanel();

        UI.stagePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void ButtonRestart_Click()
    {
        Game.LoadStage(0);

        UI.HideAllPanel();

        UI.gamePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void ButtonContinue_Click()
    {
        Hide();
        AudioManager.PlaySound("click");
    }

    public override void Show()
    {
        base.Show();
        // Zeroing both scales stops scaled-time timing and DOTween tweens together.
        Time.timeScale = 0f;
        DOTween.timeScale = 0f;
    }

    public override void Hide()
    {
        base.Hide();
        Time.timeScale = 1f;
        DOTween.timeScale = 1f;
    }
}
