/*
 * Persistent root that finds every panel among its children, including inactive ones, and exposes
 * them as static fields for the rest of the game. Awake hides them all and opens the classify
 * panel, so the static references are valid only after Awake. HideAllPanel is the usual step
 * before showing the next screen. On quit the panels are destroyed and most references cleared.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour
{
    public static HomePanel homePanel;
    public static StagePanel stagePanel;
    public static StorePanel storePanel;
    public static GamePanel gamePanel;
    public static WinPanel winPanel;
    public static FailPanel failPanel;
    public static PausePanel pausePanel;
    public static MessagePanel messagePanel;
    public static GuidePanel guidePanel;
	public static ClassifyPanel classifyPanel;

    private void Awake()
    {
        // Keeps this object across scene loads so the static panel references stay valid.
        DontDestroyOnLoad(gameObject);
        // The true argument includes inactive children, so panels disabled in the scene are still
        // found.
        homePanel = GetComponentInChildren<HomePanel>(true);
        stagePanel = GetComponentInChildren<StagePanel>(true);
        storePanel = GetComponentInChildren<StorePanel>(true);
        gamePanel = GetComponentInChildren<GamePanel>(true);
        guidePanel = GetComponentInChildren<GuidePanel>(true);
        winPanel = GetComponentInChildren<WinPanel>(true);
        failPanel = GetComponentInChildren<FailPanel>(true);
        pausePanel = GetComponentInChildren<PausePanel>(true);
        messagePanel = GetComponentInChildren<MessagePanel>(true);
		classifyPanel = GetComponentInChildren<ClassifyPanel>(true);

        // After hiding every panel, only the classify panel is visible at start.
        HideAllPanel();

			classifyPanel.Show();
    }

    /// <summary>
    /// The pause panel is hidden here too, so its Hide resets both time scales whenever the screen
    /// changes.
    /// </summary>
    public static void HideAllPanel()
    {
        homePanel.Hide();
        stagePanel.Hide();
        storePanel.Hide();
        gamePanel.Hide();
        guidePanel.Hide();
        winPanel.Hide();
        failPanel.Hide();
        pausePanel.Hide();
        messagePanel.Hide();
        classifyPanel.Hide();
    }

    private void OnApplicationQuit()
    {
        Destroy(homePanel.gameObject);
        Destroy(stagePanel.gameObject);
        Destroy(storePanel.gameObject);
        Destroy(gamePanel.gameObject);
        Destroy(guidePanel.gameObject);
        Destroy(winPanel.gameObject);
        Destroy(failPanel.gameObject);
        Destroy(pausePanel.gameObject);
        Destroy(messagePanel.gameObject);
        Destroy(classifyPanel.gameObject);

        homePanel = null;
        stagePanel = null;
        storePanel = null;
        gamePanel = null;
        winPanel = null;
        failPanel = null;
        pausePanel = null;
        messagePanel = null;
        classifyPanel = null;
    }
}
