/*
 * In-game HUD. Every frame it copies the hold-button states into the GameController, it displays
 * the timer, and on the first touch it fires a one-shot onStart callback. Show puts the panel back
 * into a waiting state, with isInit false and the tips visible. Init must be called after Show
 * before any input is passed on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GamePanel : Panel
{
    public GameObject objTips;
    public Text textTimer;
    public GameController game;
    public UnityAction onStart;

    public LongPressButton buttonSpeedUp;
    public LongPressButton buttonSpeedDown;
    public LongPressButton buttonLeft;
    public LongPressButton buttonRight;

    private bool isInit;


    void Start()
    {
        // Buttons are matched by GameObject name, overwriting any references assigned in the
        // inspector; a renamed button stays null and throws in Update.
        LongPressButton[] buttons = GetComponentsInChildren<LongPressButton>();
        for(int i = 0, imax = buttons.Length; i < imax; ++i)
        {
            LongPressButton b = buttons[i];
            if(b.name == "ButtonLeft")
            {
                buttonLeft = b;
            }
            else if(b.name == "ButtonRight")
            {
                buttonRight = b;
            }
            else if(b.name == "ButtonSpeedUp")
            {
                buttonSpeedUp = b;
            }
            else if(b.name == "ButtonSpeedDown")
            {
                buttonSpeedDown = b;
            }
        }
    }

    public void Init()
    {
        isInit = true;
        textTimer.text = "0.00";
    }

    void Update()
    {
        if (!isInit)
        {
            return;
        }
        // While the guide is visible, the controller flags are not cleared, so they keep whatever
        // values they had before.
        if (UI.guidePanel.gameObject.activeSelf)
        {
            return;
        }
        // Clearing all four flags each frame means a flag is set only while its button is held.
        game.IsSpeedUp = false;
        game.IsSpeedDown = false;
        game.IsTurnLeft = false;
        game.IsTurnRight = false;

        // Speed-up wins when both speed buttons are held, and left wins over right in the same
        // way.
        if (buttonSpeedUp.IsPressed)
        {
            game.IsSpeedUp = true;
        }
        else if (buttonSpeedDown.IsPressed)
        {
            game.IsSpeedDown = true;
        }

        if (buttonLeft.IsPressed)
        {
            game.IsTurnLeft = true;
        }
        else if (buttonRight.IsPressed)
        {
            game.IsTurnRight = true;
        }

        // Any touch after Init fires onStart; setting it to null makes it run once per assignment.
        if(onStart != null && Input.touchCount > 0)
        {
            onStart();
            onStart = null;
            objTips.SetActive(false);
        }
    }

    public void SetTimer(float t)
    {
        // Worked example: 3.14159 displays as "3.14".
        textTimer.text = string.Format("{0:0.00}", t);
    }

    public void ButtonPause_Click()
    {
        UI.pausePanel.Show();

    }

    public void ButtonRestart_Click()
    {
        UI.HideAllPanel();
        UI.gamePanel.Show();
        Game.LoadStage(0);

    }
    public void HideContent()
    {
        // The first child holds the visible content, so hiding it keeps the panel itself active
        // and its Update running.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    public void ShowContent()
    {
        textTimer.text = "0.00";
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public override void Show()
    {
        base.Show();
        SDK.GameADprestrain(1,"失败结算");
       textTimer.text = "0.00";

        isInit = false;
        objTips.SetActive(true);
    }

}
