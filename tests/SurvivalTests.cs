/*
 * Drives survival mode end to end through the shared GameTest helpers. Each test loads a survival
 * level, sets GameModel fields or clicks UI buttons, moves simulated time forward with Wait, and
 * then checks scene objects, private fields and saved values. A run is ended by setting Kills and
 * TimeSurvived and calling OnGameOverInvoke. The end panels appear only after a delay of between
 * 0.9 and 1.1 seconds. Star results are checked both as stored counts and as the sprite names of
 * three star images.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SurvivalTests : GameTest
{
    /// <summary>
    /// Returns the sprite names of the images named prefix plus 1, 2 and 3, in that order. For
    /// example, two full stars followed by one empty star means two stars are shown.
    /// </summary>
    static string[] Stars(string prefix)
    {
        return Enumerable.Range(1, 3).Select(i => Get<Image>(prefix + i).sprite.name).ToArray();
    }

    static void EndRun(int kills, float seconds)
    {
        GameModel.Kills = kills;
        GameModel.TimeSurvived = seconds;
        GameModel.OnGameOverInvoke();
        // Waits past the panel delay, which the other tests put between 0.9 and 1.1 seconds, so
        // callers can check the end panels right away.
        Wait(1.1f);
    }

    [Fact]
    public void SurvivalStartAddsTheLevelThenPlacesThePlayerOnASpawnPositionAndCountsTime()
    {
        // These are set to the opposite of what a survival start should leave, so the later
        // asserts show that the start resets fog, water and health.
        GameModel.WaterLevel = true;
        RenderSettings.fog = false;
        GameModel.Health = 0.3f;
        SceneLoader.LoadSurvival(3);
        Wait(0.3f);
        Assert.True(Active("SurvivalLevel3"));
        Assert.Equal("", Text("TimeText"));
        Transform player = Find("Player").transform;
        // The player is moved away after loading. Finding it back on a spawn position shows that
        // it is placed after this move.
        player.position = new Vector3(100, 0, 100);
        Wait(0.3f);
        Vector3[] starts = Find("PlayerSpawnPositions").GetComponent<PlayerSpawnPositions>().Positions.Select(t => t.position).ToArray();
        Assert.Contains(player.position, starts);
        // The start cube sits exactly one unit below the chosen spawn point.
        Assert.Equal(player.position - Vector3.up, Find("StartCube").transform.position);
        Assert.NotEqual(0, player.rotation.eulerAngles.y);
        Assert.Same(Camera.main, Field<Camera>(UnityEngine.Object.FindObjectOfType<EnemySpawner>(), "_camera"));
        Assert.Equal(1, GameModel.Health);

        // About 1.3 seconds have passed since loading, yet the clock is expected to read only 1.1
        // to 1.2.
        Wait(1);
        Assert.InRange(GameModel.TimeSurvived, 1.1f, 1.2f);
        Assert.Equal("Survived" + Environment.NewLine + GameModel.TimeSurvived.ToString("#0.0"), Text("TimeText"));
        Assert.Equal(200, Camera.main.farClipPlane);
        Assert.True(RenderSettings.fog);
        Assert.False(GameModel.WaterLevel);
        // Survival level 3 expects a damage factor of 1.15, and StandIn.Errors must stay empty
        // through the whole start.
        Assert.Equal(1.15f, GameModel.DamageToPlayerFactor);
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void GameOverSavesStarsAndRecordShowsThePanelAndTheButtonsRestartPauseAndLeave()
    {
        StartSurvival(0);
        GameModel.Kills = 12;
        Wait(1);
        GameModel.OnGameOverInvoke();
        float survived = GameModel.TimeSurvived;
        // Level 0 with 12 kills is expected to give two stars, saved as that level's best, and the
        // record is saved under a key ending in the level index.
        Assert.Equal(2, GameModel.SurvivalStarsCurrent);
        Assert.Equal(2, GameModel.GetStarsSurvivalLevel(0));
        Assert.Equal(survived, PlayerPrefs.GetFloat("HIGH_SCORE0"));
        Assert.True(GameModel.NewHighScore);
        // The spawner must already be disabled when game over is called, before any panel shows.
        Assert.False(UnityEngine.Object.FindObjectOfType<EnemySpawner>().enabled);
        Wait(0.9f);
        Assert.False(Active("GameOverPanel"));
        Wait(0.2f);
        Assert.True(Active("GameOverPanel"));
        Assert.False(Active("GamePanel"));
        Assert.False(Active("BannerPrivacy"));
        Assert.Equal(survived, GameModel.TimeSurvived);
        Assert.Equal(survived.ToString("#0.0") + " Seconds", Text("SecondsText"));
        Assert.Equal("Your Top Score: " + survived.ToString("#0.0") + " seconds", Text("HighScoreText"));
        Assert.True(Active("NewRecord"));
        Assert.Equal(new[] { "StarFull", "StarFull", "StarEmpty" }, Stars("TopStar"));
        Assert.Equal(new[] { "StarFull", "StarFull", "StarEmpty" }, Stars("Star"));

        Click("GameOverRestart");
        // Restarting counts one attempt, and leaving for the menu at the end resets the count to
        // zero.
        Assert.Equal(1, GameModel.LevelAttempts);
        Wait(0.6f);
        Assert.True(Active("GamePanel"));
        Assert.InRange(GameModel.TimeSurvived, 0.1f, 0.2f);
        Click("Pause");
        float paused = GameModel.TimeSurvived;
        // With timeScale at 0, the survival clock must not advance while the game is paused.
        Wait(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("PausePanel"));
        Assert.False(Active("GamePanel"));
        Assert.Equal(paused, GameModel.TimeSurvived);
        Click("PauseResume");
        Wait(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("GamePanel"));
        Assert.False(Active("PausePanel"));
        Assert.True(GameModel.TimeSurvived > paused);
        Click("Pause");
        Click("PauseMenu");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(0, GameModel.LevelAttempts);
    }

    [Fact]
    public void ObjectivesAreWrittenAndARunMeetingBothShowsTheSurvivedPanel()
    {
        StartSurvival(2);
        // Level 2's goals are 50 seconds and 5 kills. The run below hits both values exactly, so
        // reaching a goal is enough and passing it is not required.
        Assert.Equal("Unlock Next Location:" + Environment.NewLine + "- Survive 50 Seconds" + Environment.NewLine + " - Kill 5 Stickmen", Text("ObjectivesText"));
        Assert.False(Active("SurvivalObjectives"));
        Assert.Equal(50, GameModel.SurvivalObjectives.SurviveSeconds);

        GameModel.Kills = 5;
        GameModel.TimeSurvived = 50;
        GameModel.OnGameOverInvoke();
        Wait(0.9f);
        Assert.False(Active("SurvivedPanel"));
        Wait(0.2f);
        Assert.True(Active("SurvivedPanel"));
        Assert.False(Active("GameOverPanel"));
        Assert.False(Active("GamePanel"));
        Assert.False(Active("BannerPrivacy"));
        Click("SurvivedLevels");
        Assert.Equal("Menu", Application.loadedLevelName);
        // The survived panel's button loads the menu and sets the flag that is read when the menu
        // starts.
        Assert.True(MainMenuController.LoadLevelMenuOnStart);
    }

    [Fact]
    public void SpawnerPicksAPointFarFromThePlayerShowsTheEffectThenTheEnemyWithItsSettings()
    {
        StartSurvival(3);
        var spawner = UnityEngine.Object.FindObjectOfType<EnemySpawner>();
        // Only one enemy type is allowed, so the settings of the spawned enemy can be checked.
        SetField(spawner, "_enemyTypes", new[] { EnemyTypes.StickmanGun });
        Transform player = Find("Player").transform;
        player.position = Find("EnemySpawn0").transform.position;
        Wait(0.5f);
        Vector3 point = Find("StickmanAppearFx(Clone)").transform.position;
        // The spawn effect appears more than 30 units from the player, while the enemy itself is
        // still inactive.
        Assert.True(Vector3.Distance(point, player.position) > 30);
        Assert.False(Active("Enemy(Clone)"));

        // About 0.3 seconds later, the enemy appears within one unit of the effect's point.
        Wait(0.3f);
        var enemy = Get<EnemyStickman>("Enemy(Clone)");
        Assert.True(Vector3.Distance(point, enemy.transform.position) < 1);
        float speed = enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().speed;
        // The speed is a whole number from 6 to 9, and this enemy type has running away turned on.
        Assert.InRange(speed, 6, 9);
        Assert.Equal((float)Math.Round(speed), speed);
        Assert.True(Field<bool>(enemy, "_runsAway"));
        Assert.Empty(StandIn.Errors);
    }

    [Fact]
    public void StarsDivideKillsByEachLevelsCoefficient()
    {
        // The same 14 kills are used on each of the six levels. The expected counts differ per
        // level and can go above three, as level 2's 14 shows.
        for (int level = 0; level < 6; level++)
        {
            StartSurvival(level);
            GameModel.Kills = 14;
            GameModel.OnGameOverInvoke();
        }
        Assert.Equal(new[] { 2, 4, 14, 2, 3, 1 }, Enumerable.Range(0, 6).Select(GameModel.GetStarsSurvivalLevel));
    }

    [Fact]
    public void BestStarsAndHighScoreOnlyImproveAndTheRecordFlagOnlyOnALongerRun()
    {
        // Presets a best of three stars for level 1 and a record of 20 seconds.
        GameModel.SetStarsSurvivalLevel(1, 3);
        GameModel.LevelIndexSurvival = 1;
        GameModel.HighScore = 20;
        StartSurvival(1);
        // 12 kills in 25 seconds raise the best to four stars and the record to 25.
        EndRun(12, 25);
        Assert.Equal(4, GameModel.GetStarsSurvivalLevel(1));
        Assert.Equal(25, GameModel.HighScore);
        Assert.True(Active("NewRecord"));

        Click("GameOverRestart");
        Wait(0.6f);
        // The same 25 seconds with 7 kills drop the current stars to two, but the stored best
        // stays at four. Tying the record does not set the record flag.
        EndRun(7, 25);
        Assert.Equal(2, GameModel.SurvivalStarsCurrent);
        Assert.Equal(4, GameModel.GetStarsSurvivalLevel(1));
        Assert.Equal(25, GameModel.HighScore);
        Assert.False(GameModel.NewHighScore);
        Assert.False(Active("NewRecord"));
        // A stored best of four still shows as three full top stars.
        Assert.Equal(new[] { "StarFull", "StarFull", "StarFull" }, Stars("TopStar"));
        Assert.Equal(new[] { "StarFull", "StarFull", "StarEmpty" }, Stars("Star"));
    }

    [Fact]
    public void MissingEitherGoalOrALevelWithoutObjectivesKeepsTheGameOverPanel()
    {
        // Each pair meets one of level 0's goals and misses the other: 3 kills with 29.9 seconds,
        // and 2 kills with 30 seconds.
        foreach (var (kills, seconds) in new[] { (3, 29.9f), (2, 30f) })
        {
            StartSurvival(0);
            EndRun(kills, seconds);
            Assert.True(Active("GameOverPanel"));
            Assert.False(Active("SurvivedPanel"));
        }

        SceneLoader.LoadSurvival(0);
        // Hiding the objectives object after one short wait leaves the text empty. After that, no
        // result, however large, counts as survived.
        Wait(1 / 30f);
        Find("SurvivalObjectives").SetActive(false);
        Wait(0.6f);
        Assert.Equal("", Text("ObjectivesText"));
        EndRun(100, 1000);
        Assert.True(Active("GameOverPanel"));
        Assert.False(Active("SurvivedPanel"));
    }

    [Fact]
    public void SpawnerTimerIsShortenedByKillsDownToItsFloor()
    {
        StartSurvival(0);
        Wait(0.5f);
        var spawner = UnityEngine.Object.FindObjectOfType<EnemySpawner>();
        // Setting both min and max to 20 fixes the base timer, so the effect of kills can be read
        // off exactly.
        SetField(spawner, "_timerRangeMin", 20);
        SetField(spawner, "_timerRangeMax", 20);
        // Expected values: 20 minus 4 kills gives 16. 20 minus 15 would be 5, but the timer stops
        // at its floor of 10. With the decrease turned off, kills are ignored and the timer stays
        // at 20.
        foreach (var (kills, decrease, timer) in new[] { (4, true, 16f), (15, true, 10f), (15, false, 20f) })
        {
            GameModel.Kills = kills;
            SetField(spawner, "_decreaseTimerWithKills", decrease);
            // A tiny timer runs out within one wait, so the spawner resets it and the new value
            // can be read.
            SetField(spawner, "_timer", 0.01f);
            Wait(1 / 30f);
            Assert.Equal(timer, Field<float>(spawner, "_timer"));
        }
    }
}
