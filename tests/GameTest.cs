/*
 * What every test starts from: an empty player with the start program's scenes and assets
 * registered, empty PlayerPrefs, the game's static state as at launch, and repeatable random numbers.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    static GameTest() { Levels.Register(); }

    protected GameTest()
    {
        StandIn.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        Application.isEditor = false;
        GameModel.Player = null;
        GameModel.EnemiesList = null;
        GameModel.SurvivalObjectives = null;
        GameModel.GodMode = GameModel.LoggedLaunchApp = GameModel.GameLevelsShowedAdOnDeath = false;
        GameModel.LevelIndex = 1;
        GameModel.LevelIndexSurvival = 0;
        GameModel.Kills = 0;
        MainMenuController.LoadLevelMenuOnStart = false;
        UIMultiplayerCreateGame.Info = null;
        MoreAppsButton._levelLoadCounter = 0;
        foreach (string counter in new[] { "_adCounter", "_adCounterGameStart" })
        {
            typeof(InterstitialIntegration).GetField(counter, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        }
        typeof(ScreenShotMaker).GetField("_lastTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
        ETCInput.SetAxis("Vertical", 0);
        ETCInput.SetAxis("Horizontal", 0);
    }

    protected static void Load(string scene) { Application.LoadLevel(scene); }
    protected static void Wait(float seconds) { StandIn.Run(seconds); }
    protected static void Click(string name) { Program.Run(new[] { "click", name }, ""); }
    protected static bool Active(string name) { return GameObject.Find(name) != null; }
    protected static bool Printed(string text) { return StandIn.Lines.Any(l => l.Contains(text)); }
    protected static int Count(string text) { return StandIn.Lines.Count(l => l.Contains(text)); }

    protected static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, name + " is not active");
        return go;
    }

    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

    protected static T Field<T>(object target, string name) { return (T)Build.FieldOf(target.GetType(), name).GetValue(target); }
    protected static void SetField(object target, string name, object value) { Build.FieldOf(target.GetType(), name).SetValue(target, value); }

    /// <summary>A level of the levels mode, started as the menu's level button starts it, with its first frames run.</summary>
    protected static void StartLevel(int level)
    {
        GameModel.LevelIndex = level;
        Load("GameLevels");
        Wait(0.3f);
    }

    /// <summary>A survival level, started as the menu's survival button starts it, past its 0.4 s start.</summary>
    protected static void StartSurvival(int level)
    {
        SceneLoader.LoadSurvival(level);
        Wait(0.6f);
    }
}
