/*
 * Creates game objects by loading prefabs from Resources at fixed paths and instantiating them.
 * Every Create* helper goes through one of the two CreateGameObject overloads, which load the
 * named prefab and instantiate it at the given position. One overload also takes a rotation, and
 * the other uses Quaternion.identity. Levels are not prefabs: CreateLevel and CreateLevelSurvival
 * build a scene name from GameModel's current index and load it additively into the running scene.
 * Callers get the new instance back and own its lifetime.
 */
using UnityEngine;

public class GameFactory 
{
	private const string PICKUP = "Game/Pickup";
	private const string BLOOD_IMPACT = "Game/BloodImpact";
	private const string BULLET_IMPACT = "Game/BulletImpact";
	private const string RAGDOLL = "Game/Ragdoll";
	private const string RAGDOLL_SPIDER = "Game/SpiderRagdoll";
	private const string WEAPONS_PICKUPS_PATH = "Game/WeaponPickups/Pickup";
	private const string ENEMY_STICKMAN_PATH = "Game/Enemy";
	private const string ENEMY_STICKMAN_WATERGUN_PATH = "Game/EnemyWaterGun";
	private const string LAVA_BALL = "Game/LavaBall";
	private const string EXPLOSION_LAVA_BALL = "Game/ExplosionLavaBall";
	private const string SPIDER = "Game/Spider";
	private const string EXPLOSION_GRENADE = "Game/ExplosionGrenade";
	private const string STICKMAN_APPEAR_FX = "Game/StickmanAppearFx";
	
	public static GameObject CreateGameObject(string path, Vector3 position)
	{
		// Resources paths are relative to a Resources folder and omit the file extension.
		GameObject obj = Resources.Load(path) as GameObject;
		return GameObject.Instantiate(obj, position, Quaternion.identity) as GameObject;
	}
	public static GameObject CreateGameObject(string path, Vector3 position, Quaternion rotation)
	{
		GameObject obj = Resources.Load(path) as GameObject;
		return GameObject.Instantiate(obj, position, rotation) as GameObject;		
	}
	
	public static GameObject CreatePickupEffect(Vector3 position)
	{
		return CreateGameObject(PICKUP, position);
	}
	//
	// Impacts
	//
	public static GameObject CreateBulletImpact(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(BULLET_IMPACT, position, rotation);
	}
	public static GameObject CreateBloodImpact(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(BLOOD_IMPACT, position, rotation);
	}
	//
	// Ragdoll
	//
	public static GameObject CreateRagdoll(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(RAGDOLL, position, rotation);
	}
	public static GameObject CreateSpiderRagdoll(Vector3 position, Quaternion rotation)
	{
		return CreateGameObject(RAGDOLL_SPIDER, position, rotation);
	}
	//
	// Pickups
	//
	public static GameObject CreatePickupSpawnEffect(Vector3 position)
	{
		return CreateGameObject( "Game/WeaponPickups/SpawnPickup", position, Quaternion.identity);
	}	
	
	public static GameObject CreateWeaponPickup(WeaponTypes weapon, Vector3 position)
	{
		// The enum member's name is appended to the path, so every WeaponTypes value needs a
		// prefab of the matching name.
		string path = WEAPONS_PICKUPS_PATH + weapon.ToString();
		return CreateGameObject( path, position, Quaternion.identity);
	}
	public static GameObject CreateWeaponPickupGrenade(Vector3 position)
	{
		string path = "Game/WeaponPickups/PickupGrenade";
		return CreateGameObject( path, position, Quaternion.identity);
	}
	public static GameObject CreateWeaponPickupWaterGun(Vector3 position)
	{
		string path = "Game/WeaponPickups/PickupWaterGun";
		return CreateGameObject( path, position, Quaternion.identity);
	}
	public static GameObject CreateWeaponPickupFlamethrower(Vector3 position)
	{
		string path = "Game/WeaponPickups/PickupFlamethrower";
		return CreateGameObject( path, position, Quaternion.identity);
	}
	//
	// Enemy
	//
	public static GameObject CreateEnemy(Vector3 position)
	{
		return CreateGameObject(ENEMY_STICKMAN_PATH, position, Quaternion.identity);		
	}
	public static GameObject CreateEnemyWaterGun(Vector3 position)
	{
		return CreateGameObject(ENEMY_STICKMAN_WATERGUN_PATH, position, Quaternion.identity);		
	}
	public static GameObject CreateEnemyMelee(Vector3 position)
	{
		return CreateGameObject("Game/EnemyMelee", position, Quaternion.identity);		
	}

	public static void CreateLevel()
	{
		string levelName = "Level" + GameModel.LevelIndex;
		// Additive loading keeps the current scene, with its controller, and adds the level's
		// scene to it. Level 3, for example, loads "Level3".
		Application.LoadLevelAdditive(levelName);
	}
	public static void CreateLevelSurvival()
	{
		string levelName = "SurvivalLevel" + GameModel.LevelIndexSurvival;
		// Same scheme for survival: index 2 loads "SurvivalLevel2".
		Application.LoadLevelAdditive(levelName);
	}

	public static GameObject CreateLavaBall(Vector3 position)
	{
		return CreateGameObject(LAVA_BALL, position, Quaternion.identity);
	}
	public static GameObject CreateLavaBallExplosion(Vector3 position)
	{
		return CreateGameObject(EXPLOSION_LAVA_BALL, position, Quaternion.identity);
	}
	public static GameObject CreateEnemySpider(Vector3 position)
	{
		return CreateGameObject(SPIDER, position, Quaternion.identity);
	}
	public static GameObject CreateGrenadeExplosion(Vector3 position)
	{
		return CreateGameObject(EXPLOSION_GRENADE, position, Quaternion.identity);
	}
	public static GameObject CreateStickmanAppearFx(Vector3 position)
	{
		return CreateGameObject(STICKMAN_APPEAR_FX, position, Quaternion.identity);
	}
}
