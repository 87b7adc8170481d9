/*
 * Exercises the main menu scene: launch logging, the single weapon preview, the levels list and
 * its auto-scroll, panel switching, level and survival buttons, and the route back from survival.
 * Each test loads Menu and waits a tenth of a second so Start has run before it clicks objects by
 * name. Several tests load Menu a second time to check behaviour that happens only once, such as
 * the launch event or a survival button's new tag; these rely on PlayerPrefs and the statics that
 * the base constructor resets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuStartShowsTheMainPanelLogsTheLaunchOnceAndScrollsToTheUnlockedLevel()
    {
        GameModel.LevelUnlocked = 4;
        Load("Menu");
        Wait(0.1f);
        Assert.True(Active("MainPanel"));
        Assert.True(Printed("v 1.08  GooglePlay, nds = False"));
        Assert.Equal(1, Count("Flurry event LaunchApp"));
        // Collects the weapon groups enabled in the menu preview. Exactly one must be enabled, and
        // it must never be None, Sniper, Watergun or Flamethrower.
        WeaponTypes[] shown = Find("WeaponGroups").GetComponentsInChildren<ObjectGroup>().Where(g => g.IsGroupEnabled)
            .Select(g => (WeaponTypes)System.Enum.Parse(typeof(WeaponTypes), g.name)).ToArray();
        Assert.Single(shown);
        Assert.DoesNotContain(shown[0], new[] { WeaponTypes.None, WeaponTypes.Sniper, WeaponTypes.Watergun, WeaponTypes.Flamethrower });

        Click("Version");
        Assert.Equal(GameModel.GameVersion, Text("VersionText"));
        Click("Levels");
        // Opening the list selects the highest unlocked level's button for keyboard navigation.
        Assert.Same(Get<Button>("Level4"), Button.selected);
        // After 4.5 s the list has scrolled until Level4 is above Marker. The extra second proves
        // the scroll has stopped.
        Wait(4.5f);
        Transform content = Find("LevelsContent").transform;
        Assert.True(Find("Level4").transform.position.y > Find("Marker").transform.position.y);
        float stopped = content.position.y;
        Wait(1);
        Assert.Equal(stopped, content.position.y);

        Load("Menu");
        Wait(0.1f);
        // The second menu load must not log the launch again.
        Assert.Equal(1, Count("Flurry event LaunchApp"));
        // Escape on the main panel requests that the application quit.
        StandIn.Press("Escape");
        Wait(0.1f);
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void AutoScrollGivesUpAfterFourSeconds()
    {
        // With level 20 unlocked, the target is far away. After five seconds the content sits
        // between 97.5 and 100.25 (25 × 3.9 and 25 × 4.01), which fits scrolling about 25 units a
        // second and giving up at four seconds.
        GameModel.LevelUnlocked = 20;
        Load("Menu");
        Wait(0.1f);
        Click("Levels");
        Wait(5);
        float stopped = Find("LevelsContent").transform.position.y;
        Assert.InRange(stopped, 25 * 3.9f, 25 * 4.01f);
        Wait(1);
        Assert.Equal(stopped, Find("LevelsContent").transform.position.y);
    }

    [Fact]
    public void EachPanelLeavesExactlyOneActive()
    {
        Load("Menu");
        Wait(0.1f);
        // Each show method runs in turn, and after each one exactly one of the five panels may be
        // active. Ending with SetUIMainMenu leaves MainPanel.
        string[] panels = { "MainPanel", "LevelsPanel", "MultiplayerPanel", "CreateGamePanel", "LoadingPanel" };
        var menu = Object.FindObjectOfType<MainMenuController>();
        foreach (System.Action show in new System.Action[] { menu.OnButtonLevels, menu.SetMultiplayerUI, menu.SetMultiplayerUICreateGame, menu.SetLoadingUI, menu.SetUIMainMenu })
        {
            show();
            Assert.Single(panels, Active);
        }
        Assert.True(Active("MainPanel"));
    }

    [Fact]
    public void LevelButtonsGreyLockedLevelsAndLoadUnlockedOnes()
    {
        GameModel.LevelUnlocked = 3;
        Load("Menu");
        Wait(0.1f);
        Click("Levels");
        Wait(0.1f);
        // A locked level has no Button component, so Get returns null, and its image is a
        // half-transparent grey. The highest unlocked level is green and earlier levels are white.
        Assert.Null(Get<Button>("Level4"));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), Get<Image>("Level4").color);
        Assert.Equal(Color.green, Get<Image>("Level3").color);
        Assert.Equal(Color.white, Get<Image>("Level2").color);

        // Clicking the locked Level4 loads nothing. Level2 logs, sets LevelIndex and loads
        // GameLevels.
        Click("Level4");
        Assert.Equal("Menu", Application.loadedLevelName);
        Click("Level2");
        Assert.True(Printed("MAIN MENU OnButtonLoadLevel 2"));
        Assert.Equal(2, GameModel.LevelIndex);
        Assert.Equal("GameLevels", Application.loadedLevelName);
        Wait(0.1f);
        Assert.True(Active("Level2"));
    }

    [Fact]
    public void SurvivalButtonsShowStarsAndUnlockWithTheNewTagOnce()
    {
        // With two stars recorded for survival 0, its star images read full, full, empty. Survival
        // 1 is shown with its fourth child, the new tag, active on the first menu load and hidden
        // on the next. Survival 2 stays hidden.
        GameModel.SetStarsSurvivalLevel(0, 2);
        Load("Menu");
        Wait(0.1f);
        Click("Levels");
        Wait(0.1f);
        Sprite[] stars = Find("Survival0").GetComponentsInChildren<Image>().Skip(1).Select(i => i.sprite).ToArray();
        Assert.Equal(new[] { "StarFull", "StarFull", "StarEmpty" }, stars.Select(s => s.name));
        Assert.True(Active("Survival1"));
        Assert.True(Find("Survival1").transform.GetChild(3).gameObject.activeSelf);
        Assert.False(Active("Survival2"));

        Load("Menu");
        Wait(0.1f);
        Click("Levels");
        Wait(0.1f);
        Assert.False(Find("Survival1").transform.GetChild(3).gameObject.activeSelf);

        Click("Survival1");
        Assert.Equal("Survival", Application.loadedLevelName);
        Assert.Equal(1, GameModel.LevelIndexSurvival);
        Wait(0.1f);
        Assert.True(Active("SurvivalLevel1"));
    }

    [Fact]
    public void LevelsButtonInSurvivalReturnsToTheLevelList()
    {
        // The Levels button in survival makes the menu open on LevelsPanel, and the flag is
        // already cleared when the menu starts. Escape in survival does the same, and a plain menu
        // load afterwards shows MainPanel.
        StartSurvival(0);
        Click("Levels");
        Assert.Equal("Menu", Application.loadedLevelName);
        Wait(0.1f);
        Assert.True(Active("LevelsPanel"));
        Assert.False(Active("MainPanel"));
        Assert.False(MainMenuController.LoadLevelMenuOnStart);

        StartSurvival(0);
        StandIn.Press("Escape");
        Wait(0.1f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Wait(0.1f);
        Assert.True(Active("LevelsPanel"));

        Load("Menu");
        Wait(0.1f);
        Assert.True(Active("MainPanel"));
    }
}
