/*
 * Holds all shared game state as static members, so every scene script reads and writes the same
 * values and they survive scene reloads. Per-run values such as Health, Ammo, Kills, GrenadeCount
 * and TimeSurvived live in memory and are reset by StartGame. Coins, the unlocked level, and
 * per-survival-level high scores and stars are read and written straight through PlayerPrefs.
 * Changes are announced through static events raised by the Invoke methods and the Health setter,
 * and the HUD views subscribe to them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameModel
{
	public static int LevelIndex = 10;
	
	public static int LevelIndexSurvival = 4;

    public static WeaponTypes ActiveWeapon = WeaponTypes.None;

    public static event GameModel.CollectWeaponAction OnCollectWeapon;

    public static event GameModel.GameAction OnHealthChanged;
	
    public static event GameModel.GameAction OnGetDamage;

    public static event GameModel.GameAction OnKillEnemy;

    public static event GameModel.GameAction OnGameOver;

    public static event GameModel.GameAction OnGameWin;
	
    public static event GameModel.GameAction OnGrenadeCountChanged;
	
    public const string HIGH_SCORE = "HIGH_SCORE";

    public const string LEVEL_UNLOCKED = "LEVEL_UNLOCKED";

    public const string COINS = "COINS";

    private static string VERSION = "v 1.08 ";

	/// <summary>
	/// Backing value for Health, where 1 is a full bar; nothing here sets a lower bound.
	/// </summary>
	private static float _health;
	
    public static float Ammo;

    public static StickmanController Player;

    public static int Kills;

    public static bool NewHighScore;

    public static bool LoggedLaunchApp;

    public static int LevelIndexOld;

    public const int LevelIndexMax = 20;

    public static List<Transform> EnemiesList;

    public static bool WaterLevel = true;

    public static float DamageToPlayerFactor = 1f;
	
	public static bool GodMode;

    public static bool IsAmazon;

    public static bool NoAds;

    public static bool China;

    public static int LevelAttempts;

    public static bool GameLevelsShowedAdOnDeath;
	
	public static int GrenadeCount;
	
	public static int SurvivalStarsCurrent;
	
	public static SurvivalObjectives SurvivalObjectives;
	
	public static float TimeSurvived;

    public static string GameVersion
    {
        get
        {
            string str = "GooglePlay";
            if (GameModel.IsAmazon)
            {
                str = "Amazon";
            }
            // Joins the version text, a store label chosen by IsAmazon, and the NoAds flag, which
            // prints as True or False.
            return VERSION + ' ' + str + ", nds = " + NoAds;
        }
    }

    public static int Coins
    {
        get
        {
            return PlayerPrefs.GetInt(COINS, 0);
        }
        set
        {
            PlayerPrefs.SetInt(COINS, value);
        }
    }

    public static int LevelUnlocked
    {
        get
        {
            return PlayerPrefs.GetInt(LEVEL_UNLOCKED, 1);
        }
        set
        {
            PlayerPrefs.SetInt(LEVEL_UNLOCKED, value);
        }
    }

    public static float HighScore
    {
        get
        {
			// The key includes the current survival level, so level 4 uses "HIGH_SCORE4"; set
			// LevelIndexSurvival before reading or writing.
			return PlayerPrefs.GetFloat(HIGH_SCORE + GameModel.LevelIndexSurvival, 0);
        }
        set
        {
			PlayerPrefs.SetFloat(HIGH_SCORE + GameModel.LevelIndexSurvival, value);
        }
    }
	
	public static float Health
	{
		get 
		{
			return _health;
		}
		set
		{
			float oldHealth = _health;
			_health = value;
			// Caps at 1, so 0.9 plus 0.5 stores 1; values below 0 are stored unchanged.
			if(_health > 1)
			{
				_health = 1;
			}
			// Compares the raw incoming value with the old one, so healing never fires OnGetDamage.
			// Damage handlers run once Health returns the new value.
			if(value < oldHealth)
			{
				OnGetDamageInvoke();
			}
			OnHealthChangedInvoke();
		}
	}
	
	public static bool SurvivalObjectivesComplete()
	{
		// Both goals must be met: with 20 kills and 60 seconds required, 25 kills at 59.9 seconds
		// still returns false.
		return (Kills >= SurvivalObjectives.KillEnemies && TimeSurvived >= SurvivalObjectives.SurviveSeconds);
	}
	
	public static int GetStarsSurvivalLevel(int survivalLevelIndex)
	{
		// Stars are saved per survival level under "SurvivalStars" plus the index, and default to
		// 0 for a level never finished.
		return PlayerPrefs.GetInt("SurvivalStars" + survivalLevelIndex, 0);
	}
	
	public static void SetStarsSurvivalLevel(int survivalLevelIndex, int starsCount)
	{
	    PlayerPrefs.SetInt("SurvivalStars" + survivalLevelIndex, starsCount);
	}
	
	public static void AddEnemy(Transform enemy)
    {
        // Created on first use, so AddEnemy works before ClearEnemiesStats has ever run.
        if (EnemiesList == null)
        {
            EnemiesList = new List<Transform>();
        }
        EnemiesList.Add(enemy);
    }

    public static void ClearEnemiesStats()
    {
        // Replaces the list instead of emptying it, so code holding the old list keeps its old
        // entries.
        EnemiesList = new List<Transform>();
    }

    public static void StartGame()
    {
        ActiveWeapon = WeaponTypes.None;
		// Goes through the property, so OnHealthChanged fires and subscribed health bars refill.
		Health = 1;
		TimeSurvived = 0;
        Kills = 0;
        NewHighScore = false;
		GrenadeCount = 0;
    }

    public static void CollectWeaponInvoke(WeaponTypes weaponType)
    {
        if (OnCollectWeapon != null)
        {
            // Subscribers run before Ammo is refilled, so they still see the previous ammo. The
            // refill then reads the maximum for weaponType from WeaponsModel.
            OnCollectWeapon(weaponType);
        }
        GameModel.Ammo = WeaponsModel.WeaponsMaxAmmoDict[weaponType];
    }

    public static void OnHealthChangedInvoke()
    {
        if (OnHealthChanged != null)
        {
            OnHealthChanged();
        }
    }
	
	public static void OnGetDamageInvoke()
    {
        if (OnGetDamage != null)
        {
            OnGetDamage();
        }
    }

    public static void OnKillEnemyInvoke()
    {
        // Incremented before the event so handlers such as the kill counter show the new total.
        Kills++;
        if (OnKillEnemy != null)
        {
            OnKillEnemy();
        }
    }

    public static void OnGameOverInvoke()
    {
        if (OnGameOver != null)
        {
            OnGameOver();
        }
    }

    public static void OnGameWinInvoke()
    {
        if (OnGameWin != null)
        {
            OnGameWin();
        }
    }
	
	public static void OnGrenadeCountChangedInvoke()
    {
        if (OnGrenadeCountChanged != null)
        {
            OnGrenadeCountChanged();
        }
    }

    public delegate void CollectWeaponAction(WeaponTypes weaponType);

    public delegate void GameAction();
}
