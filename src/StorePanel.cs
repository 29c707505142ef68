/*
 * Bike store: StorePanel builds one BikeBox per store table row by cloning a template box into a
 * horizontal layout. Each box shows a bike's stats and lock state. Focusing a box enlarges it,
 * shows its button, unfocuses its siblings, then resizes the container through SmartSize and
 * reruns the layout. The box button unlocks a bike when the user's total stars reach the row's
 * requirement, or selects an owned bike. Both paths save user data, and selecting clears the
 * selection marker on sibling boxes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One store card bound to a StoreRow; its properties toggle the lock, button and selection
/// visuals.
/// </summary>
public class BikeBox : MonoBehaviour
{
    public RectTransform ContentTFM;
    public RectTransform TFM;
    public Image imageBackground;
    public Image imageIcon;
    public Text textMaxSpeed;
    public Text textAccSpeed;
    public Text textControl;
    public Text textButton;
    public Text textLock;
    public Text textBikeName;
    public GameObject objectInfo;
    public GameObject objectLock;
    public GameObject objectButton;
    public GameObject objectSelected;

    private bool isLocked;
    private bool isFocus;
    private bool isSelected;

    public StoreRow Data { get; private set; }

    public void SetData(StoreRow row)
    {
        Data = row;
        // The icon sprite is loaded from Resources under Icon/ using the row's icon name.
        imageIcon.sprite = Resources.Load<Sprite>(string.Format("Icon/{0}", row.Icon));
        textMaxSpeed.text = string.Format("极速：{0}", row.MaxSpeed);
        textAccSpeed.text = string.Format("加速：{0}", row.AccSpeed);
        textControl.text = string.Format("操控：{0}", row.Control);
        textBikeName.text = string.Format("{0}", row.Name);
        // Lock state comes from ownership in user data; unlocking by stars happens only in
        // Button_Click.
        IsLocked = !Game.userData.HasBike(row.Id);
        textButton.text = IsLocked ? "解锁" : "确定";
        textLock.text = string.Format("达到{0}颗星解锁", Data.Star);
        // Marks this box when it matches the user's current bike.
        IsSelected = Game.userData.bikeId == Data.Id;
    }

    public void OnFocus()
    {
        IsFocus = true;
    }

    public void Button_Click()
    {
        AudioManager.PlaySound("click");

        if (IsLocked)
        {
            // Compares against the total over all stages; e.g. a row needing 30 stars unlocks at
            // TotalStar 30 or more, and the bike is then owned and saved.
            if (Game.userData.TotalStar >= Data.Star)
            {
                IsLocked = false;
                textButton.text = "确定";
                Game.userData.AddBike(Data.Id);
                Game.SaveUserData();
            }
            else
            {
                UI.messagePanel.Show(string.Format("需要达到{0}颗星解锁", Data.Star));
            }
        }
        else
        {
            Game.userData.bikeId = Data.Id;
            Game.SaveUserData();
            // Clears the marker on every box under the same parent, so only this one stays marked.
            BikeBox[] bikeBoxes = transform.parent.GetComponentsInChildren<BikeBox>();
            for(int i = 0, l = bikeBoxes.Length; i < l; i++)
            {
                bikeBoxes[i].IsSelected = false;
            }
            IsSelected = true;
        }
    }

    public bool IsLocked { get { return isLocked; } set { isLocked = value; objectLock.SetActive(isLocked); } }

    /// <summary>
    /// Focus scales the content by 1.2 and grows the card from 474x498 to 568x600; focusing one box
    /// unfocuses the others in the layout group.
    /// </summary>
    public bool IsFocus
    {
        get
        {
            return isFocus;
        }
        set
        {
            isFocus = value;
            objectButton.SetActive(value);
            if (value)
            {
                ContentTFM.localScale = new Vector3(1.2f, 1.2f, 1f);
                TFM.sizeDelta = new Vector2(568, 600);
                HorizontalLayoutGroup layoutGroup = TFM.GetComponentInParent<HorizontalLayoutGroup>();
                if (layoutGroup != null)
                {
                    BikeBox[] bikeBoxes = layoutGroup.GetComponentsInChildren<BikeBox>();
                    for (int i = 0, l = bikeBoxes.Length; i < l; i++)
                    {
                        BikeBox bikeBox = bikeBoxes[i];
                        // Skipping this box avoids re-entering itself; setting others to false
                        // does not recurse, since that branch never touches siblings.
                        if (bikeBox != this)
                        {
                            bikeBoxes[i].IsFocus = false;
                        }
                    }
                    // The container is resized after the width change and the layout is applied at
                    // once, so the cards are positioned immediately.
                    SmartSize smartSize = layoutGroup.GetComponent<SmartSize>();
                    smartSize.Resize();
                    layoutGroup.SetLayoutHorizontal();
                }
            }
            else
            {
                ContentTFM.localScale = Vector3.one;
                TFM.sizeDelta = new Vector2(474, 498);
            }
        }
    }

    public bool IsSelected { get { return isSelected; } set { isSelected = value; objectSelected.SetActive(value); } }
}

public class StorePanel : Panel
{
    public Text textStar;
    public RectTransform contentTFM;
    public BikeBox bikeBox;

    public void ButtonBack_Click()
    {
        UI.HideAllPanel();
        UI.classifyPanel.Show();
        AudioManager.PlaySound("click");
    }

    public override void Show()
    {
        base.Show();

        SDK.CloseBanner();
        
        textStar.text = Game.userData.TotalStar.ToString();
    }

    public void LoadData()
    {
        textStar.text = Game.userData.TotalStar.ToString();

        StoreRow[] rows = TableManager.StoreTable.GetRows();
        if(rows.Length == 0)
        {
            return;
        }

        // The first row uses the template box itself and is forced unlocked, overriding the
        // ownership check in SetData.
        bikeBox.SetData(rows[0]);
        bikeBox.IsLocked = false;
        // Falls back to the first box when no row matches the user's bike id.
        BikeBox selectedBox = bikeBox;
        for (int i = 1, l = rows.Length; i < l; i++)
        {
            BikeBox newBox = Instantiate(bikeBox, contentTFM);
            newBox.transform.localScale = Vector3.one;
            // Clones copy the template's current state, so focus is cleared on each.
            newBox.IsFocus = false;
            newBox.IsLocked = !Game.userData.HasBike(rows[i].Id);
            newBox.SetData(rows[i]);
            if (Game.userData.bikeId == rows[i].Id)
            {
                selectedBox = newBox;
            }
        }

        // Width is recomputed once all clones exist, then the layout is applied immediately.
        contentTFM.GetComponent<SmartSize>().Resize();
        contentTFM.GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();

        ScrollRect scrollRect = GetComponentInChildren<ScrollRect>(true);
        // Scrolling is enabled only with more than three bikes.
        scrollRect.enabled = rows.Length > 3;

        // Focusing last also unfocuses every other box, including the template, and resizes the
        // container for the enlarged card.
        selectedBox.IsFocus = true;
    }
}
