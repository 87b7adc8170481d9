/*
 * Drives scenes through the GameTest helpers and checks visible effects: weapon models and arm
 * groups, muzzle flashes, flames, grenades, ragdolls, menu animations, the preview scene's GUI,
 * scene loading, screenshots and the mesh smoothing math. Most tests load a scene with StartLevel
 * or Load, advance game time with Wait, give input through Click, StandIn.Press or SendMessage,
 * and then assert on scene objects looked up by name. Spawn, Same and All are small helpers shared
 * by the tests below.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : GameTest
{
    /// <summary>
    /// Every spawned effect gets the same place, (0, 1, 10), and a yaw of 90 degrees, so the facing
    /// checks in the level-effects test start from a known pose.
    /// </summary>
    static GameObject Spawn(string path) { return GameFactory.CreateGameObject(path, new Vector3(0, 1, 10), Quaternion.Euler(0, 90, 0)); }
    /// <summary>
    /// Zip stops at the shorter sequence, so only pairs up to that length are compared.
    /// </summary>
    static bool Same(IEnumerable<Vector3> a, IEnumerable<Vector3> b) { return a.Zip(b, (x, y) => x == y).All(ok => ok); }
    static GameObject[] All(string name) { return StandIn.SceneObjects().Where(g => g.name == name).ToArray(); }

    [Fact]
    public void CollectedWeaponShowsWithItsArmsAndFiringTogglesItsEffect()
    {
        StartLevel(1);
        var view = Find("Player").GetComponentInChildren<StickmanWeaponsView>();
        GameFactory.CreateWeaponPickup(WeaponTypes.Shotgun, Vector3.zero);
        Wait(0.1f);
        // Only the groups that are switched on are listed, in child order. Collecting the shotgun
        // must switch on its model group and the rifle arms together.
        Assert.Equal(new[] { "Shotgun", "ArmsRifle" }, view.GetComponentsInChildren<ObjectGroup>().Where(g => g.IsGroupEnabled).Select(g => g.name));
        Assert.True(Active("ShotgunModel") && !Active("NoneModel"));

        var firing = Get<WeaponFiring>("FiringShotgun");
        GameObject flash = firing.transform.GetChild(0).gameObject;
        ParticleSystem shells = firing.GetComponentInChildren<ParticleSystem>();
        Click("Fire");
        // The flash child and the shell emission both switch on with the shot, and both must be
        // off again within 0.3 seconds.
        Assert.True(flash.activeSelf && shells.enableEmission);
        Wait(0.3f);
        Assert.False(flash.activeSelf || shells.enableEmission);
        Assert.InRange(firing.GetComponent<AudioSource>().volume, -0.1f, 0.3f);

        // Switching to the pistol through the command-line "send" route must swap both groups, as
        // a pickup does.
        Program.Run(new[] { "send", "Weapons", "SetWeapon", "Pistol1" }, "");
        Assert.Equal(new[] { "Pistol1", "ArmsPistol" }, view.GetComponentsInChildren<ObjectGroup>().Where(g => g.IsGroupEnabled).Select(g => g.name));
    }

    [Fact]
    public void FlamethrowerSpawnsFlamesAlongThePlayersYawThatMoveAndExpire()
    {
        StartLevel(1);
        GameModel.ActiveWeapon = WeaponTypes.Flamethrower;
        GameModel.CollectWeaponInvoke(WeaponTypes.Flamethrower);
        Click("Rotate180");
        Click("Fire");
        Wait(0.5f);
        // After the 180-degree turn the flames travel toward negative z. Two flames, rounded to
        // 0.01, are expected at z -2.67 and -0.33 after half a second.
        Assert.Equal(new[] { -2.67, -0.33 }, All("FlameParticle(Clone)").Select(g => System.Math.Round(g.transform.position.z, 2)));
        Find("Player").SendMessage("ShootStop");
        Wait(0.6f);
        Assert.Empty(All("FlameParticle(Clone)"));
    }

    [Fact]
    public void GrenadeExplodesAfterASecondOrOnAnEnemyAndTheBlastExpires()
    {
        StartLevel(1);
        GameModel.GrenadeCount = 1;
        Click("Rotate180");
        StandIn.Press("G");
        // The thrown grenade must still exist at 0.9 s and be gone by 1.1 s. Thrown after the
        // turn, its blast lands beyond z -30.
        Wait(0.9f);
        Assert.True(Active("Grenade(Clone)"));
        Wait(0.2f);
        Assert.False(Active("Grenade(Clone)"));
        Assert.True(Find("ExplosionGrenade(Clone)").transform.position.z < -30);
        Wait(0.6f);
        Assert.False(Active("ExplosionGrenade(Clone)"));

        var spider = Get<EnemySpider>("Spider");
        // A second grenade placed right on the spider must explode within 0.1 s instead of waiting
        // out its fuse. The spider then compares equal to null and is replaced by a ragdoll.
        Spawn("Game/Grenade").transform.position = spider.transform.position;
        Wait(0.1f);
        Assert.True(Active("ExplosionGrenade(Clone)"));
        Assert.True(spider == null && Active("SpiderRagdoll(Clone)"));
    }

    [Fact]
    public void LevelEffectsFaceTheirTargetsPushRagdollsAndExpireOnTime()
    {
        StartLevel(1);
        Assert.Equal(198.435f, Find("TrainingEnemy").transform.eulerAngles.y, 2);
        GameObject blood = Spawn("Game/BloodImpact"), impact = Spawn("Game/BulletImpact");
        GameObject[] ragdolls = Enumerable.Range(0, 4).Select(i => Spawn("Game/Ragdoll")).ToArray();
        var sound = Object.Instantiate(Resources.Load("Sounds/Pistol"));
        Wait(0.4f);
        Assert.True(blood.transform.forward == (Camera.main.transform.position - blood.transform.position).normalized);
        // The Rigidbody stub adds force × deltaTime to the velocity, so velocity.x × 30 recovers
        // the applied force for one push at 1/30 s. All four pushes fall between -100 and -50 and
        // differ from each other.
        float[] backForces = ragdolls.Select(r => (float)System.Math.Round(r.GetComponent<Rigidbody>().velocity.x * 30)).ToArray();
        Assert.All(backForces, force => Assert.InRange(force, -100, -50));
        Assert.Equal(4, backForces.Distinct().Count());
        // At 0.4 s the cover's alpha is expected at 0.8. The cover is still present then and must
        // be gone one more second later.
        Assert.Equal(0.8f, Get<Image>("LoadingCover").color.a, 3);
        Assert.True(impact != null && sound != null);
        Wait(0.2f);
        // The impact, the sound copy and the blood are all expected to be destroyed somewhere
        // between 0.4 s and 0.6 s.
        Assert.True(impact == null && sound == null && blood == null);
        Wait(1);
        Assert.False(Active("LoadingCover"));
    }

    [Fact]
    public void MenuStickmanSortsTriggersAndBlinksEarthSpinsCloudsScroll()
    {
        Load("Menu");
        Wait(0.1f);
        Assert.Equal(2, Get<Renderer>("Head").sortingOrder);
        Find("Stickman3D").SendMessage("PlayToggleAnimation");
        Assert.Equal(new[] { "ClickTrigger" }, Get<Animator>("Stickman3D").triggers);

        var eyes = Get<BlinksImageSequence.BlinksImageSequenceController>("Eyes");
        // Shortening the private interval makes a blink start within the 30 frames sampled below.
        SetField(eyes, "_currentInterval", 0.1f);
        var frames = new List<string> { "-" };
        Renderer eye = Get<Renderer>("EyeRight");
        for (int i = 0; i < 30; i++)
        {
            Wait(1 / 30f);
            string frame = eye.enabled ? eye.material.mainTexture.name : "-";
            // Only changes are recorded, so the list shows the order of distinct frames, with "-"
            // meaning the eye renderer is off.
            if (frames.Last() != frame) frames.Add(frame);
        }
        Assert.Equal(new[] { "-", "EyeOpen", "EyeHalf", "EyeClosed", "-" }, frames);

        Transform earth = Find("Earth3D").transform;
        Material clouds = Get<Renderer>("Clouds").material;
        float angle = earth.eulerAngles.y, offset = clouds.GetTextureOffset("_MainTex").x;
        Wait(1);
        // Over one second the earth turns by 10 degrees and the cloud texture offset moves by
        // 0.05.
        Assert.Equal(10, earth.eulerAngles.y - angle, 3);
        Assert.Equal(0.05f, clouds.GetTextureOffset("_MainTex").x - offset, 4);
    }

    [Fact]
    public void PickupModelsFloatAndSpinAndTheMusicSurvivesSceneLoadsOnce()
    {
        StartLevel(1);
        Transform model = GameFactory.CreateWeaponPickup(WeaponTypes.Uzi, new Vector3(-30, 0, 0)).transform.GetChild(0);
        Wait(0.5f);
        Assert.Equal("WeaponFloat", model.GetComponent<Animator>().state);
        Assert.Equal(45, model.eulerAngles.y, 3);
        Load("Menu");
        Wait(0.1f);
        Assert.True(Active("Music"));
        StartLevel(2);
        // The music object must outlive the menu load and must not be duplicated when level 2
        // starts.
        Assert.Single(All("Music"));
    }

    [Fact]
    public void PreviewSceneDrawsItsToolsAndActsOnClicks()
    {
        Load("MainCharacter");
        Wait(0.1f);
        List<string> gui = StandIn.GuiLabels;
        // Button labels end in " at (x, y)", as GUI.Button records them. Labels without that
        // suffix come from GUILayout.Label.
        foreach (string label in new[] { "BadGuy at (755, 40.1)", "Press Alt to Jump2", "Idle0 at (200, 0)", "Clip25 at (200, 480)", "Clip26 at (400, 0)", "Clip29 at (400, 60)", "CostumeBlue at (1000, 10)", "Sword = True at (10, 300)" })
        {
            Assert.Contains(label, gui);
        }
        Assert.DoesNotContain(gui, l => l.StartsWith("Hidden"));

        // Each queued click is removed by the first GUI.Button with that text, so every button
        // fires once.
        foreach (string label in new[] { "Attack", "CostumeRed", "Sword = True" }) StandIn.ClickGui(label);
        Wait(0.1f);
        Animation animation = Get<Animation>("MainCharacter");
        Assert.Equal("playing Attack", animation.Describe());
        Assert.True(Active("AttackParticles(Clone)"));
        Assert.Equal("Red", Get<Renderer>("CostumeBody").material.name);
        Assert.True(Get<Renderer>("Crown").enabled && !Get<Renderer>("Wings").enabled);
        // After the click the sword button's label must flip to False.
        Assert.Contains("Sword = False at (10, 300)", StandIn.GuiLabels);
        Wait(0.3f);
        Assert.Equal("playing Idle0", animation.Describe());
        StandIn.ClickGui("BadGuy");
        Wait(0.1f);
        Assert.Equal("BadGuy", Application.loadedLevelName);
    }

    [Fact]
    public void ALevelSceneLoadedAloneLoadsItsModeWithItsIndex()
    {
        Load("Level7");
        Wait(0.3f);
        // Loading a level scene on its own must land in the "GameLevels" scene with level index 7
        // and keep the Level7 object active.
        Assert.Equal(("GameLevels", 7, true), (Application.loadedLevelName, GameModel.LevelIndex, Active("Level7")));
        Assert.DoesNotContain(GameModel.EnemiesList, enemy => enemy == null);
        Assert.Empty(StandIn.Errors);
        Load("SurvivalLevel2");
        Wait(0.1f);
        Assert.Equal(("Survival", 2), (Application.loadedLevelName, GameModel.LevelIndexSurvival));
    }

    [Fact]
    public void ShootCaptureTakesAScreenshotOnlyInTheEditorAndStopsTime()
    {
        StartLevel(1);
        GameObject player = Find("Player");
        player.SendMessage("ShootCapture");
        // Outside the editor, ShootCapture must still set timeScale to 0 but must print no
        // screenshot.
        Assert.Equal((0f, false), (Time.timeScale, Printed("CaptureScreenshot")));
        Application.isEditor = true;
        player.SendMessage("ShootCapture");
        player.SendMessage("ShootCapture");
        // Two calls in the editor give one screenshot, saved under persistentDataPath plus
        // "/Screens".
        Assert.Equal(1, Count("CaptureScreenshot " + Application.persistentDataPath + "/Screens"));
    }

    [Fact]
    public void ZTakesAScreenshotOnlyInTheEditor()
    {
        Load("MainCharacter");
        Wait(0.5f);
        StandIn.Press("Z");
        Wait(0.1f);
        Assert.False(Printed("CaptureScreenshot"));
        // Z is released before the editor flag is set, so the second press counts as a fresh
        // key-down.
        StandIn.Release("Z");
        Application.isEditor = true;
        Wait(0.1f);
        StandIn.Press("Z");
        Wait(0.1f);
        Assert.Equal(1, Count("CaptureScreenshot " + Application.persistentDataPath + "/Screens"));
    }

    [Fact]
    public void SmoothingMergesSeamNeighboursAndHcBlendsPreviousByAlpha()
    {
        // v[1] and v[3] share the position (2, 0, 0), as a seam duplicate does. Triangles (0, 1,
        // 2) and (3, 4, 2) meet only through that position and vertex 2.
        Vector3[] v = { new Vector3(0, 0, 0), new Vector3(2, 0, 0), new Vector3(0, 2, 0), new Vector3(2, 0, 0), new Vector3(2, 2, 0) };
        int[] t = { 0, 1, 2, 3, 4, 2 };
        // The neighbours of (2, 0, 0) from both triangles are 0 and 2, then 4 and 2, which gives
        // the distinct set {0, 2, 4}.
        Assert.Equal(new[] { 0, 2, 4 }, MeshUtils.findAdjacentNeighborIndexes(v, t, v[3]));
        Vector3[] smooth = SmoothFilter.laplacianFilter(v, t);
        // smooth[1] is the mean of v0, v2 and v4, which is (2/3, 4/3, 0). smooth[4] is the mean of
        // (2, 0, 0) and (0, 2, 0), which is (1, 1, 0).
        Assert.True(smooth[1] == new Vector3(2 / 3f, 4 / 3f, 0) && smooth[3] == smooth[1] && smooth[4] == new Vector3(1, 1, 0));

        Vector3[] previous = v.Select(p => p + new Vector3(0, 0, 4)).ToArray();
        // previous sits 4 units further along z. An alpha of 0.25 moves the result a quarter of
        // that way (z + 1), and an alpha of 0 leaves v unchanged.
        Assert.True(Same(v.Select(p => p + new Vector3(0, 0, 1)), SmoothFilter.hcFilter(v, previous, t, 0.25f, 1)));
        Assert.True(Same(v, SmoothFilter.hcFilter(v, previous, t, 0, 1)));
    }
}
