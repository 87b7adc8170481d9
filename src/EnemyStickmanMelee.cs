/*
 * Drives one melee enemy as a per-frame state machine: Update calls whichever of the idle, follow,
 * attack or run-away methods `_action` currently holds, and the Start* methods switch both that
 * delegate and the looping animation. Start randomizes the kept weapon and the body size, then
 * Init registers the enemy with GameModel, sets its speed and aims it at the player. An attack
 * only schedules a damage check, which hurts the player through GameModel. Taking damage can
 * switch the enemy into running away, and dying turns it into a ragdoll that drops the kept
 * weapon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
#pragma warning disable 0414
public class EnemyStickmanMelee : EnemyBase
{
	[SerializeField] private NavMeshAgent _agent;
	[SerializeField] private Transform _target;
	[SerializeField] private Vector3 _targetVector3;
	// Animations
	private float _timeSeeingPlayer;
	[SerializeField] private Animation _characterAnimation; 
	private const string ATTACK = "Attack";
	private const string RUN = "Run";
	private const string IDLE = "Idle";
	private const string JUMP_START = "JumpStart";
	/// <summary>
	/// Holds the current state method; it stays null until Init or a damage event sets it, so
	/// Update does nothing before then.
	/// </summary>
	private System.Action _action= null;
	private bool _canSeePlayer;
	private float _lastImpactTime;
	[SerializeField] private GameObject [] _weapons = null;

	/// <summary>
	/// Index of the one weapon left alive by Start; CreateRagdoll uses it to detach that weapon on
	/// death.
	/// </summary>
	private int weaponIndexToSet = 0;
	/// <summary>
	/// Set by SetSpeed so that Init keeps the given speed instead of clamping it.
	/// </summary>
	private bool _speedOverride;
	/// <summary>
	/// Base value only; Start adds three times the random scale, so the real value falls between
	/// 4.35 and 5.55.
	/// </summary>
	private  float _minAttackDist = 3f;
	private float _timerRunAwayPosCheck;
	private Vector3 _oldRunAwayPos;
	/// <summary>
	/// Distance at which a scheduled hit actually lands. It is checked apart from _minAttackDist,
	/// which only decides when an attack starts.
	/// </summary>
	private float _attackRange = 2f;
	/// <summary>
	/// Only skips the clamp if it runs before Init. Init still adds the kill bonus on top, so
	/// SetSpeed(4) with 2 kills ends at 6.1.
	/// </summary>
	public void SetSpeed(float speed)
	{
		_agent.speed = speed;
		_speedOverride = true;
	}
	public void SetMelleeAttackDist(float amount)
	{
		_attackRange = amount;
	}
	void Start()
	{
		// Set Weapon
		weaponIndexToSet = Random.Range(0,_weapons.Length);
		for(int i = 0; i < _weapons.Length; i++)
		{
			if(i != weaponIndexToSet)
			{
				Destroy(_weapons[i]);	
			}
		}
		// Scale lies in [0.45, 0.85). For example, 0.5 gives a half-size body and raises
		// _minAttackDist from 3 to 4.5.
		float value = Random.value * 0.4f + 0.45f;
		
		this.transform.localScale = Vector3.one * value;
		_minAttackDist += value * 3f;

		// Runs Init 0.01 s later rather than inside Start.
		Invoke("Init", 0.01f);
	}
	void Init()
	{
		GameModel.AddEnemy(this.transform);
		// Speed grows with the kill count. Unless overridden, it is then forced into [5.5, 6]: a
		// speed of 3 with 1 kill becomes 4.1 and is raised to 5.5.
		_agent.speed += GameModel.Kills + 0.1f;
		if(!_speedOverride)
		{
			if(_agent.speed >6)
				_agent.speed = 6;
			if(_agent.speed < 5.5f)
				_agent.speed = 5.5f;
		}

		if(GameModel.Player == null)
		{
			StartIdle();
			return;
		}
		if(GameModel.Player.transform == null)
		{
			StartIdle();
		}
		_target = GameModel.Player.transform;
		WeaponsModel.Init();
		// Replaces whatever health the enemy had with a fixed 0.5.
		_health = 0.5f;
		StartFollow();
	}
	void Update()
	{
		if(_action != null)
			_action();
	}
	//
	// Follow Player
	//
	void  StartFollow()
	{
		_characterAnimation.Play(RUN);
		_action = ActionFollow;	
	}
	void  StartIdle()
	{
		_agent.SetDestination(transform.position);
		_characterAnimation.Play(IDLE);
		_action = ActionIdle;
	}
	void TryCauseDamageFromAttack()
	{
		if(transform != null && _target != null)
		{
			float distToTarget = Vector3.Distance(transform.position, _target.position);
			if(distToTarget <= _attackRange)
			{
				CausePlayerDamage();
			}
		}
	}
	void StartAttack()
	{
		_action = ActionAttack;
		_characterAnimation.Play(ATTACK);
		// Damage is not applied now. It is checked 0.2 s later, so the player can step out of
		// _attackRange during the swing and take no hit.
		Invoke("TryCauseDamageFromAttack", 0.2f);
		Debug.Log ("StartAttack!" + Time.timeSinceLevelLoad);
	}
	public void PauseFiring()
	{	
	}
	public void ShootAttack()
	{
		StartIdle();
	}


	void ActionFollow()
	{
		if(_target == null)
		{
			StartIdle();
		}
		if(!_characterAnimation.isPlaying)
		{
			_characterAnimation.Play(RUN);
		}
		UpdateCanSeePlayer();

		float dist = 0;
		if(_target != null)
		{
			dist = Vector3.Distance(this.transform.position, _target.position);
			// Chases while inside the detect radius plus 20 and still farther than _minAttackDist.
			// Because that case is taken first, the attack branch is reached mainly when dist is
			// at or below _minAttackDist; with 4.5, a distance of 4.0 attacks.
			if(dist < _minDetectDist + 20 && dist > _minAttackDist)
			{
				_agent.SetDestination(_target.position);
			}
			else if(dist <= _minAttackDist + 0.5f)
			{
				StartAttack();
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

	/// <summary>
	/// The player counts as seen if the first thing hit by a ray cast from 2 units above the pivot
	/// toward the target is the target itself. If the ray hits nothing, the flag stays true.
	/// _timeSeeingPlayer builds up while the player is seen and resets to zero otherwise.
	/// </summary>
	void UpdateCanSeePlayer()
	{
		_canSeePlayer = true;
		if(_target == null)
		{
			_canSeePlayer = false;
			return;	
		}
		RaycastHit hit;
		Vector3 pos = transform.position; pos.y+= 2f;
		if(Physics.Raycast(pos, _target.position - pos, out hit))
		{
			if(hit.transform == _target)
			{
				_canSeePlayer = true;
			}	
			else
			{
				_canSeePlayer = false;
			}
		}
		if(!_canSeePlayer)
		{
			_timeSeeingPlayer = 0f;
		}
		else
		{
			_timeSeeingPlayer += Time.deltaTime;
		}
	}
	void  ActionIdle()
	{
		if(_target != null)
		{
			UpdateCanSeePlayer();
			// Idle enemies keep turning toward the player even when they are out of range.
			transform.LookAt(_target);
			float dist = Vector3.Distance(this.transform.position, _target.position);
			// Idle only leaves for follow once inside _minDetectDist; ActionFollow then decides
			// between chasing and attacking.
			if(dist < _minDetectDist)
			{
				StartFollow();
			}
			else if(dist <= _minAttackDist)
			{
				StartAttack();
			}
		}
	}

	void CausePlayerDamage()
	{
		if(_target == null)
		{ 
			return;
		}
		// Reads the player's controller speed. A player moving faster than 2 units/s takes only
		// 30% of the random hit.
		float velocity = GameModel.Player.cc.velocity.magnitude	;
		float amount = Random.value * 2f;
		if(velocity > 2)
		{
			amount *= 0.3f;
		}

		// The random 0–2 amount is scaled by the frame time. For example, 1.5 while the player
		// moves at 3 gives 0.45 × 0.02 = 0.009 health per hit at 50 fps.
		GameModel.Health -= amount * Time.deltaTime;
		GameModel.OnHealthChangedInvoke();
		_lastImpactTime = Time.timeSinceLevelLoad;
		GameObject fx = GameFactory.CreateBloodImpact(_target.transform.position, transform.rotation);
	}

	void ActionAttack()
	{
		if(_target == null)
		{
			StartIdle();
			return;
		}
		UpdateCanSeePlayer();
		transform.LookAt(_target);
		// Keeps only the yaw from LookAt, so the body stays upright when the target is higher or
		// lower.
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, 0);
		float distToTarget = Vector3.Distance(transform.position, _target.position);
		if(_target != null)
		{
			// This leaves the attack one unit beyond _minAttackDist, while attacks start at or
			// below it. The gap stops the enemy from flipping between follow and attack at the
			// edge.
			if(distToTarget > _minAttackDist + 1f)
			{
				StartFollow();
			}
			else if(!_characterAnimation.isPlaying)
			{
				// Each time the attack clip ends, it restarts, and every restart schedules another
				// delayed damage check.
				StartAttack();
			}
		}
	}
	public override void CreateRagdoll()
	{
		GameObject ragDollObj = GameFactory.CreateRagdoll(this.transform.position, this.transform.rotation);
		// The ragdoll copies the enemy's uniform random scale, read from the x axis.
		ragDollObj.transform.localScale = Vector3.one * this.transform.localScale.x;

		// The kept weapon is moved out of the enemy's hierarchy and given physics, so it survives
		// the Destroy in OnDie and falls on its own.
		_weapons[weaponIndexToSet].transform.parent = this.transform.parent;
		_weapons[weaponIndexToSet].AddComponent<Rigidbody>();
		_weapons[weaponIndexToSet].AddComponent<BoxCollider>();
		ragDollObj.AddComponent<DestroyAfterTime>().TimerMax = 15;
	}
	public override void OnDie()
	{
		// The ragdoll and weapon must be set up before Destroy removes this object.
		CreateRagdoll();
		GameModel.OnKillEnemyInvoke();
		GameModel.EnemiesList.Remove(this.transform);
		Destroy(this.gameObject);
	}

/// <summary>
/// Picks a point within [-10, 9] units on x and z, since integer Random.Range excludes the max. It
/// also records the current position as the reference for the stuck check in ActionRunAway.
/// </summary>
void SetNewEscapeTarget()
{
	Vector3 vec = transform.position;
	vec.x += Random.Range(-10,10);
	vec.z += Random.Range(-10,10);
	_oldRunAwayPos = transform.position;
	_targetVector3 = vec;
}

/// <summary>
/// Tries up to 30 random points in a sphere of the given range and returns the first one that has
/// navmesh within 1 unit. If none is found, it returns false with Vector3.zero.
/// </summary>
bool RandomPoint(Vector3 center, float range, out Vector3 result) 
{
    for (int i = 0; i < 30; i++) 
	{
        Vector3 randomPoint = center + Random.insideUnitSphere * range;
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
void ActionRunAway()
{
		if(!_characterAnimation.isPlaying)
		{
			_characterAnimation.Play(RUN);
		}
		_timerRunAwayPosCheck += Time.deltaTime;
		_runAwayTimer += Time.deltaTime;
		// The run ends once the random duration picked in OnGetDamage is used up, and the timer
		// resets for the next run.
		if(_runAwayTimer > _runAwayTimerMax)
		{
			StartIdle();
			_runAwayTimer = 0;
			return;
		}

		// Every 0.5 s, checks progress. Moving less than 0.2 units since the last escape target
		// was picked counts as stuck, and a new target is chosen.
		if(_timerRunAwayPosCheck > 0.5f)
		{
			if(Vector3.Distance(transform.position, _oldRunAwayPos) < 0.2f)
			{
				_oldRunAwayPos = transform.position;
				SetNewEscapeTarget();
			}
			_timerRunAwayPosCheck = 0f;
		}
		float dist =0f;
		dist = Vector3.Distance(this.transform.position, _targetVector3);
		// Once the enemy is within 0.4 of the target, it picks another one and keeps fleeing until
		// the timer runs out.
		if(dist <0.4f)
		{
			SetNewEscapeTarget();
		}
				_agent.SetDestination(_targetVector3);
}
	public override void OnGetDamage()
	{
		// Only enemies flagged to run away react, and only if not already fleeing, so repeated
		// hits don't reset the run.
		if(_runsAway && _action != ActionRunAway)
		{
			// The run lasts a random time between zero and _runAwayTimerFactor seconds.
			_runAwayTimerMax = Random.value * _runAwayTimerFactor;
			Vector3 dirVec = Random.insideUnitSphere * 10;
			SetNewEscapeTarget();
			_characterAnimation.Play(RUN);
			_action = ActionRunAway;
		}
	}

}
