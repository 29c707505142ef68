/*
 * Category selection screen. Three buttons record the chosen category and switch to the stage
 * panel, and a back button returns to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassifyPanel : Panel
{
    public int category;
    void Start()
    {

        // Listeners are wired by child path, so renaming anything under bg makes Find return null
        // and Start throw.
        transform.Find("bg/Button1").GetComponent<Button>().onClick.AddListener(delegate () { ButtonCategory_Click(1); });
        transform.Find("bg/Button2").GetComponent<Button>().onClick.AddListener(delegate () { ButtonCategory_Click(2); });
        transform.Find("bg/Button3").GetComponent<Button>().onClick.AddListener(delegate () { ButtonCategory_Click(3); });
        transform.Find("bg/Back").GetComponent<Button>().onClick.AddListener(ButtonBack);

    }

    public void ButtonCategory_Click(int category)
    {
        // Assigned before LoadData runs, so anything that reads it during the load sees the new
        // category.
        this.category = category;

        UI.HideAllPanel();
        UI.stagePanel.LoadData();
        UI.stagePanel.Show();
        // Worked example: category 2 loads the Resources sprite "ClassifyPanelBg/背景2"; this panel
        // is already hidden, so the new background appears the next time it is shown.
        transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("ClassifyPanelBg/" + "背景" + category, typeof(Sprite)) as Sprite;
        AudioManager.PlaySound("click");
    }

    public void ButtonBack()
    {
        UI.HideAllPanel();
        UI.homePanel.Show();
        AudioManager.PlaySound("click");


    }

    public void ButtonStore_Click()
    {
        UI.HideAllPanel();
        UI.storePanel.Show();

        AudioManager.PlaySound("click");

    }

    public override void Show()
    {
        base.Show();
        SDK.CloseBanner();

    }

    public override void Hide()
    {
        base.Hide();

    }
}
