/*
 * Static lookup tables of per-weapon data: arm pose group, category, ammo cap, damage, range,
 * whether bullet impacts show, and a path for a custom impact effect. Init fills every table once,
 * with an entry for every WeaponTypes value including None. The accessors read those tables.
 * Before Init runs the dictionaries are null, so each accessor returns its empty default
 * (string.Empty, false or WeaponCategory.None) rather than the real value. After Init, a lookup
 * with a value outside the enum, such as an int cast, throws KeyNotFoundException.
 */
using System.Collections.Generic;

/// <summary>
/// None is an ordinary key in every table below, so it can be looked up like any weapon.
/// </summary>
public enum WeaponTypes
{
	None,
	Pistol1,
	Pistol2,
	MachineGun,
	Sniper,
	Shotgun,
	Ak47,
	Uzi,
	M16,
	Watergun,
	Flamethrower
}

public enum WeaponCategory
{
	None,
	Pistol,
	Rifle,
	MachineGun
}

/// <summary>
/// Arm pose group that WeaponArmsDict assigns to each weapon; several weapons share one value, for
/// example Ak47, Uzi and Flamethrower all map to MachineGun.
/// </summary>
public enum ArmTypes
{
	NoWeapon,
	Rifle,
	MachineGun,
	Pistol
}

public enum EnemyTypes
{
	StickmanWaterGun,
	StickmanGun,
	StickmanMelee,
	Spider
}

public enum LevelLightingStyle
{
	Default,
	FogFar,
	FogMedium
}

public class WeaponsModel
{
	/// <summary>
	/// Stays null until Init runs, like the other tables, which are left at the default null.
	/// </summary>
	public static Dictionary<WeaponTypes, ArmTypes> WeaponArmsDict = null;

	public static Dictionary<WeaponTypes, WeaponCategory> WeaponsCategoriesDict;
	
	/// <summary>
	/// Several entries hold 0: both pistols, Sniper and None.
	/// </summary>
	public static Dictionary<WeaponTypes, int> WeaponsMaxAmmoDict;
	public static Dictionary<WeaponTypes, float> WeaponsDamageDict;
	public static Dictionary<WeaponTypes, float> WeaponsMaxRangeDict;
	public static Dictionary<WeaponTypes, bool> WeaponsHasBulletImpactDict;
	public static Dictionary<WeaponTypes, string> WeaponsCustomImpactPathDict; 

	/// <summary>
	/// Guards Init, because Dictionary.Add throws ArgumentException on a duplicate key, so a second
	/// full run would fail on the first Add.
	/// </summary>
	private static bool _inited;

	public static void Init()
	{
		if (_inited)
		{
			return;
		}

		WeaponArmsDict = new Dictionary<WeaponTypes, ArmTypes>();
		WeaponArmsDict.Add(WeaponTypes.Ak47, ArmTypes.MachineGun);
		WeaponArmsDict.Add(WeaponTypes.M16, ArmTypes.MachineGun);
		WeaponArmsDict.Add(WeaponTypes.MachineGun, ArmTypes.MachineGun);
		WeaponArmsDict.Add(WeaponTypes.Pistol1, ArmTypes.Pistol);
		WeaponArmsDict.Add(WeaponTypes.Pistol2, ArmTypes.Pistol);
		WeaponArmsDict.Add(WeaponTypes.Sniper, ArmTypes.Rifle);
		WeaponArmsDict.Add(WeaponTypes.Shotgun, ArmTypes.Rifle);
		WeaponArmsDict.Add(WeaponTypes.Uzi, ArmTypes.MachineGun);
		WeaponArmsDict.Add(WeaponTypes.Watergun, ArmTypes.MachineGun);
		WeaponArmsDict.Add(WeaponTypes.Flamethrower, ArmTypes.MachineGun);
        WeaponArmsDict.Add(WeaponTypes.None, ArmTypes.NoWeapon);
		
		WeaponsCategoriesDict = new Dictionary<WeaponTypes, WeaponCategory>();
		WeaponsCategoriesDict.Add(WeaponTypes.Ak47, WeaponCategory.MachineGun);
		WeaponsCategoriesDict.Add(WeaponTypes.M16, WeaponCategory.MachineGun);
		WeaponsCategoriesDict.Add(WeaponTypes.MachineGun, WeaponCategory.MachineGun);
		WeaponsCategoriesDict.Add(WeaponTypes.Pistol1, WeaponCategory.Pistol);
		WeaponsCategoriesDict.Add(WeaponTypes.Pistol2, WeaponCategory.Pistol);
		WeaponsCategoriesDict.Add(WeaponTypes.Sniper, WeaponCategory.Rifle);
		WeaponsCategoriesDict.Add(WeaponTypes.Shotgun, WeaponCategory.Rifle);
		WeaponsCategoriesDict.Add(WeaponTypes.Uzi, WeaponCategory.MachineGun);
		WeaponsCategoriesDict.Add(WeaponTypes.None, WeaponCategory.None);
		WeaponsCategoriesDict.Add(WeaponTypes.Watergun, WeaponCategory.MachineGun);
        WeaponsCategoriesDict.Add(WeaponTypes.Flamethrower, WeaponCategory.MachineGun);

		// Watergun and Flamethrower are the only false entries; they are also the only weapons
		// given a custom impact path below.
		WeaponsHasBulletImpactDict = new Dictionary<WeaponTypes, bool>();
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Ak47, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.M16, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.MachineGun, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Pistol1, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Pistol2, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Sniper, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Shotgun, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Uzi, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.None, true);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Watergun, false);
		WeaponsHasBulletImpactDict.Add(WeaponTypes.Flamethrower, false);

		// string.Empty marks "no custom impact"; WeaponHasCustomImpacts compares against it, so a
		// real path must be non-empty.
		WeaponsCustomImpactPathDict = new Dictionary<WeaponTypes, string>();
		WeaponsCustomImpactPathDict.Add(WeaponTypes.Ak47, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.M16, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.MachineGun, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.Pistol1, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.Pistol2, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.Sniper, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.Shotgun, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.Uzi, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.None, string.Empty);
		WeaponsCustomImpactPathDict.Add(WeaponTypes.Watergun, "Game/WaterFiringFxImpact");
        WeaponsCustomImpactPathDict.Add(WeaponTypes.Flamethrower, "Game/FlamethrowerFxImpact");
		

		WeaponsMaxAmmoDict = new Dictionary<WeaponTypes, int>();
		WeaponsMaxAmmoDict.Add(WeaponTypes.Ak47, 300);
		WeaponsMaxAmmoDict.Add(WeaponTypes.M16, 400);
		WeaponsMaxAmmoDict.Add(WeaponTypes.MachineGun, 350);
		WeaponsMaxAmmoDict.Add(WeaponTypes.Pistol1, 0);
		WeaponsMaxAmmoDict.Add(WeaponTypes.Pistol2, 0);
		WeaponsMaxAmmoDict.Add(WeaponTypes.Sniper, 0);
		WeaponsMaxAmmoDict.Add(WeaponTypes.Shotgun, 40);
		WeaponsMaxAmmoDict.Add(WeaponTypes.Uzi, 250);
		WeaponsMaxAmmoDict.Add(WeaponTypes.Watergun, 2500);
        WeaponsMaxAmmoDict.Add(WeaponTypes.Flamethrower, 2500);
        WeaponsMaxAmmoDict.Add(WeaponTypes.None, 0);

		// The Shotgun value 6 is an int literal converted to 6f.
		WeaponsDamageDict = new Dictionary<WeaponTypes, float>();
		WeaponsDamageDict.Add(WeaponTypes.Ak47, 1.27f);
		WeaponsDamageDict.Add(WeaponTypes.M16, 1.32f);
		WeaponsDamageDict.Add(WeaponTypes.MachineGun, 1.45f);
		WeaponsDamageDict.Add(WeaponTypes.Pistol1, 1.1f);
		WeaponsDamageDict.Add(WeaponTypes.Pistol2, 0.8f);
		WeaponsDamageDict.Add(WeaponTypes.Sniper, 0.0f);
		WeaponsDamageDict.Add(WeaponTypes.Shotgun, 6);
		WeaponsDamageDict.Add(WeaponTypes.Uzi, 1.4f);
        WeaponsDamageDict.Add(WeaponTypes.Watergun, 1f);
        WeaponsDamageDict.Add(WeaponTypes.Flamethrower, 1f);
        WeaponsDamageDict.Add(WeaponTypes.None, 0.0f);

		// Every firearm gets 300, while Watergun and Flamethrower get 10 and None gets 0.
		WeaponsMaxRangeDict = new Dictionary<WeaponTypes, float>();
		WeaponsMaxRangeDict.Add(WeaponTypes.Ak47, 300);
		WeaponsMaxRangeDict.Add(WeaponTypes.M16, 300);
		WeaponsMaxRangeDict.Add(WeaponTypes.MachineGun, 300);
		WeaponsMaxRangeDict.Add(WeaponTypes.Pistol1, 300);
		WeaponsMaxRangeDict.Add(WeaponTypes.Pistol2, 300);
		WeaponsMaxRangeDict.Add(WeaponTypes.Sniper, 300);
		WeaponsMaxRangeDict.Add(WeaponTypes.Shotgun, 300);
		WeaponsMaxRangeDict.Add(WeaponTypes.Uzi, 300);
        WeaponsMaxRangeDict.Add(WeaponTypes.Watergun, 10f);
        WeaponsMaxRangeDict.Add(WeaponTypes.Flamethrower, 10f);
        WeaponsMaxRangeDict.Add(WeaponTypes.None, 0f);
		// The flag is set only after every table is filled.
		_inited = true;
	}

	/// <summary>
	/// For example, Watergun gives "Game/WaterFiringFxImpact" and Ak47 gives string.Empty. Before
	/// Init every weapon gives string.Empty.
	/// </summary>
	public static string GetWeaponCustomImpactsPath(WeaponTypes weapon)
	{
		if (WeaponsCustomImpactPathDict != null)
		{
			return WeaponsCustomImpactPathDict[weapon];
		}
		return string.Empty;
	}

	/// <summary>
	/// After Init this is true only for Watergun and Flamethrower. Before Init it is false for all
	/// weapons.
	/// </summary>
	public static bool WeaponHasCustomImpacts(WeaponTypes weapon)
	{
		if (WeaponsCustomImpactPathDict != null)
		{
			return WeaponsCustomImpactPathDict[weapon] != string.Empty;
		}
		return false;
	}

	/// <summary>
	/// Before Init this returns false even for weapons whose table entry is true.
	/// </summary>
	public static bool WeaponHasBulletImpacts(WeaponTypes weapon)
	{
		if (WeaponsHasBulletImpactDict != null)
		{
			return WeaponsHasBulletImpactDict[weapon];
		}
		return false;
	}

	/// <summary>
	/// For example, Uzi gives WeaponCategory.MachineGun after Init; before Init every weapon gives
	/// None.
	/// </summary>
	public static WeaponCategory GetWeaponsCategory (WeaponTypes weapon)
	{
		if (WeaponsCategoriesDict != null)
		{
			return WeaponsCategoriesDict[weapon];
		}
		return WeaponCategory.None;
	}
}
