/*
 * Gun-carrying stickman enemy run by a state machine: _action holds the current state method and
 * OnUpdate calls it each frame. Init, deferred from Start, sets speed, target, weapon and shooting
 * radius, then enters Follow. Follow chases the player with the NavMeshAgent. Idle faces the
 * player and switches to Shoot when the player is in sight. Shoot damages the player and goes back
 * to Follow when the player leaves range or sight. Taking damage can start RunAway, which wanders
 * to random nearby points for a random time and then goes Idle.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class EnemyStickman : EnemyBase
{
    [SerializeField]
    private NavMeshAgent _agent;

    [SerializeField]
    private Transform _target;

    [SerializeField]
    private Vector3 _targetVector3;

    [SerializeField]
    private float _playerRadiusShoot = 8;


	/// <summary>
	/// Guards OnDie. Destroy takes effect only at the end of the frame, so several hits or a game
	/// win in the same frame would otherwise spawn extra ragdolls and count extra kills.
	/// </summary>
	bool _died;

    private float _timeSeeingPlayer;

    [SerializeField]
    private Animation _characterAnimationTop;

    [SerializeField]
    private Animation _characterAnimationLegs;

    private const string SHOOT = "Shoot";
    private const string RUN = "Run";
    private const string IDLE = "Idle";
    private const string JUMP_START = "JumpStart";

    private Action _action;

    [SerializeField]
    private WeaponTypes _weapon;

    [SerializeField]
    private bool _setRandomWeapon = true;

    [SerializeField]
    private bool _increaseShootRadiusWithKills = true;

    [SerializeField]
    private StickmanWeaponsView _weaponsView;

    private bool _canSeePlayer;
    private float _lastImpactTime;

    [SerializeField]
    private StickmanSounds _sounds;

    /// <summary>
    /// Set by SetSpeed, so Init keeps a speed chosen by a spawner instead of the kill-based one.
    /// </summary>
    bool _speedOverride;

    float _timerRunAwayPosCheck;
    Vector3 _oldRunAwayPos;

    public void SetSpeed(float speed)
    {
        _agent.speed = speed;
        _speedOverride = true;
    }

    public void SetIncreaseShootRadius(bool doDecrease)
    {
        _increaseShootRadiusWithKills = doDecrease;
    }

    public override void OnStart()
    {
        float randomScale = UnityEngine.Random.value*0.4f+1;
		transform.localScale = Vector3.one * randomScale;

		// Deferring Init lets setters called right after creation take effect before Init reads
		// their values. EnemySpawner calls SetSpeed, SetRunsAway and SetIncreaseShootRadius this
		// way.
		Invoke("Init", 0.01f);

    }

    void Init()
    {
        GameModel.AddEnemy(transform);
        if (!_speedOverride)
        {
            // Speed grows by kills plus 0.1 and is clamped to 3.5..6. A base of 3.5 with 1 kill
            // gives 4.6; with 5 kills it gives 8.6, which is cut to 6.
            _agent.speed += GameModel.Kills + 0.1f;

            if (_agent.speed > 6)
            {
                _agent.speed = 6;
            }

            if (_agent.speed < 3.5f)
            {
                _agent.speed = 3.5f;
            }
        }


		if (GameModel.Player==null)
		{
			StartIdle ();
			return;
		}

		if (GameModel.Player.transform==null)
		{
			StartIdle ();
		}

        _target = GameModel.Player.transform;


        WeaponsModel.Init();


        if (_setRandomWeapon)
        {
            var values = System.Enum.GetValues(typeof(WeaponTypes));
            var random = new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue));
            // Picks from the first eight WeaponTypes values using a System.Random seeded from
            // UnityEngine.Random. None, Sniper and Watergun are replaced by MachineGun.
            _weapon = (WeaponTypes)values.GetValue(random.Next(8));

            if (_weapon == WeaponTypes.None || _weapon == WeaponTypes.Sniper || _weapon == WeaponTypes.Watergun)
            {
                _weapon = WeaponTypes.MachineGun;
            }

        }



        if (_weapon != WeaponTypes.None)
        {
            _weaponsView.SetWeapon(_weapon);
            _weaponsView.SetWeaponFiring(false, true, _weapon);

            if (Application.loadedLevelName == "Survival" && _increaseShootRadiusWithKills)
            {
                // The integer range gives 7 to 15, plus two per kill, so with 3 kills the radius
                // is 13 to 21. Other levels, or the flag turned off, use a fixed 8.
                _playerRadiusShoot = UnityEngine.Random.Range(7, 16) + GameModel.Kills * 2;
            } else
            {
                _playerRadiusShoot = 8;
            }
        }
        StartFollow();

    }

    public override void OnUpdate()
    {
        if (_action != null)
        {
            _action();
        }
    }

    void StartFollow()
    {
        _weaponsView.SetWeaponFiring(false, true, GameModel.ActiveWeapon);
        _characterAnimationLegs.Play(RUN);
        _action = ActionFollow;
    }

    void StartIdle()
    {
        _weaponsView.SetWeaponFiring(false, true, GameModel.ActiveWeapon);
        _agent.SetDestination(transform.position);
        _characterAnimationLegs.Play(IDLE);
        _action = ActionIdle;
    }

    void StartShoot()
    {

        _action = ActionShoot;

        _characterAnimationTop.Play(ShootAnimationName);

        _weaponsView.SetWeaponFiring(true, true, _weapon);

        WeaponCategory category = WeaponsModel.GetWeaponsCategory(_weapon);

        _sounds.PlaySound(_weapon);

        // Pistols and rifles deal one hit per shot here and stop the firing effect after 0.2
        // seconds. Other categories deal damage continuously from ActionShoot instead.
        if (category == WeaponCategory.Pistol || category == WeaponCategory.Rifle)
        {
            CausePlayerDamage();
            Invoke("PauseFiring", 0.2f);
        }

    }

    public void PauseFiring()
    {
        _weaponsView.SetWeaponFiring(false, true, GameModel.ActiveWeapon);
    }

    public void ShootStop()
    {
        _weaponsView.SetWeaponFiring(false, true, GameModel.ActiveWeapon);
        StartIdle();
    }

    void ActionFollow()
    {
		if (_target==null)
		{
			StartIdle ();
		}


		if (!_characterAnimationLegs.isPlaying)
		{
            _characterAnimationLegs.Play(RUN);
		}

        UpdateCanSeePlayer();
        float dist = 0;

        if (_target != null)
        {
            dist = Vector3.Distance(transform.position, _target.position);
            // The enemy keeps chasing until it is in range and has had 1.3 seconds of unbroken
            // sight, because UpdateCanSeePlayer resets the timer whenever the ray is blocked.
            if (dist > _playerRadiusShoot || _timeSeeingPlayer<1.3f)
            {
                _agent.SetDestination(_target.position);
            } else
            {
                StartIdle();
            }
        }
        else
        {
            StartIdle();
        }
    }

    void ActionRunAway()
    {
        if (!_characterAnimationLegs.isPlaying)
        {
            _characterAnimationLegs.Play(RUN);
        }

        _timerRunAwayPosCheck += Time.deltaTime;
        _runAwayTimer += Time.deltaTime;

        // _runAwayTimerMax is rolled in OnGetDamage. When it runs out, the enemy goes Idle and the
        // timer is cleared for the next escape.
        if (_runAwayTimer>_runAwayTimerMax)
        {
            StartIdle();
            _runAwayTimer = 0;
            return;
        }

        if (_timerRunAwayPosCheck>0.5f)
        {
            // Every half second, movement of less than 0.2 units since the last check counts as
            // stuck and picks a new escape point.
            if (Vector3.Distance(transform.position, _oldRunAwayPos)<0.2f)
            {
                _oldRunAwayPos = transform.position;
                SetNewEscapeTarget();
            }
            _timerRunAwayPosCheck = 0;
        }

        float dist = 0;
        dist = Vector3.Distance(transform.position, _targetVector3);
        if (dist < 0.4f)
        {
            SetNewEscapeTarget();
        }
        _agent.SetDestination(_targetVector3);
    }

    void UpdateCanSeePlayer()
    {
        // Starts true, so a ray that hits nothing leaves the player visible, and only a hit on
        // another transform blocks sight. The ray starts 2 units above the enemy's origin.
        _canSeePlayer = true;

        if (_target == null)
        {
            _canSeePlayer = false;
            return;

        }

        RaycastHit hit;

        Vector3 origin = transform.position;
        origin.y += 2;

		if(Physics.Raycast(origin, _target.position - origin, out hit))
        {
            if (hit.transform == _target)
            {
                _canSeePlayer = true;
            }
            else
            {
                _canSeePlayer = false;
            }
        }

        if (!_canSeePlayer)
        {
            _timeSeeingPlayer = 0;
        }
        else
        {
            _timeSeeingPlayer += Time.deltaTime;
        }
    }

    void ActionIdle()
    {
        if (_target != null)
        {
            UpdateCanSeePlayer();

            transform.LookAt(_target);
            float dist = Vector3.Distance(transform.position, _target.position);
            // The +2 keeps a gap with ActionFollow's check: following stops inside the radius but
            // resumes only beyond radius + 2, so the enemy does not flicker between states.
            if (dist > _playerRadiusShoot+2)
            {
                StartFollow();
            }

            else if(_canSeePlayer)
            {
                StartShoot();
            }
        }
    }

    void CausePlayerDamage()
    {

        if (_target==null)
        {
            return;
        }

        float speed = GameModel.Player.cc.velocity.magnitude;

        // Damage is the weapon's table value, cut to 30% when the player moves faster than 2, then
        // scaled by DamageToPlayerFactor and the frame time. For example, 10 against a running
        // player gives 3 × factor × deltaTime.
        float damage = WeaponsModel.WeaponsDamageDict[_weapon];

        if (speed>2)
        {
            damage *= 0.3f;
        }

        GameModel.Health -= damage * GameModel.DamageToPlayerFactor * Time.deltaTime ;

        GameModel.OnHealthChangedInvoke();
        _lastImpactTime = Time.timeSinceLevelLoad;

        GameObject impact;

        if ( WeaponsModel.WeaponHasBulletImpacts(_weapon))
        {
            impact = GameFactory.CreateBloodImpact(_target.transform.position, transform.rotation);
        }
        else
        {
            impact = GameFactory.CreateGameObject(WeaponsModel.GetWeaponCustomImpactsPath(_weapon), _target.transform.position );
        }

    }

    void ActionShoot()
    {
        if (_target == null)
        {
            StartIdle();
        }
        UpdateCanSeePlayer();
        transform.LookAt(_target);


        // Continuous weapons apply damage only after 0.03 seconds have passed since the last
        // impact, which CausePlayerDamage records.
        if (_lastImpactTime < Time.timeSinceLevelLoad -0.03f)
        {
            WeaponCategory category = WeaponsModel.GetWeaponsCategory(_weapon);

            if (category != WeaponCategory.Pistol && category != WeaponCategory.Rifle)
            {
                CausePlayerDamage();
            }
        }

        if (_target != null)
        {
            float dist = Vector3.Distance(transform.position, _target.position);
            if (dist > _playerRadiusShoot + 2 || !_canSeePlayer)
            {
                StartFollow();
            }
            else if (_characterAnimationTop[ShootAnimationName].time == 0 && _canSeePlayer)
            {
                StartShoot();
            }
        }
    }

    public string ShootAnimationName
    {
        get
        {
            // The category enum name is appended, so each weapon category needs its own clip named
            // Shoot followed by that name.
            return SHOOT + WeaponsModel.GetWeaponsCategory(_weapon);
        }
    }

	public override void CreateRagdoll()
	{
		GameFactory.CreateRagdoll(transform.position, transform.rotation);
	}

    public override void OnDie()
    {
		if (!_died)
		{
			CreateRagdoll ();
			GameModel.OnKillEnemyInvoke ();
			GameModel.EnemiesList.Remove (transform);
			Destroy (gameObject);
			_died = true;
		}
    }

    public override void OnGetDamage()
    {
        if(_runsAway)
        {
            if (_action != ActionRunAway)
            {
                // The escape starts only when the enemy is not already running away, so repeated
                // hits do not restart it. The duration is random between 0 and
                // _runAwayTimerFactor, which is up to 5 seconds by default.
                _runAwayTimerMax = UnityEngine.Random.value * _runAwayTimerFactor;

                Vector3 randomPos = UnityEngine.Random.insideUnitSphere * 10;
                SetNewEscapeTarget();
                _characterAnimationLegs.Play(RUN);
                _action = ActionRunAway;
            }
        }
    }

    void SetNewEscapeTarget()
    {
        Vector3 vecRange = transform.position;
        // This is the integer overload, so the x and z offsets are -10 to 9 and y is unchanged.
        // Recording the current position restarts the stuck check.
        vecRange.x += UnityEngine.Random.Range(-10, 10);
        vecRange.z += UnityEngine.Random.Range(-10, 10);
        _oldRunAwayPos = transform.position;
        _targetVector3 = vecRange;
    }

    bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        // Tries 30 random points within range of center and returns the first that lies within 1
        // unit of the NavMesh. If none does, result is Vector3.zero and the method returns false.
        for (int i = 0; i < 30; i++)
        {

            Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range; //random point in a sphere 
            NavMeshHit hit;
            if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }
}
