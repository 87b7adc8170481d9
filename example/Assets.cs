/*
 * The assets src/ loads with Resources.Load, built in code as plainly as they can be: prefabs with
 * the components and Inspector values their scripts need, blank placeholders for the art.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using static Build;

public static class Assets
{
    public const int Colors = 8;

    public static void Register()
    {
        Reg("PlayerMaterials", () =>
        {
            var materials = new Material[Colors];
            var materials2 = new Material[Colors];
            var head = new bool[Colors];
            for (int i = 0; i < Colors; i++)
            {
                materials[i] = new Material("Color" + i) { mainTexture = new Texture("Color" + i) };
                materials2[i] = new Material("Color" + i + "b") { mainTexture = new Texture("Color" + i + "b") };
                head[i] = i % 2 == 0;
            }
            return Obj("PlayerMaterials").Add<PlayerMaterials>(new { Materials = materials, Materials2 = materials2, UseHeadMaterial = head }).gameObject;
        });
        Reg("PlayerHats", () =>
        {
            var hats = new GameObject[Colors];
            for (int i = 0; i < Colors; i++) hats[i] = Obj("Hat" + i);
            return Obj("PlayerHats").Add<PlayerHats>(new { Hats = hats }).gameObject;
        });
        Reg("Game/Enemy", () => Gunman("Enemy", WeaponTypes.None, true));
        Reg("Game/EnemyWaterGun", () => Gunman("EnemyWaterGun", WeaponTypes.Watergun, false));
        Reg("Game/EnemyMelee", () =>
        {
            var go = Enemy("EnemyMelee", 1);
            go.Add<EnemyStickmanMelee>(new
            {
                _agent = go.Add<NavMeshAgent>(),
                _characterAnimation = Anim(Obj("Body", go), 1, "Idle", "Run", "Attack", "JumpStart"),
                _weapons = new[] { Obj("Bat", go), Obj("Knife", go), Obj("Axe", go) },
                BloodPoint = Obj("BloodPoint", go, 0, 1).transform,
            });
            return go;
        });
        Reg("Game/Spider", () =>
        {
            var go = Obj("Spider", null, 0, 0, 0, "Enemy");
            go.Box(2, 1, 2).center = new Vector3(0, 0.5f, 0);
            Obj("Body", go, 0, 0, 0, "EnemyHitZone").Box(2, 1, 2).center = new Vector3(0, 0.5f, 0);
            go.Add<EnemySpider>(new
            {
                _agent = go.Add<NavMeshAgent>(),
                _characterAnimation = Anim(Obj("Legs", go), 1, "Idle", "Walk", "Shoot", "JumpStart"),
                _sounds = Sounds(go),
                _lavaBallPos = Obj("LavaBallPos", go, 0, 1, 1.5f).transform,
                BloodPoint = Obj("BloodPoint", go, 0, 0.5f).transform,
                UseBlood = false,
                _attackDistMin = 8f,
                _attackDistMax = 14f,
            });
            return go;
        });
        Reg("Game/Grenade", () =>
        {
            var go = Obj("Grenade");
            go.Box(0.3f, 0.3f, 0.3f, true);
            go.Add<Rigidbody>();
            go.Add<Grenade>();
            return go;
        });
        Reg("Game/LavaBall", () =>
        {
            var go = Obj("LavaBall");
            go.Box(0.5f, 0.5f, 0.5f, true);
            go.Add<Rigidbody>();
            go.Add<GamePlayerHealthDecreaseTrigger>();
            go.Add<AutoDestruct>(new { _timerMax = 3f });
            return go;
        });
        Reg("Game/Ragdoll", () =>
        {
            var go = Obj("Ragdoll");
            go.Add<AddRandomForce>(new { _rigidbody = go.Add<Rigidbody>(), _force = 50 });
            return go;
        });
        Reg("Game/SpiderRagdoll", () => Obj("SpiderRagdoll"));
        foreach (WeaponTypes weapon in Enum.GetValues(typeof(WeaponTypes)))
        {
            WeaponTypes w = weapon;
            Reg("Game/WeaponPickups/Pickup" + w, () => Pickup("Pickup" + w).Add<WeaponPickup>(new { _weaponType = w }).gameObject);
        }
        Reg("Game/WeaponPickups/PickupWaterGun", () => Pickup("PickupWaterGun").Add<WeaponPickup>(new { _weaponType = WeaponTypes.Watergun }).gameObject);
        Reg("Game/WeaponPickups/PickupFlamethrower", () => Pickup("PickupFlamethrower").Add<WeaponPickup>(new { _weaponType = WeaponTypes.Flamethrower }).gameObject);
        Reg("Game/WeaponPickups/PickupGrenade", () => Pickup("PickupGrenade").Add<WeaponPickupGrenade>().gameObject);
        Reg("Game/BloodImpact", () =>
        {
            var go = Effect("BloodImpact", 0.5f);
            go.Add<Billboard>();
            return go;
        });
        Reg("Game/BulletImpact", () => Obj("BulletImpact").Add<DestroyAfterTime>(new { TimerMax = 0.5f }).gameObject);
        Reg("Game/ExplosionGrenade", () =>
        {
            var go = Effect("ExplosionGrenade", 0.5f);
            go.Box(8, 4, 8, true);
            go.Add<GameEnemyHealthDecreaseTrigger>(new { _amount = 100f });
            return go;
        });
        foreach (string effect in new[] { "Pickup", "WeaponPickups/SpawnPickup", "ExplosionLavaBall", "StickmanAppearFx", "WaterFiringFxImpact", "FlamethrowerFxImpact" })
        {
            string path = effect;
            Reg("Game/" + path, () => Effect(path.Substring(path.LastIndexOf('/') + 1), 0.5f));
        }
        Reg("FlameParticle", () =>
        {
            var go = Effect("FlameParticle", 0.5f);
            go.Add<MoveVector3>(new { _vector = new Vector3(0, 0, 10) });
            return go;
        });
        foreach (string sound in new[] { "Pistol", "Shotgun" })
        {
            string name = sound;
            Reg("Sounds/" + name, () =>
            {
                var go = Obj(name);
                go.Add<DestroySoundOnFinish>(new { _audio = go.Add<AudioSource>(new { clip = Clip(name) }) });
                return go;
            });
        }
        Reg("Music", () =>
        {
            var go = Obj("Music");
            go.Add<AudioSource>(new { clip = new AudioClip("Music", 120) });
            go.Add<DontDestroyOnLoad>();
            return go;
        });
        foreach (string character in new[] { "MainCharacter", "BadGuy" })
        {
            string name = character;
            Reg(name + "/Attack", () => Effect("AttackParticles", 1));
        }
    }

    /// <summary>An asset is built once, when first loaded, and stays out of the scene.</summary>
    private static void Reg(string path, Func<GameObject> build) { StandIn.RegisterAsset(path, build); }

    private static GameObject Effect(string name, float life)
    {
        var go = Obj(name);
        go.Add<AutoDestruct>(new { _timerMax = life });
        return go;
    }

    private static GameObject Pickup(string name)
    {
        var go = Obj(name);
        go.Box(1, 1, 1, true);
        var model = Obj("Model", go);
        model.Add<Animator>();
        model.Add<SetRandomWeaponAnimationTime>();
        model.Add<Rotate>(new { _vector = new Vector3(0, 90, 0) });
        return go;
    }

    private static GameObject Enemy(string name, float size)
    {
        var go = Obj(name, null, 0, 0, 0, "Enemy");
        go.Box(size, 2, size).center = new Vector3(0, 1, 0); // stands on the ground, as a character's collider does
        return go;
    }

    public static StickmanSounds Sounds(GameObject go)
    {
        return go.Add<StickmanSounds>(new
        {
            _getDamageAudioSource = go.Add<AudioSource>(new { playOnAwake = false }),
            _getDamageClips = new[] { Clip("Hurt1"), Clip("Hurt2") },
        });
    }

    private static GameObject Gunman(string name, WeaponTypes weapon, bool randomWeapon)
    {
        var go = Enemy(name, 1);
        go.Add<EnemyStickman>(new
        {
            _agent = go.Add<NavMeshAgent>(),
            _characterAnimationTop = Anim(Obj("Top", go), 1, "Idle", "Run", "JumpStart", "ShootNone", "ShootPistol", "ShootRifle", "ShootMachineGun"),
            _characterAnimationLegs = Anim(Obj("Legs", go), 1, "Idle", "Run", "JumpStart"),
            _weapon = weapon,
            _setRandomWeapon = randomWeapon,
            _weaponsView = Rig(go, false),
            _sounds = Sounds(go),
            BloodPoint = Obj("BloodPoint", go, 0, 1).transform,
        });
        return go;
    }

    /// <summary>A stickman's weapons: a group per weapon and per arm pose, and a firing effect per weapon.</summary>
    public static StickmanWeaponsView Rig(GameObject owner, bool isPlayer)
    {
        var rig = Obj("Weapons", owner);
        var weaponGroups = Obj("WeaponGroups", rig);
        var armGroups = Obj("ArmGroups", rig);
        var firing = new System.Collections.Generic.List<WeaponFiring>();
        foreach (WeaponTypes w in Enum.GetValues(typeof(WeaponTypes)))
        {
            Group(weaponGroups, w.ToString());
            if (w == WeaponTypes.None) continue;
            var f = Obj("Firing" + w, rig);
            var flash = Obj("MuzzleFlash", f);
            if (w == WeaponTypes.Flamethrower)
            {
                flash.Add<ParticlesFiringSpawner>(new { _prefab = (GameObject)Resources.Load("FlameParticle"), _rate = 0.2f });
            }
            firing.Add(f.Add<WeaponFiring>(new
            {
                _shells = Obj("Shells", f).Add<ParticleSystem>(),
                _firingEffect = flash,
                WeaponType = w,
                _audio = f.Add<AudioSource>(new { clip = Clip("Fire" + w), playOnAwake = false }),
            }));
        }
        foreach (ArmTypes a in Enum.GetValues(typeof(ArmTypes)))
        {
            Group(armGroups, "Arms" + a);
        }
        return rig.Add<StickmanWeaponsView>(new
        {
            _armsGroup = armGroups.Add<ObjectGroupController>(new { _objects = armGroups.GetComponentsInChildren<ObjectGroup>() }),
            _weaponsGroup = weaponGroups.Add<ObjectGroupController>(new { _objects = weaponGroups.GetComponentsInChildren<ObjectGroup>() }),
            _weaponsFiringEffects = firing.ToArray(),
            _isPlayer = isPlayer,
        });
    }

    private static void Group(GameObject parent, string name)
    {
        var group = Obj(name, parent);
        group.Add<ObjectGroup>(new { _objects = new[] { Obj(name + "Model", group) }, _onByDefault = name == "None" || name == "ArmsNoWeapon" });
    }
}
