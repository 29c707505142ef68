/*
 * Persists the player's progress and switches scenes. On start the object survives scene loads,
 * restores saved JSON from PlayerPrefs, starts music and loads the data tables. Static helpers
 * then save progress and load either a numbered stage scene or the clear scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using LitJson;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
	public const int MAX_STAGE = 60;

	public static UserData userData;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
		LoadUserData();
		AudioManager.PlayMusic("bgm", true);
		StartCoroutine(TableManager.LoadDataAsync(this, () =>
		{
			UI.storePanel.LoadData();
		}));
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDK.QuiteGame();
        }
    }

	void LoadUserData()
	{
		try
		{
			var userDataText = PlayerPrefs.GetString("UserData", string.Empty);
			userData = JsonMapper.ToObject<UserData>(userDataText);
		}
		catch
		{
			Debug.LogWarning("Load UserData Fail.");
		}

        // Covers both a parse failure and absent data: a fresh record is created and written back
        // at once.
        if (userData == null)
        {
            userData = new UserData();
            SaveUserData();
        }
	}

    public static void SaveUserData()
    {
        if (userData == null)
        {
            return;
        }

        var userDataText = JsonMapper.ToJson(userData);
        PlayerPrefs.SetString("UserData", userDataText);
        PlayerPrefs.Save();
    }

	public static void LoadStage(int stageId = 0)
	{
        SDK.Bannerprestrain();

        // Ids above MAX_STAGE are clamped, so 75 becomes 60; zero or a negative id reuses the
        // saved stage instead of overwriting it.
        stageId = stageId <= MAX_STAGE ? stageId : MAX_STAGE;
        if (stageId > 0)
        {
            userData.stageId = stageId;
            SaveUserData();
        }
        else
        {
            stageId = userData.stageId;
        }

        AudioManager.SetMusicMute(true);
		// Each stage scene is named by its number.
		SceneManager.LoadScene(stageId.ToString());
	}

	public static void ClearStage()
	{
		SceneManager.LoadScene("Clear");
		AudioManager.SetMusicMute(false);
		AudioManager.PlayMusic("bgm", true);
	}

	public static void UpdateStage(int stageId, int star)
	{
		if (userData != null)
		{
			userData.UpdateStage(stageId, star);
			SaveUserData();
		}
	}
}
