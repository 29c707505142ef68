/*
 * Bridges to the Android activity through Unity's AndroidJavaClass. On Awake it keeps its
 * GameObject across scene loads and caches the current activity, which the static wrappers call by
 * method name. Each wrapper acts only on Android and logs exceptions rather than throwing them.
 * IsAddCoins records ad results in the static isAdd and isClose flags, which panels such as
 * FailPanel poll every frame.
 */
using UnityEngine;

public class SDK : MonoBehaviour
{

    private static AndroidJavaClass unityClass;
    /// <summary>
    /// Stays null off Android or when the lookup fails; the wrappers' calls then throw inside their
    /// try blocks and are only logged.
    /// </summary>
    private static AndroidJavaObject currActivity;


    private void Awake()
    {
        // Keeping the object across scene loads keeps its instance methods reachable by name for
        // the lifetime of the app.
        DontDestroyOnLoad(gameObject);
        GetSdk();
    }
    public void GetSdk()
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {
                unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
               

            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }
        }
        }

    public static void Payment(int id,string str)
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("Payment", id, str);
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public void BuySuccess(string id)
    {
        Debug.LogFormat("Unity支付成功"+id);
    }

    public static void QuiteGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("QuiteGame");
                Debug.Log("退出");
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }
          

        }
    }

    /// <summary>
    /// 预加载广告
    /// </summary>
    /// <param name="ADindex">1 失败界面， 2 视频界面， 3插屏</param>
    public static void GameADprestrain(int ADindex ,string str)
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {        
                currActivity.Call("GameADprestrain");
                Debug.Log($"广告预加载");
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }
           

        }
    }

    public static bool IsShowAdButton()
    {
        bool isShowAdButton = true;
        if (Application.platform ==RuntimePlatform.Android)
        {

        }
        return isShowAdButton;
    }

    public static void Bannerprestrain()
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {
                Debug.Log("预加载banner");
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }



        }
    }


    public static void ShowBanner()
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {
                Debug.Log("展示banne");
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }

        }
    }

    public static void CloseBanner()
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {
                Debug.Log("guanbi");
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }

        }


    }

    public static bool isAdd;


    public void IsAddCoins(string str)
    {
        Debug.Log("加金币"+str);
        // Unrecognized strings leave both flags unchanged, and "close" sets isClose without
        // touching isAdd, so isAdd keeps its last value.
        switch (str)
        {
            case "success":
                isAdd = true;


                break;
            case "fail":
                isAdd = false;
                break;
            case "close":
                isClose = true;

                break;

        }
        Debug.Log("isAdd"+isAdd);
    }


    /// <summary>
    /// Stays true until a reader clears it; FailPanel.Update resets it after it acts on the flag.
    /// </summary>
    public static bool isClose;
    public static void showInters()
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {
                currActivity.Call("showInters");
                Debug.Log("插屏");
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }

        }
    }

    public static void showVideo( string str)
    {
        if (Application.platform ==RuntimePlatform.Android)
        {
            try
            {
                // Passes str through to the Java showVideo method; FailPanel passes its own object
                // name here.
                currActivity.Call("showVideo", str);
                Debug.Log("插屏");

            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }

        }

    }



}
