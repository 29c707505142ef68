/*
 * Stage selection screen for the category chosen on the classify panel. LoadData walks the stage
 * table and fills page cells with each matching stage's id, stars and lock state, adding a page
 * from the template when one fills up. It then builds one indicator tag per page and enables
 * paging through ScrollView when there is more than one page. Show refreshes stars and locks on
 * the existing cells, sets the category background and applies any bike id held on the fail panel.
 * Clicking an unlocked cell loads that stage and switches to the game panel.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class StagePanel : Panel
{
    public RectTransform tags;
    public StagePage page;
    public RectTransform contentTFM;
    public Text textStar;

    private int totalStars;

    private void Start()
    {
        // Includes inactive cells so that cells on hidden pages are wired too.
        StageCell[] cells = GetComponentsInChildren<StageCell>(true);
        for(int i = 0, l = cells.Length; i < l; i++)
        {
            cells[i].onclick = StageCell_Click;
        }
    }

    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.classifyPanel.Show();
        AudioManager.PlaySound("click");
    }

    public void StageCell_Click(StageCell sender)
    {
        // A locked cell only shows a message and loads nothing.
        if(sender.IsLocked)
        {
			UI.messagePanel.Show("通过上一关后解锁");
			return;
        }

        AudioManager.PlaySound("click");

        Game.LoadStage(sender.StageId);
        UI.HideAllPanel();
        UI.gamePanel.Show();
    }

    private void InitTags(int n)
    {
        // Removes every tag but the first, which is kept as the template for clones.
        for(int i = tags.childCount - 1; i > 0; i--)
        {
            Transform child = tags.GetChild(i);
            Destroy(child.gameObject);
        }

        Transform first = tags.GetChild(0);

        // Clones the template n-1 times, so n of 0 or 1 leaves only the template.
        for(int i = 1; i < n; i++)
        {
            Transform child = Instantiate(first.gameObject).transform;
            // SetParent keeps the world transform by default, so scale and rotation are reset
            // afterwards.
            child.SetParent(tags);
            child.localScale = Vector3.one;
            child.localRotation = Quaternion.identity;
        }
    }

    private void EnableTag(int tag)
    {
        for(int i = 0, l = tags.childCount; i < l; i++)
        {
            // Shows the tag at the given page index in white and the rest in grey; it is also
            // assigned as ScrollView.onCenter.
            tags.GetChild(i).GetComponent<Image>().color = (i == tag) ? Color.white : Color.gray;
        }
    }

    public override void Show()
    {
        base.Show();

        SDK.CloseBanner();

		// A non-zero nowBikeid on the fail panel becomes the user's bike and is then reset to 0,
		// so it applies only once.
		if (UI.failPanel.nowBikeid != 0) {
            Game.userData.bikeId = UI.failPanel.nowBikeid;
            UI.failPanel.nowBikeid = 0;
        }

		 totalStars=0;
		 // The background sprite path is built from the classify panel's category.
		 transform.GetComponent<Image>().sprite = Resources.Load("ClassifyPanelBg/背景"+ UI.classifyPanel.category,typeof(Sprite))as Sprite;
		 UserData userData = Game.userData;
        // Without the inactive flag only active cells are found, so totalStars sums just the
        // visible cells, whereas LoadData shows TotalStar over every stage.
        StageCell[] stageCells = GetComponentsInChildren<StageCell>();
        for(int j = 0, l = stageCells.Length; j < l; j++)
        {
            totalStars+=Game.userData.StageStar(stageCells[j].StageId);
            stageCells[j].Star = Game.userData.StageStar(stageCells[j].StageId);
            stageCells[j].IsLocked = userData.IsStageLocked(stageCells[j].StageId);
        }
		 textStar.text =totalStars.ToString();
    }

    public void LoadData()
    {

        textStar.text = Game.userData.TotalStar.ToString();

        StageRow[] rows = TableManager.StageTable.GetRows();
        if(rows.Length == 0)
        {
            return;
        }
        UserData userData = Game.userData;

        // Resets the content to the first page.
        contentTFM.transform.localPosition = new Vector2(0,0);

        StageCell[] stageCells = page.cells;

        // idx is the next free cell on the current page; stageCells is switched to another page
        // whenever idx reaches its length.
        int idx = 0;
        for (int i = 0; i < rows.Length; i++)
        {
            if(rows[i].Category == UI.classifyPanel.category)
            {
                // The current page is full; e.g. with 10 cells per page the 11th matching stage
                // goes to the next page.
                if (idx == stageCells.Length)
                {
                    // While fewer than 20 cells exist in total, counting inactive ones, a new page
                    // is cloned into contentTFM; otherwise the last existing page is reused, so
                    // repeated loads recycle pages instead of growing.
                    if (GetComponentsInChildren<StageCell>(true).Length < 20)
                    {
                        StagePage stagePage;

                        stagePage = Instantiate(page, contentTFM);
                        stagePage.transform.localScale = Vector3.one;
                        stageCells = stagePage.cells;
                    }
                    else
                    {
                        StagePage[] stagePages = GetComponentsInChildren<StagePage>(true);
                        stageCells = stagePages[stagePages.Length - 1].cells;
                    }
					
					 idx = 0;
                }

                StageRow row = rows[i];
                StageCell cell = stageCells[idx];
                int star = userData.StageStar(row.Id);

                // The StageId setter also updates the cell's label.
                cell.StageId = row.Id;
                cell.Star = star;
                cell.IsLocked = userData.IsStageLocked(row.Id);
                // Reactivates cells that an earlier load hid.
                cell.gameObject.SetActive(true);

                idx++;
            }
        }

        // One tag per page under contentTFM, with the first page highlighted to match the reset
        // position.
        InitTags(contentTFM.childCount);
        EnableTag(0);

		
        // Hides the leftover cells on the page filled last.
        for (; idx < stageCells.Length; idx++)
        {
            stageCells[idx].gameObject.SetActive(false);
        }

        ScrollView scrollView = GetComponentInChildren<ScrollView>(true);
        // Paging needs two or more pages; Init recomputes the snap points from the active pages
        // and onCenter keeps the tags in step.
        if (contentTFM.childCount > 1)
        {
            scrollView.enabled = true;
            scrollView.Init();
            scrollView.onCenter = EnableTag;
        }
        else
        {
            scrollView.enabled = false;
        }
    }
}
