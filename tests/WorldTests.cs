/*
 * Checks world objects in normal levels, plus one survival case, by moving the player to fixed
 * spots and waiting. The areas covered are enemy spawn points and spawners, weapon, grenade and
 * health pickups with their respawn timers, damage zones, the fall zone, the floor button with its
 * gate, the animation trigger, and per-level fog, water and damage settings. Level 1 puts the
 * weapon pickup at (-4, -4), the grenade at (4, -4), health at (-8, -2) and lava at (-12, -8).
 * Many checks read or overwrite private timers so the tests do not have to wait them out.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    static Transform Player { get { return Find("Player").transform; } }
    /// <summary>
    /// Takes x and z first and height last, so MoveTo(0, 0, -50) drops the player straight down.
    /// </summary>
    static void MoveTo(float x, float z, float y = 0) { Player.position = new Vector3(x, y, z); }

    static void ClearEnemies()
    {
        // Removes every listed enemy so pickups and zones can be tested alone. The short wait lets
        // Unity carry out the deferred Destroy calls.
        foreach (Transform t in GameModel.EnemiesList.Where(t => t.GetComponent<EnemyBase>() != null)) Object.Destroy(t.gameObject);
        Wait(0.04f);
    }

    /// <summary>
    /// The distance is measured in 3D from (x, 0, z), so an enemy far above or below the spot is
    /// not counted.
    /// </summary>
    static EnemyBase[] EnemiesNear(float x, float z)
    {
        return StandIn.SceneObjects().Select(g => g.GetComponent<EnemyBase>())
            .Where(e => e != null && Vector3.Distance(e.transform.position, new Vector3(x, 0, z)) < 3).ToArray();
    }

    [Fact]
    public void SpawnPointsSpawnTheirEnemyByTypeThenRemoveThemselves()
    {
        StartLevel(2);
        var point = Get<EnemySpawnPoint>("SpawnPoint");
        var pointNew = Get<EnemySpawnPointNew>("SpawnPointNew");
        Transform removed = point.transform;
        // Level 2 has a stickman spawn at (0, 90) and a melee spawn at (30, 90), and the melee
        // enemy gets a detection distance of 60.
        Assert.IsType<EnemyStickman>(Assert.Single(EnemiesNear(0, 90)));
        Assert.Equal(60, Assert.IsType<EnemyStickmanMelee>(Assert.Single(EnemiesNear(30, 90)))._minDetectDist);
        // Zeroing both timers makes each point finish. Unity's null check then shows both were
        // destroyed, the old point is gone from EnemiesList, and no second enemy was added.
        SetField(point, "_timer", 0f);
        SetField(pointNew, "_timer", 0f);
        Wait(0.1f);
        Assert.True(point == null && pointNew == null);
        Assert.DoesNotContain(removed, GameModel.EnemiesList);
        Assert.Single(EnemiesNear(0, 90));
    }

    [Fact]
    public void SpawnPointNewSpawnsEachEnemyType()
    {
        // Levels 1, 3 and 4 each spawn one enemy at (30, 90) from the prefab named here.
        foreach (var (level, name) in new[] { (1, "Enemy"), (3, "Spider"), (4, "EnemyWaterGun") })
        {
            StartLevel(level);
            EnemyBase enemy = Assert.Single(EnemiesNear(30, 90));
            Assert.Equal(name + "(Clone)", enemy.name);
            Assert.Equal(60, enemy._minDetectDist);
        }
    }

    [Fact]
    public void SpawnPointsGoWhenThePlayerComesNearAndWaitWhileThePlayerIsFar()
    {
        StartLevel(1);
        ClearEnemies();
        var point = Get<EnemySpawnPoint>("SpawnPoint");
        // At 60 units south the point spawns nothing and restarts its timer at 0.8 to 1 second.
        MoveTo(0, -60);
        Wait(2.1f);
        SetField(point, "_timer", 0f);
        Wait(0.1f);
        Assert.True(point != null);
        Assert.Equal(0, Field<int>(point, "_enemyCount"));
        Assert.InRange(Field<float>(point, "_timer"), 0.8f, 1);

        // A long timer rules out a timed spawn, so reaching (0, 86) alone removes the point and
        // activates SpawnPointNew.
        SetField(point, "_timer", 100f);
        MoveTo(0, 86);
        Wait(2.1f);
        Assert.True(point == null);
        Assert.True(Active("SpawnPointNew"));
    }

    [Fact]
    public void LevelEnemySpawnerSpawnsAtOnceThenOnATimerShortenedByKills()
    {
        StartLevel(19);
        var spawner = Get<LevelEnemySpawner>("LevelEnemySpawner");
        Assert.Single(EnemiesNear(0, 60));
        // Level 19 spawns one enemy at the start and then waits 9.5 to 19 seconds.
        Assert.InRange(Field<float>(spawner, "_timer"), 9.5f, 19);
        // With 10 kills, an expired timer spawns a second enemy and restarts at exactly 11.
        GameModel.Kills = 10;
        SetField(spawner, "_timer", 0f);
        Wait(1 / 30f);
        Assert.Equal(2, EnemiesNear(0, 60).Length);
        Assert.Equal(11, Field<float>(spawner, "_timer"));
    }

    [Fact]
    public void WeaponPickupsGiveTheWeaponWithFullAmmoAndGrenadesThreeOrFour()
    {
        StartLevel(1);
        Transform spawner = Find("WeaponSpawner").transform;
        var type = Field<WeaponTypes>(spawner.GetChild(0).GetComponent<WeaponPickup>(), "_weaponType");
        Assert.False(Active("Fire") || Active("Grenade"));
        // Walking onto the pickup gives its weapon with WeaponsModel's full ammo and empties the
        // spawner.
        MoveTo(-4, -4);
        Wait(0.1f);
        Assert.Equal(type, GameModel.ActiveWeapon);
        Assert.Equal(WeaponsModel.WeaponsMaxAmmoDict[type], GameModel.Ammo);
        Assert.Equal(0, spawner.childCount);
        Assert.True(Active("Fire") && Active("Pickup(Clone)"));
        // The ammo bar shows for every category except pistol, and the player's object group named
        // after the weapon is enabled.
        Assert.Equal(WeaponsModel.GetWeaponsCategory(type) != WeaponCategory.Pistol, Active("AmmoBar"));
        Assert.Contains(type.ToString(), GameModel.Player.GetComponentsInChildren<ObjectGroup>().Where(g => g.IsGroupEnabled).Select(g => g.name));

        MoveTo(4, -4);
        Wait(0.1f);
        // The grenade pickup gives three or four grenades, shown as X followed by the count.
        Assert.InRange(GameModel.GrenadeCount, 3, 4);
        Assert.Equal("X" + GameModel.GrenadeCount, Text("GrenadeText"));
        Assert.Equal(0, Find("GrenadeSpawner").transform.childCount);
    }

    [Fact]
    public void WeaponSpawnerRespawnsOnlyWhenThePlayerIsFartherThanItsMinDistance()
    {
        StartLevel(1);
        var spawner = Get<WeaponSpawner>("WeaponSpawner");
        MoveTo(-4, -4);
        Wait(0.1f);
        // After a pickup, the respawn timer is set to between 9.5 and 50 seconds.
        Assert.InRange(Field<float>(spawner, "_timer"), 9.5f, 50);
        // Eight units from the pickup spot, the expired timer does not respawn the pickup. At
        // eleven units it does, with a spawn effect.
        MoveTo(-4, 4);
        SetField(spawner, "_timer", 0f);
        Wait(0.5f);
        Assert.Equal(0, spawner.transform.childCount);
        MoveTo(-4, 7);
        Wait(1 / 30f);
        Assert.StartsWith("Pickup", spawner.transform.GetChild(0).name);
        Assert.True(Active("SpawnPickup(Clone)"));
    }

    [Fact]
    public void OnlyThePlayerCollectsPickups()
    {
        StartLevel(1);
        ClearEnemies();
        GameModel.Health = 0.5f;
        // A collider tagged Enemy is moved over the weapon, grenade and health pickups and must
        // take none of them.
        var box = new GameObject("Box") { tag = "Enemy" };
        box.AddComponent<BoxCollider>();
        foreach (var (x, z) in new[] { (-4f, -4f), (4f, -4f), (-8f, -2f) })
        {
            box.transform.position = new Vector3(x, 0, z);
            Wait(0.1f);
        }
        Assert.Equal(WeaponTypes.None, GameModel.ActiveWeapon);
        Assert.Equal(0, GameModel.GrenadeCount);
        Assert.Equal(0.5f, GameModel.Health);
        Assert.Equal(2, Find("WeaponSpawner").transform.childCount + Find("GrenadeSpawner").transform.childCount);
        Assert.True(Active("Health"));
    }

    [Fact]
    public void HealthPickupHealsAndHides()
    {
        StartLevel(1);
        ClearEnemies();
        GameModel.Health = 0.1f;
        MoveTo(-8, -2);
        Wait(0.1f);
        // Starting from 0.1, health lands between 0.4 and 0.9, and the health bar slider shows the
        // same value.
        Assert.InRange(GameModel.Health, 0.4f, 0.9f);
        Assert.Equal(GameModel.Health, Get<Slider>("HealthBar").value);
        Assert.False(Active("Health"));
    }

    [Fact]
    public void HealthReturnsAfterItsTimerAndOnlyBeyondItsMinDistanceWhenAsked()
    {
        StartLevel(1);
        ClearEnemies();
        var spawner = Get<HealthSpawner>("HealthSpawner");
        MoveTo(-8, -2);
        Wait(0.1f);
        Assert.InRange(Field<float>(spawner, "_timer"), 9.5f, 50);
        // Four units away, the expired timer waits. Six units away, the health returns.
        MoveTo(-8, 2);
        SetField(spawner, "_timer", 0f);
        Wait(0.5f);
        Assert.False(Active("Health"));
        MoveTo(-8, 4);
        Wait(1 / 30f);
        Assert.True(Active("Health"));

        // The pickup is taken again, then the player stands two units away with the distance rule
        // off, so it returns on the 0.3 second timer alone.
        MoveTo(-8, -2);
        Wait(0.1f);
        MoveTo(-8, 0);
        SetField(spawner, "_useMinDistance", false);
        SetField(spawner, "_timer", 0.3f);
        Wait(0.2f);
        Assert.False(Active("Health"));
        Wait(0.2f);
        Assert.True(Active("Health"));
    }

    [Fact]
    public void DamageZonesDrainThePlayerOnlyWhileInside()
    {
        StartLevel(1);
        ClearEnemies();
        // Lava drains about 0.5 per second and (0, 0) drains nothing. (12, -12) takes about 0.3 in
        // 0.3 seconds, and (-20, 36) leaves the player untouched in this level.
        MoveTo(-12, -8);
        Wait(1);
        Assert.InRange(GameModel.Health, 0.49f, 0.51f);
        MoveTo(0, 0);
        Wait(0.3f);
        Assert.InRange(GameModel.Health, 0.49f, 0.51f);
        MoveTo(12, -12);
        Wait(0.3f);
        Assert.InRange(GameModel.Health, 0.19f, 0.21f);
        MoveTo(-20, 36);
        Wait(0.3f);
        Assert.InRange(GameModel.Health, 0.19f, 0.21f);
    }

    [Fact]
    public void LavaDelaysPlayerDamageByItsSetting()
    {
        StartLevel(1);
        ClearEnemies();
        var lava = Get<GameHealthDecreaseTrigger>("Lava");
        SetField(lava, "_timer", 0f);
        // With a 0.5 second delay, nothing happens by 0.4 seconds. By 1 second, about 0.5 seconds
        // of draining at roughly 0.5 per second leaves health between 0.7 and 0.8.
        SetField(lava, "_delayPlayerDamage", 0.5f);
        MoveTo(-12, -8);
        Wait(0.4f);
        Assert.Equal(1, GameModel.Health);
        Wait(0.6f);
        Assert.InRange(GameModel.Health, 0.7f, 0.8f);
    }

    [Fact]
    public void WaterAndLavaDrainEnemiesUntilTheyDie()
    {
        StartLevel(1);
        var gunman = Get<EnemyStickman>("Gunman");
        var spider = Get<EnemySpider>("Spider");
        // Agents are turned off so the enemies stay where they are placed.
        gunman.GetComponent<NavMeshAgent>().enabled = spider.GetComponent<NavMeshAgent>().enabled = false;
        gunman.transform.position = new Vector3(-20, 0, 36);
        spider.transform.position = new Vector3(-12, 0, -8);
        Wait(1);
        // One second at (-20, 36) leaves the gunman at about 0.8 health, so that spot drains
        // enemies even though it spared the player. Lava then kills the gunman within 0.9 seconds
        // and counts one kill.
        Assert.InRange(Field<float>(gunman, "_health"), 0.79f, 0.81f);
        Assert.True(Field<float>(spider, "_health") < 3);
        gunman.transform.position = new Vector3(-12, 0, -8);
        Wait(0.9f);
        Assert.True(gunman == null);
        Assert.Equal(1, GameModel.Kills);
    }

    [Fact]
    public void FallZoneRestartsTheLevelAndInSurvivalEndsTheGame()
    {
        StartLevel(1);
        // Falling to -50 restarts level 1. The player is back at the origin and EnemiesList holds
        // no destroyed entries.
        MoveTo(0, 0, -50);
        Wait(0.3f);
        Assert.Equal(2, Count("Level 1 StartGame"));
        Assert.Equal(Vector3.zero, Player.position);
        Assert.DoesNotContain(GameModel.EnemiesList, enemy => enemy == null);

        // In survival, the same fall parents the camera to the level, disables the joystick and
        // shows game over about a second later.
        StartSurvival(0);
        MoveTo(0, 0, -50);
        Wait(0.1f);
        Assert.Equal("SurvivalLevel0", Camera.main.transform.parent.name);
        Assert.False(Get<ETCJoystick>("Joystick").enabled);
        Wait(1);
        Assert.True(Active("GameOverPanel"));
    }

    [Fact]
    public void FloorButtonOpensTheGateOnceAndAnimationTriggerStartsThePlatform()
    {
        StartLevel(1);
        var button = Find("FloorButton");
        // Before anything is touched, the red light is on and the platform animator is off.
        Assert.True(Get<Renderer>("LightRed").enabled && !Get<Renderer>("LightGreen").enabled);
        Assert.False(Get<Animator>("Platform").enabled);
        // Stepping on the button plays Press, opens the gate, swaps the lights and removes
        // SceneButton, so the button cannot fire again.
        MoveTo(0, -8);
        Wait(0.1f);
        Assert.Equal("Press", button.GetComponent<Animator>().state);
        Assert.Equal("Open", Get<Animator>("Gate").state);
        Assert.True(button.GetComponent<AudioSource>().isPlaying);
        Assert.True(!Get<Renderer>("LightRed").enabled && Get<Renderer>("LightGreen").enabled);
        Assert.True(button.GetComponent<SceneButton>() == null);

        // The trigger at (8, -8) enables the platform animator and removes its own component.
        MoveTo(8, -8);
        Wait(0.1f);
        Assert.True(Get<Animator>("Platform").enabled);
        Assert.True(Find("AnimationTrigger").GetComponent<AnimationTrigger>() == null);
    }

    [Fact]
    public void LevelSettingsSetFogWaterAndDamageFactor()
    {
        // Level 5 expects linear fog from 45 to 100, a far clip plane of 200, water on and a
        // damage factor of 1.25.
        StartLevel(5);
        Assert.True(RenderSettings.fog && RenderSettings.fogMode == FogMode.Linear);
        Assert.Equal(45, RenderSettings.fogStartDistance);
        Assert.Equal(100, RenderSettings.fogEndDistance);
        Assert.Equal(200, Camera.main.farClipPlane);
        Assert.True(GameModel.WaterLevel);
        Assert.Equal(1.25f, GameModel.DamageToPlayerFactor);
    }

    [Fact]
    public void LevelSettingsCoverFarFogAndNoFogAndDefaultWithoutSettings()
    {
        // Level 1 uses fog from 75 to 170 without water, and level 3 turns fog off with a factor
        // of 1.15.
        StartLevel(1);
        Assert.Equal(75, RenderSettings.fogStartDistance);
        Assert.Equal(170, RenderSettings.fogEndDistance);
        Assert.False(GameModel.WaterLevel);
        StartLevel(3);
        Assert.False(RenderSettings.fog);
        Assert.Equal(1.15f, GameModel.DamageToPlayerFactor, 4);
        // Fog and water are forced on first, so loading level 20 must turn both off and leave the
        // factor at 1.
        GameModel.WaterLevel = RenderSettings.fog = true;
        StartLevel(20);
        Assert.False(RenderSettings.fog || GameModel.WaterLevel);
        Assert.Equal(1, GameModel.DamageToPlayerFactor);
    }
}
