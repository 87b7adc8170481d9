/*
 * The game scenes, built in code as Unity's scene loading would: "GameLevels" with "Level1" to
 * "Level20" added to it, "Survival" with "SurvivalLevel0" to "SurvivalLevel5" added to it, and the
 * preview scenes "MainCharacter" and "BadGuy".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Levels
{
    public static void Register()
    {
        StandIn.RegisterScene("Menu", Menu.Build);
        StandIn.RegisterScene("GameLevels", GameLevels);
        StandIn.RegisterScene("Survival", Survival);
        for (int i = 1; i <= GameModel.LevelIndexMax; i++)
        {
            int n = i;
            StandIn.RegisterScene("Level" + n, () => Level(n));
        }
        for (int i = 0; i < 6; i++)
        {
            int n = i;
            StandIn.RegisterScene("SurvivalLevel" + n, () => SurvivalLevel(n));
        }
        StandIn.RegisterScene("MainCharacter", () => Preview("MainCharacter", 30));
        StandIn.RegisterScene("BadGuy", () => Preview("BadGuy", 6));
        Assets.Register();
    }

    private static GameObject Player(GameUIView view, GameUIViewLevels viewLevels)
    {
        var player = Obj("Player", null, 0, 0, 0, "Player");
        Obj("Main Camera", null, 0, 3, -6, "MainCamera").Add<Camera>();
        player.Add<StickmanController>(new
        {
            cc = player.Add<CharacterController>(),
            _characterAnimationTop = Anim(Obj("Top", player), 1, "Idle", "Run", "JumpStart", "ShootNone", "ShootPistol", "ShootRifle", "ShootMachineGun"),
            _characterAnimationLegs = Anim(Obj("Legs", player), 1, "Idle", "Run", "JumpStart", "JumpStop"),
            _spine = Obj("Spine", player, 0, 1).transform,
            _weaponsView = Assets.Rig(player, true),
            _gameView = view,
            _gameViewLevels = viewLevels,
            _sounds = Assets.Sounds(player),
        });
        return player;
    }

    /// <summary>The game panel both modes share, the blood screen, the privacy banner and the loading cover.</summary>
    private static GameObject Hud(GameObject canvas, Func<StickmanController> player, Action pause)
    {
        var game = Obj("GamePanel", canvas);
        Bar(game, "HealthBar");
        Bar(game, "AmmoBar");
        Label(game, "TimeText");
        Button(game, "Fire", () => player().ShootShart());
        Label(Button(game, "Grenade", () => player().OnButtonThrowGrenade()), "GrenadeText");
        Button(game, "Rotate180", () => player().OnRotate180());
        Button(game, "Pause", pause);
        Obj("Joystick", game).Add<ETCJoystick>();
        var blood = Img(canvas, "BloodScreen");
        blood.gameObject.Add<BloodScreen>(new { _bloodImage = blood, _colorRed = new Color(1, 0, 0), _colorWater = new Color(0, 0.4f, 1) });
        Obj("BannerPrivacy", canvas);
        var cover = Img(canvas, "LoadingCover");
        cover.gameObject.Add<UILoading>(new { _image = cover, _delay = 0.5f });
        return game;
    }

    private static T Find<T>(GameObject root, string name) where T : Component
    {
        foreach (T c in root.GetComponentsInChildren<T>())
        {
            if (c.name == name) return c;
        }
        throw new ArgumentException(name);
    }

    /// <summary>Sets the fields that both modes' HUD views share, as the Inspector does.</summary>
    private static T Wire<T>(T view, GameObject game) where T : Component
    {
        var fields = new (string, object)[]
        {
            ("_healthBar", Find<Slider>(game, "HealthBar")), ("_textTimeSurvived", Find<Text>(game, "TimeText")),
            ("_ammoBar", Find<Slider>(game, "AmmoBar")), ("_uiGame", game), ("_weaponShootButton", Find<Button>(game, "Fire").gameObject),
            ("_bannerPrivacy", GameObject.Find("BannerPrivacy")), ("_grenadeShootButton", Find<Button>(game, "Grenade").gameObject),
            ("_grenadeText", Find<Text>(game, "GrenadeText")),
        };
        foreach (var (name, value) in fields) FieldOf(typeof(T), name).SetValue(view, value);
        return view;
    }

    private static GameObject Panel(GameObject canvas, string name, params (string, Action)[] buttons)
    {
        var panel = Obj(name, canvas);
        foreach (var (label, click) in buttons) Button(panel, label, click);
        return panel;
    }

    private static void GameLevels()
    {
        GameControllerLevels c = null;
        var controller = Obj("GameController"); // first, so its Start (GameModel.StartGame) runs before the HUD's
        var canvas = Obj("Canvas");
        var game = Hud(canvas, () => GameModel.Player, () => c.OnPauseGame());
        var over = Panel(canvas, "GameOverPanel", ("GameOverRestart", () => c.OnRestart()), ("GameOverMenu", () => c.OnLoadMenu()));
        var win = Panel(canvas, "WinPanel", ("WinNext", () => c.OnNextLevel()), ("WinMenu", () => c.OnLoadMenu()));
        var complete = Panel(canvas, "CompletePanel", ("CompleteSurvival", () => c.OnLoadSurvival()), ("CompleteMenu", () => c.OnLoadMenu()));
        var pause = Panel(canvas, "PausePanel", ("PauseResume", () => c.OnUnPauseGame()), ("PauseMenu", () => c.OnLoadMenu()));
        var view = Wire(canvas.Add<GameUIViewLevels>(new { _uiGameOver = over, _uiGameWin = win, _uiGameComplete = complete, _uiGamePause = pause }), game);
        var player = Player(null, view);
        c = controller.Add<GameControllerLevels>(new
        {
            _gameView = view,
            _musicPrefab = (GameObject)Resources.Load("Music"),
            _player = player.transform,
            _applyLevelSettings = Obj("ApplyLevelSettings").Add<ApplyLevelSettings>(new { _camera = GameObject.Find("Main Camera").GetComponent<Camera>() }),
        });
        foreach (GameObject panel in new[] { over, win, complete, pause }) panel.SetActive(false);
    }

    private static void Survival()
    {
        GameController c = null;
        var canvas = Obj("Canvas");
        var game = Hud(canvas, () => GameModel.Player, () => c.OnPauseGame());
        Button(game, "Levels", () => c.OnLoadLevels());
        var kills = Label(game, "KillsText");
        Label(game, "ObjectivesText").gameObject.Add<SurvivalObjectivesList>(new { _objectivesText = Find<Text>(game, "ObjectivesText") });
        var over = Panel(canvas, "GameOverPanel", ("GameOverRestart", () => c.OnRestart()), ("GameOverMenu", () => c.OnLoadMenu()), ("GameOverLevels", () => c.OnLoadLevels()));
        over.Add<GameOverUI>(new
        {
            _secondsAmountText = Label(over, "SecondsText"),
            _highScoreText = Label(over, "HighScoreText"),
            _newRecordText = Obj("NewRecord", over),
            _playLevelsText = Label(over, "PlayLevelsText"),
            _starFull = new Sprite("StarFull"),
            _starEmpty = new Sprite("StarEmpty"),
            _starsTop = Stars(over, "TopStar"),
            _starsCurrent = Stars(over, "Star"),
        });
        var survived = Panel(canvas, "SurvivedPanel", ("SurvivedRestart", () => c.OnRestart()), ("SurvivedMenu", () => c.OnLoadMenu()), ("SurvivedLevels", () => c.OnLoadLevels()));
        var pause = Panel(canvas, "PausePanel", ("PauseResume", () => c.OnUnPauseGame()), ("PauseMenu", () => c.OnLoadMenu()));
        var view = Wire(canvas.Add<GameUIView>(new
        {
            _uiGameOver = over,
            _uiGamePause = pause,
            _uiSurvived = survived,
            _textKills = kills,
            _animatorTextKills = kills.gameObject.Add<Animator>(),
        }), game);
        var player = Player(view, null);
        c = Obj("GameController").Add<GameController>(new
        {
            _gameView = view,
            _musicPrefab = (GameObject)Resources.Load("Music"),
            _player = player.transform,
            _cubeStart = Obj("StartCube", null, 0, -1, 0).Box(1, 1, 1).transform,
            _applyLevelSettings = Obj("ApplyLevelSettings").Add<ApplyLevelSettings>(new { _camera = GameObject.Find("Main Camera").GetComponent<Camera>() }),
        });
        foreach (GameObject panel in new[] { over, survived, pause }) panel.SetActive(false);
    }

    private static GameObject Spawn(string path, string name, GameObject parent, float x, float z)
    {
        var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path), new Vector3(x, 0, z), Quaternion.Euler(0, 180, 0));
        go.name = name;
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>What both kinds of level hold: pickups and their spawners, settings, a fall zone, the lone-scene loader.</summary>
    private static GameObject Common(string name, int index, LevelLightingStyle style, bool water)
    {
        var level = Obj(name);
        Obj("WeaponSpawner", level, -4, 0, -4).Add<WeaponSpawner>(new { _minDistanceFromPlayer = 10f });
        Obj("GrenadeSpawner", level, 4, 0, -4).Add<WeaponSpawner>(new { _isGrenade = true, _minDistanceFromPlayer = 10f });
        var healthSpawner = Obj("HealthSpawner", level, -8, 0, -2);
        var health = Obj("Health", healthSpawner);
        health.Box(1, 1, 1, true);
        health.Add<HealthPickup>(new { _heart = health.Add<Animator>() });
        healthSpawner.Add<HealthSpawner>(new { _health = health, _useMinDistance = true, _minDistance = 5f });
        if (index != GameModel.LevelIndexMax)
        {
            Obj("LevelSettings", level).Add<LevelSettings>(new { LightingStyle = style, IsWaterLevel = water, DamageToPlayerFactor = 1 + index * 0.05f });
        }
        Obj("LoadGameController", level).Add<LoadGameController>(new { _levelIndex = index });
        return level;
    }

    private static void Level(int n)
    {
        var level = Common("Level" + n, n, (LevelLightingStyle)(n % 3), n % 5 == 0);
        Spawn("Game/Enemy", "Gunman", level, 0, 30);
        Spawn("Game/EnemyMelee", "Melee", level, -25, 45);
        Spawn("Game/Spider", "Spider", level, 25, 45);
        Obj("SpawnPoint", level, 0, 0, 90).Add<EnemySpawnPoint>(new { _enemyCount = 1, _timerMin = 8f, _timerMax = 12f, _distToDestroy = 5f });
        Obj("SpawnPointNew", level, 30, 0, 90).Add<EnemySpawnPointNew>(new { _enemyType = (EnemyTypes)(n % 4), _enemyCount = 1, _timerMin = 8f, _timerMax = 12f, _distToDestroy = 5f, _minDetectDist = 60f });
        if (n == 19)
        {
            Obj("LevelEnemySpawner", level, 0, 0, 60).Add<LevelEnemySpawner>();
        }

        var training = Obj("TrainingEnemy", level, 4, 0, 12);
        var body = Obj("TrainingBody", training);
        body.Box(1, 2, 1);
        var hitBox = Obj("TrainingHitBox", training, 0, 0, 0, "EnemyHitZone").Box(1.2f, 2, 1.2f);
        var dummy = training.Add<TrainingEnemy>(new { _animator = training.Add<Animator>(), _colliderHit = hitBox, _collider = body.GetComponent<BoxCollider>(), BloodPoint = Obj("BloodPoint", training, 0, 1).transform });
        training.Add<LookAtStickman>();
        var trigger = Obj("TrainingTrigger", level, 4, 0, 4);
        trigger.Box(2, 2, 2, true);
        trigger.Add<TrainingEnemyActivateTrigger>(new { enemy = dummy, _colliderHit = hitBox });

        var gate = Obj("Gate", level, 0, 0, -12);
        var button = Obj("FloorButton", level, 0, 0, -8);
        button.Box(1, 1, 1, true);
        button.Add<SceneButton>(new
        {
            _button = button.Add<Animator>(),
            _activator = gate.Add<GateActivator>(new { _animator = gate.Add<Animator>() }),
            _audio = button.Add<AudioSource>(new { clip = Clip("Click"), playOnAwake = false }),
            _rendererRed = Obj("LightRed", button).Add<Renderer>(),
            _rendererGreen = Obj("LightGreen", button).Add<Renderer>(),
        });
        var platform = Obj("Platform", level, 8, 0, -14);
        var animationTrigger = Obj("AnimationTrigger", level, 8, 0, -8);
        animationTrigger.Box(2, 2, 2, true);
        animationTrigger.Add<AnimationTrigger>(new { _animator = platform.Add<Animator>() });

        Zone(level, "Lava", -12, 0, -8, 4).Add<GameHealthDecreaseTrigger>(new { _damageAmountToPlayer = 0.5f });
        Zone(level, "Spikes", 12, 0, -12, 2).Add<GamePlayerHealthDecreaseTrigger>();
        Zone(level, "Water", -20, 0, 36, 6).Add<GameEnemyHealthDecreaseTrigger>(new { _amount = 0.2f });
        Zone(level, "Finish", 0, 0, -40, 4).Add<GameFinishTrigger>();
        Zone(level, "FallZone", 0, -50, 0, 400).Add<GameRestartTrigger>();
        Obj("Wall", level, 20, 0, 0).Box(1, 4, 10);
        Obj("Glass", level, -20, 0, 0).Box(1, 4, 10).gameObject.layer = 10;
    }

    private static GameObject Zone(GameObject level, string name, float x, float y, float z, float size)
    {
        var zone = Obj(name, level, x, y, z);
        zone.Box(size, 2, size, true);
        return zone;
    }

    private static void SurvivalLevel(int n)
    {
        var level = Common("SurvivalLevel" + n, n, n == 3 ? LevelLightingStyle.FogMedium : LevelLightingStyle.Default, n == 4);
        var starts = Obj("PlayerSpawnPositions", level);
        starts.Add<PlayerSpawnPositions>(new { Positions = new[] { Obj("Start0", starts).transform, Obj("Start1", starts, 5, 0, 5).transform, Obj("Start2", starts, -5, 0, 5).transform } });
        var points = new Transform[6];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Obj("EnemySpawn" + i, level, 40 * (float)Math.Sin(i * Math.PI / 3), 0, 40 * (float)Math.Cos(i * Math.PI / 3)).transform;
        }
        EnemyTypes[][] types =
        {
            new[] { EnemyTypes.StickmanGun }, new[] { EnemyTypes.StickmanGun }, new[] { EnemyTypes.StickmanMelee },
            new[] { EnemyTypes.StickmanGun, EnemyTypes.StickmanMelee }, new[] { EnemyTypes.StickmanWaterGun }, new[] { EnemyTypes.StickmanGun },
        };
        Obj("EnemySpawner", level).Add<EnemySpawner>(new { _positions = points, _enemyTypes = types[n], EnemiesRunAway = n == 3 });
        Obj("SurvivalObjectives", level).Add<SurvivalObjectives>(new { SurviveSeconds = 30 + 10 * n, KillEnemies = 3 + n });
        if (n == 4) Obj("WaterGunSpawner", level, -6, 0, 6).Add<WeaponSpawner>(new { _isWatergun = true });
        if (n == 5) Obj("FlamethrowerSpawner", level, 6, 0, 6).Add<WeaponSpawner>(new { _isFlamethrower = true });
        Zone(level, "FallZone", 0, -50, 0, 400).Add<GameRestartTriggerSurvival>();
    }

    private static void Preview(string name, int clips)
    {
        Obj("Main Camera", null, 0, 1, -5, "MainCamera").Add<Camera>();
        Obj("ScenesMenu").Add<ScenesMenu>();
        Obj("AnimatorController_UI").Add<AnimatorController_UI>();
        Obj("ScreenShotMaker").Add<ScreenShotMaker>();
        Obj("MeshTools").Add<SmoothFilter>().gameObject.Add<MeshUtils>();
        var character = Obj(name);
        var states = new string[clips];
        states[0] = "Idle0";
        states[1] = "Attack";
        states[2] = "Hidden";
        for (int i = 3; i < clips; i++) states[i] = "Clip" + i;
        character.Add<AnimationButtons>(new
        {
            characterAnimation = Anim(character, 1, states),
            hiddenAnimsList = new[] { "Hidden" },
            animsWithParticles = new[] { "Attack" },
            revertToIdleAfterAnim = true,
            horizontalButtonOffset = 200,
        });
        var sword = Obj("Sword", character);
        var shield = Obj("Shield", character);
        Obj("Toggles").Add<EnableDisableObjects>(new { _gameObjects = new[] { sword, shield }, _screenPos = new Vector2(10, 300) });
        var bodyRenderer = Obj("CostumeBody", character).Add<Renderer>();
        var wings = Obj("Wings", character).Add<Renderer>();
        var crown = Obj("Crown", character).Add<Renderer>();
        var costumes = Obj("Costumes", character);
        var blue = Obj("CostumeBlue", costumes).Add<FairyCostumeSettings>(new { CostumeMaterial = new Material("Blue"), SpecialRenderers = new[] { wings } });
        var red = Obj("CostumeRed", costumes).Add<FairyCostumeSettings>(new { CostumeMaterial = new Material("Red"), SpecialRenderers = new[] { crown } });
        costumes.Add<taltetec.FairyCostumes>(new { _costumes = new[] { blue, red }, _specialRenderers = new[] { wings, crown }, _renderers = new[] { bodyRenderer }, _screenPos = new Vector2(1000, 10) });
    }
}
