/*
 * Controls the player character from keyboard, mouse, touch and ETCInput axes. LateUpdate turns
 * the body, starts and stops shooting, drives the jump, run and idle animations, drains ammo and
 * applies hits. FixedUpdate only caches the horizontal velocity that the jump-animation check
 * reads. Start registers the component as GameModel.Player. While the component is enabled it
 * listens to GameModel.OnGetDamage, and once health drops below zero it swaps itself for a
 * ragdoll.
 */
using UnityEngine;

public class StickmanController : MonoBehaviour {

	/// <summary>
	/// Start overwrites any value set in the inspector with the first CharacterController found on
	/// this object or its children.
	/// </summary>
	public CharacterController cc;
	[SerializeField]
	private Animation _characterAnimationTop;
	[SerializeField]
	private Animation _characterAnimationLegs;
	private bool _shooting;
	private bool _jumping;
	private bool _running;
	[SerializeField]
	private Transform _spine;
	private AnimationState _shootAnimationState;

	private const string SHOOT = "Shoot";
	private const string RUN = "Run";
	private const string IDLE = "Idle";
	private const string JUMP_START = "JumpStart";
	private const string JUMP_STOP = "JumpStop";

	[SerializeField]
	private StickmanWeaponsView _weaponsView;
	[SerializeField]
	private GameObject _bulletImpact;
	private float _lastImpactTime;

	[SerializeField]
	private GameUIView _gameView;
	[SerializeField]
	private GameUIViewLevels _gameViewLevels;
	[SerializeField]
	private StickmanSounds _sounds;

	private void OnEnable()
	{
		// The subscription is paired with OnDisable. When OnGetDamage destroys the object, the
		// handler is removed from the static event.
		GameModel.OnGetDamage += OnGetDamage;
	}

	private void OnDisable()
	{
		GameModel.OnGetDamage -= OnGetDamage;
	}

	private void Start()
	{
		cc = GetComponentInChildren<CharacterController>();
		GameModel.Player = this;
		// The shoot state is looked up under the weapon active at Start. Both jump clips on the
		// legs play at half speed.
		_shootAnimationState = _characterAnimationTop[ShootAnimationName];
		_characterAnimationLegs[JUMP_STOP].speed = 0.5f;
		_characterAnimationLegs[JUMP_START].speed = 0.5f;
	}

	private bool _pressLR = false;
	private float _LRrotateDelta = 0;
	private float _mouseOldLRPosX;

	/// <summary>
	/// Stores the starting finger X so that the first rotation in LateUpdate is measured from the
	/// press point and not from an older position.
	/// </summary>
	public void OnBeginPressLR()
	{
		_mouseOldLRPosX = GetFingerXForLR();
		_pressLR = true;
		_LRrotateDelta = 0;
	}

	public void OnEndPressLR()
	{
		_pressLR = false;
		_LRrotateDelta = 0;
	}

	public string ShootAnimationName
	{
		// Joins "Shoot" with the category name of the active weapon, so a weapon in the Pistol
		// category gives "ShootPistol".
		get { return SHOOT + WeaponsModel.GetWeaponsCategory(GameModel.ActiveWeapon); }
	}

	/// <summary>
	/// Does nothing when no weapon is active. Pistol and Rifle categories stop themselves after 0.2
	/// s, so one press gives a short burst. Other categories keep firing until ShootStop runs, for
	/// example when the key or button is released in LateUpdate.
	/// </summary>
	public void ShootShart()
	{
		if (GameModel.ActiveWeapon == WeaponTypes.None)
		{
			return;
		}

		_shooting = true;
		_characterAnimationTop.Play(ShootAnimationName);
		_sounds.PlaySound(GameModel.ActiveWeapon);
		_weaponsView.SetWeaponFiring(true, !_running, GameModel.ActiveWeapon);
		var weaponCategory = WeaponsModel.GetWeaponsCategory(GameModel.ActiveWeapon);
		if ( weaponCategory== WeaponCategory.Pistol || weaponCategory == WeaponCategory.Rifle)
		{
			Invoke("ShootStop", 0.2f);
		}
	}

	public void ShootStop()
	{
		_shooting = false;
		_weaponsView.SetWeaponFiring(false, true, GameModel.ActiveWeapon);
	}

	private Vector3 horizontalVelocity;

	void FixedUpdate()
	{
		horizontalVelocity = cc.velocity;
		horizontalVelocity = new Vector3(cc.velocity.x, 0, cc.velocity.z);

		if (Input.GetKeyDown(KeyCode.G))
		{
			OnButtonThrowGrenade();
		}
	}

	private void ShootCapture()
	{
		ScreenShotMaker.CaptureScreenshot();
		Time.timeScale = 0;
	}

	/// <summary>
	/// Returns a screen fraction from 0 to 1. The first touch on the left half of the screen wins;
	/// touches on the right half are skipped, and if there are none the mouse is used. On a 1000 px
	/// wide screen, a touch at 300 px returns 0.3 and a touch at 700 px is ignored.
	/// </summary>
	private float GetFingerXForLR()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touches.Length; i++)
			{
				float xPos = Input.touches[i].position.x / Screen.width;
				if (xPos < 0.5f)
				{
					return xPos;
				}
			}

		}

		return Input.mousePosition.x / Screen.width;
	}

	void LateUpdate()
	{
		if (_pressLR)
		{
			float fingerX = GetFingerXForLR();
			// The change in screen fraction since the last frame is turned into degrees at 400 per
			// full width. Dragging across 0.05 of the screen turns the player 20 degrees.
			float X = fingerX - _mouseOldLRPosX;
			X *= 400;
			transform.Rotate(0, X, 0);
			_mouseOldLRPosX = fingerX;
		}

		if (Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.Z) || Input.GetButtonDown("Fire1"))
		{
			ShootShart();
		}

		if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.Z)  || Input.GetButtonUp("Fire1"))
		{
			ShootStop();
		}
		
		if (Input.GetButtonDown("Fire2") && Time.timeScale != 0)
		{
			OnRotate180();
		}

		// A jump only nudges the controller upward by 6 × deltaTime, and only when it is grounded
		// and not already in the jump animation state.
		if (Input.GetButtonDown("Jump") && cc.isGrounded && !_jumping)
		{
			cc.Move(new Vector3(0, 6.0f * Time.deltaTime, 0));
		}

		if (Input.GetButtonDown("Fire3") && Time.timeScale != 0)
		{
			OnButtonThrowGrenade();
		}

		// The jump animation states are handled only while horizontal speed is below 0.3 on both
		// axes. Leaving the ground plays JumpStart. Falling plays JumpStop once, while its time is
		// still 0. Touching the ground clears _jumping.
		if (Mathf.Abs(horizontalVelocity.x) < 0.3f && Mathf.Abs(horizontalVelocity.z) < 0.3f)
		{
			if (!_jumping)
			{
				if (!cc.isGrounded)
				{
					_characterAnimationLegs.Play(JUMP_START);
					_jumping = true;
				}
			}
			else
			{
				if (cc.velocity.y < 0 && _characterAnimationLegs[JUMP_STOP].time == 0)
				{
					_characterAnimationLegs.Play(JUMP_STOP);
				}

				if (cc.isGrounded)
				{
					_jumping = false;
				}
			}
		}

		// While standing and firing, the shoot clip is restarted whenever its time has gone back
		// to 0.
		if (_shooting && _characterAnimationTop[ShootAnimationName].time == 0 && !_running)
		{
			_characterAnimationTop.Play(ShootAnimationName);
		}

		// Every weapon except the two pistols uses 60 ammo per second. When ammo goes below zero
		// the player falls back to Pistol1, and the ammo bar is hidden on whichever UI views are
		// assigned.
		if(_shooting && GameModel.ActiveWeapon != WeaponTypes.Pistol1 && GameModel.ActiveWeapon != WeaponTypes.Pistol2)
		{
			GameModel.Ammo -= 60f * Time.deltaTime;
			if (GameModel.Ammo < 0)
			{
				GameModel.ActiveWeapon = WeaponTypes.Pistol1;
				_weaponsView.SetWeapon(WeaponTypes.Pistol1);

				if (_gameView != null)
				{
					_gameView.SetAmmoBarEnabled(false);
				}
				if(_gameViewLevels != null)
				{
					_gameViewLevels.SetAmmoBarEnabled(false);
				}
			}
		}

		// Hits are processed at most about once every 0.03 s. Damage is still scaled by that
		// frame's deltaTime: a weapon with damage 100 at deltaTime 0.02 deals 2 per processed
		// frame.
		if (_shooting && _lastImpactTime < Time.timeSinceLevelLoad - 0.03f)
		{
			var enemy = EnemyInFront();
			if (enemy != null)
			{
				GameObject effect;
				if (WeaponsModel.WeaponHasBulletImpacts(GameModel.ActiveWeapon))
				{
					if (enemy.UseBlood)
					{
						effect = GameFactory.CreateBloodImpact(enemy.BloodPoint.position, transform.rotation);
					}
					else
					{
						effect = GameFactory.CreateBulletImpact(enemy.BloodPoint.position, transform.rotation);
					}
				}
				else if (WeaponsModel.WeaponHasCustomImpacts(GameModel.ActiveWeapon))
				{
					effect = GameFactory.CreateGameObject(WeaponsModel.GetWeaponCustomImpactsPath(GameModel.ActiveWeapon), enemy.BloodPoint.position);
				}

				// Damage is applied whether or not the weapon uses any impact effect.
				enemy.GetDamage(WeaponsModel.WeaponsDamageDict[GameModel.ActiveWeapon] * Time.deltaTime);
			}
			else
			{
				RaycastHit hit;
				// When no enemy is found, a single ray from the player's origin places an impact
				// on the hit surface. Colliders on layer 10 are ignored. Bullet impacts are turned
				// 180 degrees.
				if (Physics.Raycast(transform.position, transform.forward, out hit, WeaponsModel.WeaponsMaxRangeDict[GameModel.ActiveWeapon]) && hit.collider.gameObject.layer != 10)
				{
					GameObject effect;
					if (WeaponsModel.WeaponHasBulletImpacts(GameModel.ActiveWeapon))
					{
						effect = GameFactory.CreateBulletImpact(hit.point, transform.rotation);
						effect.transform.Rotate(0, 180, 0);
					}
					else if (WeaponsModel.WeaponHasCustomImpacts(GameModel.ActiveWeapon))
					{
						effect = GameFactory.CreateGameObject(WeaponsModel.GetWeaponCustomImpactsPath(GameModel.ActiveWeapon), hit.point);
					}
				}
			}
	

			// The timestamp is updated even when nothing was hit, so the throttle runs at the same
			// rate regardless of whether there was a target.
			_lastImpactTime = Time.timeSinceLevelLoad;
		}

		// Forward or back input on the ground means running. The upper body only copies the legs
		// when it is not shooting.
		if (cc.isGrounded && ETCInput.GetAxis("Vertical") != 0)
		{
			_characterAnimationLegs.Play(RUN);
			_running = true;
			if (!_shooting)
			{
				_characterAnimationTop.Play(RUN);
			}
		}

		if (cc.isGrounded && ETCInput.GetAxis("Vertical") == 0 && ETCInput.GetAxis("Horizontal") == 0)
		{
			_characterAnimationLegs.Play(IDLE);
			_running = false;
			if (!_shooting)
			{
				_characterAnimationTop.Play(IDLE);
			}
		}

		// In the air, JumpStart is played once. The clip field is set to mark it, so the animation
		// is not restarted every frame.
		if (!cc.isGrounded && _characterAnimationLegs.clip !=  _characterAnimationLegs[JUMP_START].clip)
		{
			_characterAnimationLegs.Play(JUMP_START);
			_characterAnimationLegs.clip = _characterAnimationLegs[JUMP_START].clip;
		}

		// Run speed follows the size of the vertical input, so an axis value of -0.5 plays the run
		// clip at half speed.
		_characterAnimationLegs[RUN].speed = Mathf.Abs(ETCInput.GetAxis("Vertical"));
		_characterAnimationTop[RUN].speed = Mathf.Abs(ETCInput.GetAxis("Vertical"));

		
		// Turning in place (horizontal input with almost no vertical input) keeps both halves of
		// the body in Idle.
		if (cc.isGrounded && Mathf.Abs(ETCInput.GetAxis("Vertical")) < 0.1f && ETCInput.GetAxis("Horizontal") > 0)
		{
			_characterAnimationLegs.Play(IDLE);
			_characterAnimationTop.Play(IDLE);
		}

		if (cc.isGrounded && Mathf.Abs(ETCInput.GetAxis("Vertical")) < 0.1f && ETCInput.GetAxis("Horizontal") < 0)
		{
			_characterAnimationLegs.Play(IDLE);
			_characterAnimationTop.Play(IDLE);
		}
	}


	/// <summary>
	/// Casts 17 parallel forward rays, spaced 1 unit apart, from 9 units below the player's origin
	/// to 7 units above it. Once an enemy is found, the raycasts for the remaining heights are
	/// skipped. An "Enemy" tag reads EnemyBase from the hit object; an "EnemyHitZone" tag reads it
	/// from a parent. A found enemy whose component is disabled is reported as none.
	/// </summary>
	private EnemyBase EnemyInFront()
	{
		EnemyBase enemyFound = null;
		RaycastHit hit;
		var point = transform.position;
		var start = point.y;
		for (int i = -9; i < 8; i ++)
		{
			point.y =start + i;
			if (enemyFound == null && Physics.Raycast(point, transform.forward, out hit, WeaponsModel.WeaponsMaxRangeDict[GameModel.ActiveWeapon]))
			{
				if (hit.collider.gameObject.tag == "Enemy")
				{
					enemyFound = hit.collider.gameObject.GetComponent<EnemyBase>();
				}

				if (hit.collider.gameObject.tag == "EnemyHitZone")
				{
					enemyFound = hit.collider.gameObject.GetComponentInParent<EnemyBase>();
				}
			}
		}

		if(enemyFound != null && enemyFound.enabled == false)
		{
			enemyFound = null;
		}

		return enemyFound;
	}

	private bool _dead;
	/// <summary>
	/// Once dead, further damage calls are ignored. The hurt sound plays even in god mode. Death
	/// needs Health strictly below 0, so a health of exactly 0 does not kill. Death spawns a
	/// ragdoll, raises game over and destroys the player.
	/// </summary>
	public void OnGetDamage()
	{
		if (_dead)
		{
			return;
		}

		_sounds.PlayGetDamage();
		if (GameModel.GodMode)
		{
			return;
		}

		if (GameModel.Health < 0f && !_dead)
		{
			_dead = true;
			var ragdoll = GameFactory.CreateRagdoll(transform.position, this.transform.rotation);
			GameModel.OnGameOverInvoke();
			Destroy(gameObject);
		}
	}

	

	/// <summary>
	/// Only throws when GameModel.GrenadeCount is above zero. The grenade is spawned 0.3 units
	/// above the player, moved 2 units forward and turned to face the player's way. It gets a 1000
	/// push along its forward direction and a random torque of up to 1000 on all three axes. The
	/// count is then lowered and listeners are notified.
	/// </summary>
	public void OnButtonThrowGrenade()
	{
		if(GameModel.GrenadeCount > 0)
		{
			var grenadePosition = transform.position;
			grenadePosition.y += 0.3f;
			var grenade = GameFactory.CreateGameObject("Game/Grenade", grenadePosition);
			grenade.transform.Translate(transform.forward * 2.0f);
			grenade.transform.rotation = transform.rotation;
			var rigidbody = grenade.GetComponent<Rigidbody>();
			rigidbody.AddForce(rigidbody.transform.forward * 1000);
			rigidbody.AddTorque(Vector3.one * Random.value * 1000);
			GameModel.GrenadeCount--;
			GameModel.OnGrenadeCountChangedInvoke();
		}
	}

	public void OnRotate180()
	{
		transform.Rotate(0, 180, 0);
	}
}
