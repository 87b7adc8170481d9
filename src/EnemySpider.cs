/*
 * Spider enemy run by a small state machine: _action holds the current state method and OnUpdate
 * runs it each frame. Follow chases the player with the NavMeshAgent until it is within a random
 * attack radius and has seen the player for 1.3 seconds. Idle faces the player and starts shooting
 * when the player is in sight. Shoot launches a lava ball each time the shoot animation restarts.
 * On death it spawns a spider ragdoll, reports the kill, removes itself from EnemiesList and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.AI;
using System;

public class EnemySpider : EnemyBase
{
    [SerializeField]
    private NavMeshAgent _agent;

    [SerializeField]
    private Transform _target;

    private float _playerRadiusShoot;
    private float _timeSeeingPlayer;


    [SerializeField]
    private Animation _characterAnimation;

    private const string SHOOT = "Shoot";
    private const string WALK = "Walk";
    private const string IDLE = "Idle";
    private const string JUMP_START = "JumpStart";

    private Action _action;

    private bool _canSeePlayer;

    private float _lastImpactTime;

    [SerializeField]
    private StickmanSounds _sounds;

    [SerializeField]
    private Transform _lavaBallPos;

	[SerializeField]
	private float _attackDistMin;

	[SerializeField]
    private float _attackDistMax;

    public override void OnStart()
    {
        _characterAnimation[WALK].speed = 0.5f;
        // Gives a random scale between 1 and 1.4.
        float randomScale = UnityEngine.Random.value * 0.4f + 1;
        transform.localScale = Vector3.one * randomScale;

        // Setup is deferred to Init, and until Init runs _action is null, so OnUpdate does
        // nothing.
        Invoke("Init", 0.01f);
    }

    void Init()
    {
        GameModel.AddEnemy(transform);
        // GetDamage kills only below zero, so with 3 health hits of 1 kill on the fourth.
        _health = 3;
        if (GameModel.Player == null)
        {
            StartIdle();
            return;
        }

        if (GameModel.Player.transform == null)
        {
            StartIdle();
        }

        _target = GameModel.Player.transform;


        WeaponsModel.Init();

        _playerRadiusShoot = UnityEngine.Random.Range(_attackDistMin, _attackDistMax);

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
        _characterAnimation.Play(WALK);
        _action = ActionFollow;
    }

    void StartIdle()
    {
        _agent.SetDestination(transform.position);
        _characterAnimation.Play(IDLE);
        _action = ActionIdle;
    }

    void StartShoot()
    {

        _action = ActionShoot;

        

        CreateLavaBall();

        _characterAnimation.Play(SHOOT);
    }

    public void CreateLavaBall()
    {
        // The force goes along the spider's forward, which the idle and shoot states keep pointed
        // at the target with LookAt. Beyond 10 units the push is 1000, otherwise 300.
        float dist = Vector3.Distance(transform.position, _target.position);
        GameObject lavaBallObj = GameFactory.CreateLavaBall(_lavaBallPos.position);
        Rigidbody lavaBallRB = lavaBallObj.GetComponent<Rigidbody>();
        if (dist > 10)
        {
            lavaBallRB.AddForce(transform.forward * 1000);
        }
        else
        {
            lavaBallRB.AddForce(transform.forward * 300);
        }
    }

    public void PauseFiring()
    {

    }

    public void ShootStop()
    {
        StartIdle();
    }

    void ActionFollow()
    {
        if (_target == null)
        {
            StartIdle();
            return;
        }


        if (!_characterAnimation.isPlaying)
        {
            _characterAnimation.Play(WALK);
        }

        UpdateCanSeePlayer();
        float dist = 0;


        _agent.SetDestination(_target.position);

        if (_target != null)
        {
            dist = Vector3.Distance(transform.position, _target.position);
            // The spider keeps chasing while it is out of range or until the player has been in
            // sight for 1.3 seconds straight, because the sight timer resets whenever the ray is
            // blocked.
            if (dist > _playerRadiusShoot || _timeSeeingPlayer < 1.3f)
            {
                _agent.SetDestination(_target.position);
            }
            else
            {
                StartIdle();
            }
        }
        else
        {
            StartIdle();
        }
    }

    void UpdateCanSeePlayer()
    {
        _canSeePlayer = true;

        if (_target == null)
        {
            _canSeePlayer = false;
            return;

        }

        RaycastHit hit;

        Vector3 origin = transform.position;
        // The ray starts 2 units above the spider's origin. Since _canSeePlayer starts true, a ray
        // that hits nothing still counts as sight, and only a hit on another transform blocks it.
        origin.y += 2;

        if (Physics.Raycast(origin, _target.position - origin, out hit))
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
            Debug.Log("_timeSeeingPlayer = " + _timeSeeingPlayer);
            transform.LookAt(_target);
            float dist = Vector3.Distance(transform.position, _target.position);
            // The extra 2 units make a band with the follow check. Following stops inside the
            // radius but only resumes beyond radius + 2, so the spider does not flip between
            // states at the edge.
            if (dist > _playerRadiusShoot + 2)
            {
                StartFollow();
            }

            else if (_canSeePlayer)
            {
                StartShoot();
            }
        }
    }

    /// <summary>
    /// Raises the health-changed event, records the impact time and spawns a blood effect at the
    /// target; it does not change GameModel.Health itself.
    /// </summary>
    void CausePlayerDamage()
    {

        if (_target == null)
        {
            return;
        }

        float speed = GameModel.Player.cc.velocity.magnitude;

        GameModel.OnHealthChangedInvoke();
        _lastImpactTime = Time.timeSinceLevelLoad;

        GameObject impact = GameFactory.CreateBloodImpact(_target.transform.position, transform.rotation);
    }

    void ActionShoot()
    {
        if (_target == null)
        {
            StartIdle();
        }
        UpdateCanSeePlayer();
        transform.LookAt(_target);

        if (_target != null)
        {
            float dist = Vector3.Distance(transform.position, _target.position);
            if (dist > _playerRadiusShoot + 2 || !_canSeePlayer)
            {
                // It waits until the shoot animation is back at time 0 before switching, so a
                // running shot is not cut off. At time 0, with the player near and visible,
                // StartShoot fires the next ball.
                if (_characterAnimation[SHOOT].time == 0)
                {
                    StartFollow();
                }
            }
            else if (_characterAnimation[SHOOT].time == 0 && _canSeePlayer)
            {
                StartShoot();
            }
        }
    }

    public override void CreateRagdoll()
    {
        GameFactory.CreateSpiderRagdoll(transform.position, transform.rotation);
    }

    public override void OnDie()
    {
        CreateRagdoll();
        GameModel.OnKillEnemyInvoke();
        GameModel.EnemiesList.Remove(transform);
        Destroy(gameObject);
    }

}
