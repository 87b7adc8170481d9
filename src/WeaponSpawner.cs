/*
 * A spawn point that switches between two states through _action. It starts by spawning a pickup
 * as its child. When that pickup calls StartEmpty, the spawner waits a random time and then
 * respawns, but only while the player is far enough away.
 */
using System;
using UnityEngine;

public class WeaponSpawner : MonoBehaviour {
    
	private Action _action;
	private float _timer;
	[SerializeField]
	private bool _isGrenade;
    [SerializeField]
    private bool _isWatergun;
    [SerializeField]
    private bool _isSingleGunType;
    [SerializeField]
    private float _minDistanceFromPlayer;
    [SerializeField]
    private bool _allowPistols = true;

    [SerializeField]
    private bool _isFlamethrower;


    // Use this for initialization
    void Start ()
	{
		StartWeapon();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Start has already set _action through StartWeapon, so it is never null here.
		_action();
	}

	public void StartEmpty()
	{
		NextTimer();
		_action = ActionEmpty;
	}
    
    private void StartWeapon()
    {
        _action = ActionWeapon;
        // Only the first eight declared WeaponTypes values can be chosen. None and Sniper become
        // M16, and the pistols become Ak47 when pistols are not allowed.
        var weaponsValues = Enum.GetValues(typeof(WeaponTypes));
        System.Random rnd = new System.Random(UnityEngine.Random.Range(int.MinValue, int.MaxValue));

        WeaponTypes weaponType = (WeaponTypes)weaponsValues.GetValue(rnd.Next(8));

        if (weaponType == WeaponTypes.None|| weaponType == WeaponTypes.Sniper)
        {
            weaponType = WeaponTypes.M16;
        }

        if (!_allowPistols)
        {
            if(weaponType == WeaponTypes.Pistol2 || weaponType == WeaponTypes.Pistol1)
            {
                weaponType = WeaponTypes.Ak47;
            }
        }

        GameObject weapon = null;

        // The flags are checked in order: grenade, then water gun, then flamethrower. The random
        // weapon type is only used when none of them is set.
        if (_isGrenade)
        {
            weapon = GameFactory.CreateWeaponPickupGrenade(transform.position);
        }
        else if (_isWatergun)
        {
            weapon = GameFactory.CreateWeaponPickupWaterGun(transform.position);
        }
        else if(_isFlamethrower)
        {
            weapon = GameFactory.CreateWeaponPickupFlamethrower(transform.position);
        }
        else
        {
            weapon = GameFactory.CreateWeaponPickup(weaponType, transform.position);
        }

		GameFactory.CreatePickupSpawnEffect(transform.position);

		// Making the pickup a child lets it find this spawner through its parent when it is
		// collected.
		weapon.transform.parent = transform;
	}

	private void ActionEmpty()
	{
		_timer -= Time.deltaTime;
		if (_timer < 0)
		{
            // After the timer runs out, the distance check is repeated every frame until the
            // player is more than _minDistanceFromPlayer away.
            if (GameModel.Player != null && Vector3.Distance(transform.position, GameModel.Player.transform.position) > _minDistanceFromPlayer)
            {
                StartWeapon();
            }
		}
	}

	private void ActionWeapon()
	{

	}

	private void NextTimer()
	{
		// The integer Range is used, so the wait is a whole number from 10 to 49 seconds.
		_timer = UnityEngine.Random.Range(10, 50);
	}

}
