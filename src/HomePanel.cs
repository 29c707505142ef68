/*
 * Home screen that routes to category selection or the store, activates the payTest object, and
 * toggles all audio.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomePanel : Panel {

    [Header("接sdk,测试支付时使用")]
    public GameObject payTest;


    public void ButtonStart_Click()
    {
        UI.HideAllPanel();
        UI.classifyPanel.Show();

        AudioManager.PlaySound("click");
    }

    public void ButtonStore_Click()
    {
        UI.HideAllPanel();
        UI.storePanel.Show();
        AudioManager.PlaySound("click");
    }

    public void ButtonPayClick()
    {
        payTest.SetActive(true);
    }


    public void ToggleSound_Changed(bool b)
  {
      AudioManager.PlaySound("click");
      // The toggle mutes music and sound together: on unmutes both, and off mutes both.
      AudioManager.SetMusicMute(!b);
      AudioManager.SetSoundMute(!b);
  }

    public override void Show()
    {
        base.Show();

        SDK.CloseBanner();

    }
}
