using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Runs the host from a clean engine with empty PlayerPrefs, capturing what it prints.</summary>
public abstract class HostTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <summary>Starts with the saved progress given, and returns what the start printed.</summary>
    protected string Start(string savedUserData = null)
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        if (savedUserData != null)
        {
            PlayerPrefs.SetString("UserData", savedUserData);
        }
        return Restart();
    }

    /// <summary>Starts again as a new process would, keeping PlayerPrefs.</summary>
    protected string Restart()
    {
        typeof(TableManager).GetProperty("IsLoaded").SetValue(null, false);
        Game.userData = null;
        int from = output.GetStringBuilder().Length;
        Host.Start();
        Run("wait 0.5");
        return output.ToString().Substring(from);
    }

    protected string Printed { get { return output.ToString(); } }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        Array.ForEach(commands, Host.Run);
        return output.ToString().Substring(from);
    }

    protected static bool Shown(string path) { return Host.Find(path) != null; }

    protected static T Get<T>(string path) { return (Host.Find(path) ?? GameObject.Find(path)).GetComponent<T>(); }

    protected static string TextOf(string path) { return Get<Text>(path).text; }

    /// <summary>Opens a stage from its category's list and waits through the opening, past the guide.</summary>
    protected string EnterStage(string cell = "StagePage/Cell1", int category = 1)
    {
        return Run("click Canvas/ClassifyPanel/bg/Button" + category) + Play("click Canvas/StagePanel/ScrollView/content/" + cell);
    }

    /// <summary>Runs the command that loads a stage, then waits through the opening, past the guide.</summary>
    protected string Play(string command)
    {
        string printed = Run(command, "wait 6.5");
        return printed + (Shown("Canvas/GuidePanel") ? Run("click Canvas/GuidePanel/buttonOK") : "");
    }

    protected static string Saved(int maxStage, int stars, string bikes = "1", int bikeId = 1)
    {
        return string.Format("{{\"stageId\":1,\"maxStage\":{0},\"bikeId\":{3},\"stars\":[{1}],\"bikes\":[{2}]}}",
            maxStage, string.Join(",", new int[stars / 3].Select(i => 3)), bikes, bikeId);
    }

    public void Dispose() { Console.SetOut(console); }
}
