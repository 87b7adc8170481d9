/*
 * Drives the levels mode through loading GameLevels, winning by clearing enemies or by reaching
 * the finish, dying, pausing, and the interstitial ad cadence. Each scenario asserts on active
 * object names, GameModel statics, Time.timeScale and lines printed to StandIn. The helpers build
 * on each other: WinLevel is StartLevel followed by ReachFinish, and Die pushes health below zero
 * and waits past the game-over delay, so the panel can be asserted before the next step. The base
 * constructor resets the static GameModel fields, so each test sets any extra state it needs
 * before it starts a level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelsTests : GameTest
{
    /// <summary>
    /// Counts every interstitial-shown log line printed so far in the test. It accumulates across
    /// level starts and deaths, so tests compare it with a running total.
    /// </summary>
    private static int Ads { get { return Count("AppLovin interstitial shown"); } }

    private static void ReachFinish()
    {
        // Moving the player to z = -40 is expected to enter the level's finish trigger. The tenth
        // of a second lets physics report the hit and the win logic run.
        Find("Player").transform.position = new Vector3(0, 0, -40);
        Wait(0.1f);
    }

    private static void WinLevel(int level)
    {
        StartLevel(level);
        ReachFinish();
    }

    private static void Die()
    {
        // Negative health triggers death. The 1.1 s wait is longer than the one-second delay
        // before the game-over panel appears, which the death test checks at 0.9 s and again 0.2 s
        // later.
        GameModel.Health = -0.1f;
        Wait(1.1f);
        Assert.True(Active("GameOverPanel"));
    }

    [Fact]
    public void LevelStartRunsTimeAddsTheLevelResetsThePlayerAndKeepsOneMusic()
    {
        // Each value here is set away from its level-start default (time stopped, low health, a
        // weapon, kills, grenades, water flag off), so the assertions below prove that the level
        // start resets every one of them.
        Time.timeScale = 0;
        GameModel.Health = 0.2f;
        GameModel.ActiveWeapon = WeaponTypes.Ak47;
        GameModel.Kills = 4;
        GameModel.GrenadeCount = 3;
        GameModel.WaterLevel = false;
        GameModel.LevelIndex = 10;
        Load("GameLevels");
        Wait(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("Level10"));
        Assert.Equal(1, GameModel.Health);
        Assert.Equal(WeaponTypes.None, GameModel.ActiveWeapon);
        Assert.Equal(0, GameModel.Kills);
        Assert.Equal(0, GameModel.GrenadeCount);
        Assert.True(Active("GamePanel"));
        Assert.False(Active("PausePanel") || Active("WinPanel") || Active("GameOverPanel") || Active("CompletePanel"));
        Assert.Equal(1, Get<Slider>("HealthBar").value);
        Assert.True(Printed("Level 10 StartGame"));

        // Lighting settings arrive after the first frames. Nothing is printed yet at 0.1 s, but by
        // 0.2 s level 10 has set far fog, the water flag and a damage factor of 1.5.
        Assert.False(Printed("settings = "));
        Wait(0.1f);
        Assert.True(Printed("SetLighting = FogFar"));
        Assert.True(GameModel.WaterLevel);
        Assert.Equal(1.5f, GameModel.DamageToPlayerFactor, 3);

        // Reloading the scene must keep the same Music object and must not add a second one, so
        // the music carries across level loads without doubling.
        GameObject music = Find("Music");
        Load("GameLevels");
        Wait(0.1f);
        Assert.Same(music, Find("Music"));
        Assert.Single(StandIn.SceneObjects(), g => g.name == "Music");
    }

    [Fact]
    public void RestartAfterDyingWithAWeaponAndGrenadesHidesTheFireAndGrenadeButtons()
    {
        StartLevel(2);
        // The weapon pickup and grenade-count events show the Fire and Grenade buttons. The
        // restart must hide them again as well as clearing the weapon.
        GameModel.CollectWeaponInvoke(WeaponTypes.Ak47);
        GameModel.GrenadeCount = 2;
        GameModel.OnGrenadeCountChangedInvoke();
        Wait(0.1f);
        Assert.True(Active("Fire") && Active("Grenade"));
        Die();
        Click("GameOverRestart");
        Wait(0.1f);
        Assert.Equal(WeaponTypes.None, GameModel.ActiveWeapon);
        Assert.False(Active("Fire"));
        Assert.False(Active("Grenade"));
    }

    [Fact]
    public void NoEnemyLeftAfterFiveSecondsWinsOnceAndWinNextStartsTheNextLevel()
    {
        StartLevel(3);
        // Enemies are destroyed and the list is emptied by hand. The win is expected only after a
        // stretch with no enemies: GamePanel is still up at 6.6 s and WinPanel is up 0.2 s later.
        foreach (Transform enemy in GameModel.EnemiesList) Object.Destroy(enemy.gameObject);
        GameModel.EnemiesList.Clear();
        Wait(6.6f);
        Assert.True(Active("GamePanel"));
        Wait(0.2f);
        Assert.True(Active("WinPanel"));
        Assert.False(Active("GamePanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(4, GameModel.LevelUnlocked);
        // The extra second proves the win is logged once and not on every frame while no enemy
        // remains.
        Wait(1);
        Assert.Equal(1, Count("Level 3 SetGameWin"));

        Click("WinNext");
        Wait(0.1f);
        Assert.Equal(4, GameModel.LevelIndex);
        Assert.True(Active("Level4"));
        Assert.False(Active("Level3"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("GamePanel"));
    }

    [Fact]
    public void NoWinWhileAnEnemyIsLeft()
    {
        // God mode keeps the player alive for eight seconds, so only the enemies still present
        // prevent a win, and level 1 stays the only unlock.
        GameModel.GodMode = true;
        StartLevel(3);
        Wait(8);
        Assert.True(Active("GamePanel"));
        Assert.NotEmpty(GameModel.EnemiesList);
        Assert.Equal(1, GameModel.LevelUnlocked);
    }

    [Fact]
    public void FinishTriggerWinsAtOnceAndSubmitStartsTheNextLevel()
    {
        // Reaching the finish wins at once, without waiting on the enemy check, and unlocks level
        // 8 while time is stopped.
        WinLevel(7);
        Assert.True(Active("WinPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(8, GameModel.LevelUnlocked);
        StandIn.Press("Submit");
        Wait(0.1f);
        Assert.Equal(8, GameModel.LevelIndex);
        Assert.True(Active("Level8"));
        Assert.True(Active("GamePanel"));
    }

    [Fact]
    public void LastLevelShowsTheGameCompletePanelAndFireLeadsToSurvival()
    {
        // Level 20 is the last level. Winning it shows CompletePanel instead of WinPanel and
        // leaves the unlock at 20, and Fire1 then loads survival level 0.
        GameModel.LevelUnlocked = 20;
        WinLevel(20);
        Assert.True(Active("CompletePanel"));
        Assert.False(Active("WinPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(20, GameModel.LevelUnlocked);
        StandIn.Press("Fire1");
        Wait(0.1f);
        Assert.Equal("Survival", Application.loadedLevelName);
        Assert.Equal(0, GameModel.LevelIndexSurvival);
        Wait(0.1f);
        Assert.True(Active("SurvivalLevel0"));
    }

    [Fact]
    public void WinningUnlocksTheNextLevelButNeverLowersAnUnlockOrPassesTwenty()
    {
        // The results match the larger of the current unlock and level + 1, capped at 20. Winning
        // 19 gives 20; winning 3 with 9 unlocked keeps 9; winning 3 with 25 stored gives 20, so
        // the cap also applies to a stored value above it.
        WinLevel(19);
        Assert.Equal(20, GameModel.LevelUnlocked);
        GameModel.LevelUnlocked = 9;
        WinLevel(3);
        Assert.Equal(9, GameModel.LevelUnlocked);
        GameModel.LevelUnlocked = 25;
        WinLevel(3);
        Assert.Equal(20, GameModel.LevelUnlocked);
    }

    [Fact]
    public void DeathShowsTheGameOverPanelASecondLaterAndItsButtonsRestartOrLeave()
    {
        StartLevel(2);
        // The game-over event is raised directly. At 0.9 s the panel is still hidden, but the game
        // over has been logged once and the first death has been logged as showing no ad.
        GameModel.Health = -0.1f;
        GameModel.OnGameOverInvoke();
        Wait(0.9f);
        Assert.False(Active("GameOverPanel"));
        Assert.Equal(1, Count("Level 2 SetGameOver"));
        Assert.Equal(1, Count("Don't display Interstitial"));
        Wait(0.2f);
        Assert.True(Active("GameOverPanel"));
        Assert.False(Active("GamePanel"));

        Click("GameOverRestart");
        Wait(0.1f);
        Assert.True(Active("Level2"));
        Assert.True(Active("Player"));
        // Restart reloads the level, so the enemy list must hold live transforms from the new
        // scene and no destroyed references from the old one.
        Assert.DoesNotContain(GameModel.EnemiesList, t => t == null);
        Assert.True(Active("GamePanel"));
        Assert.Equal(1, GameModel.Health);

        Die();
        StandIn.Press("Submit");
        Wait(0.1f);
        Assert.True(Active("Level2"));
        Assert.True(Active("GamePanel"));

        Die();
        Click("GameOverMenu");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void PauseByEscapeOrButtonAndResumeBySubmitOrButtonThenEscapeLeavesForTheMenu()
    {
        StartLevel(1);
        // Escape pauses and Submit resumes after a frame. The Pause and PauseResume buttons change
        // timeScale at once without a frame. Escape while paused leaves for the menu.
        StandIn.Press("Escape");
        Wait(0.1f);
        Assert.True(Active("PausePanel"));
        Assert.False(Active("GamePanel"));
        Assert.Equal(0, Time.timeScale);
        StandIn.Press("Submit");
        Wait(0.1f);
        Assert.False(Active("PausePanel"));
        Assert.True(Active("GamePanel"));
        Assert.Equal(1, Time.timeScale);

        Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Click("PauseResume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("GamePanel"));

        Click("Pause");
        StandIn.Press("Escape");
        Wait(0.1f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Printed("Level 1 OnLoadMenu"));
    }

    [Fact]
    public void StartAdShowsEveryThirdStartOnlyFromLevelFive()
    {
        // The interstitial is preloaded so that only the cadence decides. Starts of levels 5, 6
        // and 7 make three counted starts, and the third shows an ad. Five more starts of level 4
        // never show one.
        AppLovin.PreloadInterstitial();
        StartLevel(5);
        StartLevel(6);
        Assert.Equal(0, Ads);
        StartLevel(7);
        Assert.Equal(1, Ads);
        for (int i = 0; i < 5; i++) StartLevel(4);
        Assert.Equal(1, Ads);
        Assert.Equal(1, Count("ADS Show"));
    }

    [Fact]
    public void DeathAdShowsEverySecondDeathAndOnlyTheNextStartSkipsItsAd()
    {
        // The first death shows no ad and the second shows one, setting GameLevelsShowedAdOnDeath.
        // The restart after it clears the flag and skips its start ad, but the next start from the
        // menu shows one, making two.
        AppLovin.PreloadInterstitial();
        StartLevel(5);
        Die();
        Assert.False(GameModel.GameLevelsShowedAdOnDeath);
        Click("GameOverRestart");
        Wait(0.3f);
        Die();
        Assert.Equal(1, Ads);
        Assert.True(GameModel.GameLevelsShowedAdOnDeath);

        Click("GameOverRestart");
        Wait(0.3f);
        Assert.False(GameModel.GameLevelsShowedAdOnDeath);
        Assert.Equal(1, Ads);
        Click("Pause");
        Click("PauseMenu");
        StartLevel(5);
        Assert.Equal(2, Ads);
    }
}
