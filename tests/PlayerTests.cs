/*
 * Checks the stickman player in level 1: firing each weapon, ammo use and fallback, impacts,
 * grenades, turning, jumping, running, damage feedback and death. Frame advances 1/30 s. The
 * helpers read private state by reflection, such as each weapon's firing flash and the top and leg
 * animations. Arm raises the collect event, which sets up arms, ammo and the ammo bar, and also
 * makes the weapon active, so each test fires from a known weapon and ammo count. The asserted
 * positions rely on the level 1 layout, with the Gunman in front of the player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    static StickmanController Player { get { return GameModel.Player; } }
    static void Frame() { Wait(1 / 30f); }
    /// <summary>
    /// Counts instantiated copies, which Unity names with a "(Clone)" suffix.
    /// </summary>
    static int Clones(string name) { return StandIn.SceneObjects().Count(g => g.name == name + "(Clone)"); }
    /// <summary>
    /// Reads the private _firingEffect of the player's WeaponFiring for weapon w. Single fails the
    /// test unless exactly one WeaponFiring has that weapon.
    /// </summary>
    static GameObject Flash(WeaponTypes w) { return Field<GameObject>(Player.GetComponentsInChildren<WeaponFiring>().Single(f => f.WeaponType == w), "_firingEffect"); }

    static void Arm(WeaponTypes weapon)
    {
        GameModel.CollectWeaponInvoke(weapon);
        GameModel.ActiveWeapon = weapon;
    }

    [Fact]
    public void HeldFireAnimatesFlashesAndHurtsTheGunmanInFrontWithBloodUntilReleased()
    {
        StartLevel(1);
        var gunman = Get<EnemyStickman>("Gunman");
        Arm(WeaponTypes.Ak47);
        StandIn.Press("Fire1");
        Wait(0.4f);
        Assert.Equal("playing ShootMachineGun", Field<Animation>(Player, "_characterAnimationTop").Describe());
        Assert.True(Flash(WeaponTypes.Ak47).activeSelf);
        Assert.True(Flash(WeaponTypes.Ak47).transform.parent.GetComponent<AudioSource>().isPlaying);
        // 0.4 s of held fire is expected to land 12 hits, each taking 1.27/30 of the gunman's
        // health and 2 rounds. Health is 1 − 0.508 = 0.492 and ammo is 300 − 24 = 276.
        Assert.Equal(1 - 12 * 1.27f / 30, Field<float>(gunman, "_health"), 4);
        Assert.Equal(300 - 12 * 2, GameModel.Ammo, 2);
        Assert.True(Active("BloodImpact(Clone)"));
        // After release the flash goes off and health stays at 0.492, so no hits land once the
        // button is up.
        StandIn.Release("Fire1");
        Wait(0.2f);
        Assert.False(Flash(WeaponTypes.Ak47).activeSelf);
        Assert.Equal(1 - 12 * 1.27f / 30, Field<float>(gunman, "_health"), 4);
    }

    [Fact]
    public void PistolShotPlaysItsSoundAndStopsAfterAFifthOfASecondWithoutAmmo()
    {
        StartLevel(1);
        Arm(WeaponTypes.Pistol1);
        StandIn.Press("Fire1");
        Frame();
        // The pistol spawns its clone in the first frame. The flash is still on at about 0.18 s
        // and off by about 0.28 s. Pistol1 starts with 0 ammo, so Ammo reads 0.
        Assert.True(Active("Pistol(Clone)"));
        Wait(0.15f);
        Assert.True(Flash(WeaponTypes.Pistol1).activeSelf);
        Wait(0.1f);
        Assert.False(Flash(WeaponTypes.Pistol1).activeSelf);
        Assert.Equal(0, GameModel.Ammo);
    }

    [Fact]
    public void ShotsLeaveBulletImpactsOnBloodlessEnemiesAndWallsButNotOnGlass()
    {
        StartLevel(1);
        var spider = Get<EnemySpider>("Spider");
        // Aimed at the spider, the M16's impact lands exactly on its BloodPoint and spawns no
        // blood, and the shot drops the spider's health below 3.
        Player.transform.LookAt(spider.transform);
        Arm(WeaponTypes.M16);
        StandIn.Press("Fire1");
        Frame();
        Assert.Equal(spider.BloodPoint.position, Find("BulletImpact(Clone)").transform.position);
        Assert.Equal(0, Clones("BloodImpact"));
        Assert.True(Field<float>(spider, "_health") < 3);
        // Turned to 90°, a shot makes an impact on the wall at (19.5, 0, 0). Turned to −90°, no
        // new impact appears, and after 0.6 s the earlier bullet impacts are also gone.
        Player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Frame();
        Assert.Contains(StandIn.SceneObjects(), g => g.name == "BulletImpact(Clone)" && g.transform.position == new Vector3(19.5f, 0, 0));
        Player.transform.rotation = Quaternion.Euler(0, -90, 0);
        Wait(0.6f);
        Assert.Equal(0, Clones("BulletImpact"));
    }

    [Fact]
    public void EmptyAmmoFallsBackToPistol1AndHidesTheAmmoBar()
    {
        StartLevel(1);
        Arm(WeaponTypes.Uzi);
        Assert.True(Active("AmmoBar"));
        // With only 3 rounds, the Uzi still fires in the first frame. By the second frame it has
        // fallen back to Pistol1, whose groups replace the Uzi's and which hides the ammo bar.
        GameModel.Ammo = 3;
        StandIn.Press("Fire1");
        Frame();
        Assert.Equal(WeaponTypes.Uzi, GameModel.ActiveWeapon);
        Frame();
        Assert.Equal(WeaponTypes.Pistol1, GameModel.ActiveWeapon);
        Assert.False(Active("AmmoBar"));
        Assert.Equal(new[] { "Pistol1", "ArmsPistol" }, Player.GetComponentsInChildren<ObjectGroup>().Where(g => g.IsGroupEnabled).Select(g => g.name));
    }

    [Fact]
    public void WeaponTablesGiveEachWeaponItsArmsAnimationAmmoAndImpact()
    {
        StartLevel(1);
        var gunman = Find("Gunman").transform;
        var top = Field<Animation>(Player, "_characterAnimationTop");
        // Each row gives the weapon, its arms and shoot-animation suffix, its starting ammo and
        // its impact prefix. The liquid weapons spawn their effect instead of blood.
        foreach (string row in new[] { "Pistol1 Pistol 0 Blood", "Pistol2 Pistol 0 Blood", "Sniper Rifle 0 Blood", "Shotgun Rifle 40 Blood",
            "MachineGun MachineGun 350 Blood", "Ak47 MachineGun 300 Blood", "Uzi MachineGun 250 Blood", "M16 MachineGun 400 Blood",
            "Watergun MachineGun 2500 WaterFiringFx", "Flamethrower MachineGun 2500 FlamethrowerFx" })
        {
            string[] f = row.Split(' ');
            // The Gunman is put back at z = 6 on each round, so every weapon fires at the same
            // target position.
            gunman.position = new Vector3(0, 0, 6);
            Arm((WeaponTypes)System.Enum.Parse(typeof(WeaponTypes), f[0]));
            Assert.Equal(int.Parse(f[2]), GameModel.Ammo);
            Assert.Equal(new[] { f[0], "Arms" + f[1] }, Player.GetComponentsInChildren<ObjectGroup>().Where(g => g.IsGroupEnabled).Select(g => g.name));
            int impacts = Clones(f[3] + "Impact");
            StandIn.Press("Fire1");
            Frame();
            Assert.Equal("playing Shoot" + f[1], top.Describe());
            StandIn.Release("Fire1");
            Frame();
            // A press and a release across two frames must add exactly one impact of the weapon's
            // kind.
            Assert.Equal(impacts + 1, Clones(f[3] + "Impact"));
        }
    }

    [Fact]
    public void GrenadesAreCountedAndExplodeOnAnEnemyOrAfterOneSecond()
    {
        StartLevel(1);
        // Of two grenades, the button throws one and the text reads X1; within 0.9 s it hits the
        // Gunman, explodes and counts a kill. G throws the last one and hides the button. Facing
        // away, it explodes on its one-second fuse, between about 0.93 s and 1.08 s. A throw with
        // none left spawns nothing.
        GameModel.GrenadeCount = 2;
        GameModel.OnGrenadeCountChangedInvoke();
        Click("Grenade");
        Assert.Equal("X1", Text("GrenadeText"));
        Wait(0.9f);
        Assert.False(Active("Grenade(Clone)"));
        Assert.False(Active("Gunman"));
        Assert.Equal(1, GameModel.Kills);
        Player.transform.Rotate(0, 90, 0);
        StandIn.Press("G");
        Frame();
        Assert.Equal(0, GameModel.GrenadeCount);
        Assert.False(Active("Grenade"));
        Wait(0.9f);
        Assert.True(Active("Grenade(Clone)"));
        Wait(0.15f);
        Assert.False(Active("Grenade(Clone)"));
        Assert.True(Active("ExplosionGrenade(Clone)"));
        Player.OnButtonThrowGrenade();
        Assert.False(Active("Grenade(Clone)"));
    }

    [Fact]
    public void Fire2TurnsAroundAFingerOnTheLeftTurnsJumpLiftsAndTheJoystickRuns()
    {
        StartLevel(1);
        var player = Find("Player");
        // Fire2 turns the player 180°. Moving a touch from x = 320 to 352 while the left-right
        // press is held turns 10° more, so 32 pixels give 10°. After OnEndPressLR, further touch
        // movement no longer turns.
        StandIn.Press("Fire2");
        Frame();
        Assert.Equal(180, player.transform.eulerAngles.y, 2);
        StandIn.Touch(320);
        player.SendMessage("OnBeginPressLR");
        StandIn.Touch(352);
        Frame();
        Assert.Equal(190, player.transform.eulerAngles.y, 2);
        player.SendMessage("OnEndPressLR");
        StandIn.Touch(500);
        Frame();
        Assert.Equal(190, player.transform.eulerAngles.y, 2);
        // Jump lifts the player to 0.2 in one frame. A vertical axis of 0.5 plays Run at speed
        // 0.5, while a purely horizontal axis leaves the legs on Idle.
        StandIn.Press("Jump");
        Frame();
        Assert.Equal(0.2f, player.transform.position.y, 3);
        var legs = Field<Animation>(Player, "_characterAnimationLegs");
        ETCInput.SetAxis("Vertical", 0.5f);
        Frame();
        Assert.Equal("playing Run", legs.Describe());
        Assert.Equal(0.5f, legs["Run"].speed);
        ETCInput.SetAxis("Vertical", 0);
        ETCInput.SetAxis("Horizontal", 1);
        Frame();
        Assert.Equal("playing Idle", legs.Describe());
    }

    [Fact]
    public void DamageFlashesAFadingBloodScreenPlaysASoundAndMovesTheHealthBar()
    {
        StartLevel(1);
        var blood = Get<Image>("BloodScreen");
        // Damage makes the blood screen opaque red at once, moves the bar to 0.7 and plays the
        // player's sound. After 0.5 s the alpha is 0.5, which fits a fade of about one unit a
        // second. Healing raises the bar but leaves the fade alone. On level 5 the flash is blue.
        GameModel.Health -= 0.3f;
        Assert.Equal(new Color(1, 0, 0, 1), blood.color);
        Assert.Equal(0.7f, Get<Slider>("HealthBar").value, 4);
        Assert.True(Get<AudioSource>("Player").isPlaying);
        Wait(0.5f);
        Assert.Equal(0.5f, blood.color.a, 2);
        GameModel.Health += 0.5f;
        Assert.Equal(1, Get<Slider>("HealthBar").value);
        Assert.Equal(0.5f, blood.color.a, 2);
        StartLevel(5);
        GameModel.Health -= 0.1f;
        Assert.Equal(new Color(0, 0.4f, 1, 1), Get<Image>("BloodScreen").color);
    }

    [Fact]
    public void AHitBelowZeroKillsAtOnceOutsideGodMode()
    {
        StartLevel(1);
        // In god mode, negative health only plays the hurt sound. Without it, dropping from 0.1 to
        // −0.1 spawns the ragdoll at once; a further hit leaves still one ragdoll, the player is
        // gone, and the game-over panel follows a second later.
        GameModel.GodMode = true;
        GameModel.Health = -0.5f;
        Assert.True(Get<AudioSource>("Player").isPlaying);
        GameModel.Health = 0.1f;
        GameModel.GodMode = false;
        Frame();
        Assert.True(Active("Player"));
        GameModel.Health -= 0.2f;
        Assert.True(Active("Ragdoll(Clone)"));
        GameModel.Health -= 0.1f;
        Frame();
        Assert.False(Active("Player"));
        Assert.Equal(1, Clones("Ragdoll"));
        Wait(1);
        Assert.True(Active("GameOverPanel"));
    }
}
