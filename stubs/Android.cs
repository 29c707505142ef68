// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass, AndroidJavaObject) and for the
// game's Android activity behind it (GameActivity): ads, billing and quit. Not the Android side:
// ads only print, and billing always answers unpaid.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;

        public AndroidJavaObject(object target) { this.target = target; }

        /// <summary>Calls the Java-side method of that name.</summary>
        public void Call(string methodName, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(methodName);
            if (m == null)
            {
                throw new MissingMethodException(target.GetType().Name, methodName);
            }
            m.Invoke(target, args.Length == 0 ? null : args);
        }

        public virtual T GetStatic<T>(string fieldName)
        {
            throw new MissingFieldException(target.GetType().Name, fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(className) { this.className = className; }

        /// <summary>UnityPlayer's currentActivity is the stand-in activity.</summary>
        public override T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return (T)(object)new AndroidJavaObject(new GameActivity());
            }
            return base.GetStatic<T>(fieldName);
        }
    }

    /// <summary>The activity's methods that SDK calls.</summary>
    public class GameActivity
    {
        public void QuiteGame() { Application.Quit(); }

        public void GameADprestrain() { Console.WriteLine("[ad] preloaded"); }

        public void showInters() { Console.WriteLine("[ad] interstitial shown"); }

        /// <summary>Plays a rewarded video, then tells the game it closed, as UnitySendMessage does.</summary>
        public void showVideo(string name)
        {
            Console.WriteLine("[ad] rewarded video played for " + name);
            GameObject sdk = GameObject.Find("SDK");
            if (sdk != null)
            {
                sdk.SendMessage("IsAddCoins", "close");
            }
        }

        /// <summary>The billing stand-in: no purchase is ever made.</summary>
        public void Payment(int id, string text)
        {
            Console.WriteLine("[pay] request {0} {1}: unpaid", id, text);
        }
    }
}
