/*
 * Shows a stickman's current weapon and matching arms through two object-group controllers and
 * toggles firing effects by weapon type. For the player, SetWeapon listens to
 * GameModel.OnCollectWeapon while enabled, and Start shows no weapon after WeaponsModel.Init.
 */
using UnityEngine;

public class StickmanWeaponsView : MonoBehaviour 
{
    [SerializeField]
    ObjectGroupController _armsGroup = null;

    [SerializeField]
    ObjectGroupController _weaponsGroup = null;

	
	[SerializeField]
	Vector2 _screenPos = Vector2.zero;
	const string ARMS = "Arms";

	[SerializeField]
	WeaponFiring[] _weaponsFiringEffects = null;

	[SerializeField]
	WeaponFiring _activeFiringEffect = null;

	[SerializeField]
	bool _isPlayer = false;
	
	void OnEnable()
	{
		if(_isPlayer)
		{
			GameModel.OnCollectWeapon += SetWeapon;
		}
	}

	void OnDisable()
	{
		if(_isPlayer)
		{
			GameModel.OnCollectWeapon -= SetWeapon;
		}
	}

	void Start() 
	{
		WeaponsModel.Init();
	
		if(_isPlayer)
			SetWeapon(WeaponTypes.None);//Don't Delete
	}
	
	void Update() 
	{}

  	void OnGUI () 
	{
	}

   	public void SetWeapon(WeaponTypes weaponType)
   	{
   		_weaponsGroup.SetObjectActive(weaponType.ToString());
   		
		// The arms group name is ARMS plus the mapped ArmTypes name, so a mapping to Rifle
		// activates the group named ArmsRifle.
		string id = WeaponsModel.WeaponArmsDict[weaponType].ToString();
		_armsGroup.SetObjectActive(ARMS+id);
   	}

   	public void SetWeaponFiring(bool isFiring, bool setArmsAnimation, WeaponTypes weaponType)
   	{
   		if(Time.timeScale == 0)
   			return;

   		// The previous effect is switched off first; if several effects share the weapon type, all
   		// turn on and the last one found becomes active.
   		if(_activeFiringEffect != null)
   			_activeFiringEffect.SetFiringEnabled(false);

   		if(isFiring)
   		{
   			for(int i = 0; i < _weaponsFiringEffects.Length; i++)
		  	{
		  		if(_weaponsFiringEffects[i].WeaponType == weaponType)
		  		{
		  			_weaponsFiringEffects[i].SetFiringEnabled(true);
		  			_activeFiringEffect = _weaponsFiringEffects[i];
		  		}
		  	}
	   	}
   	}
}
