/*
 * Runs a survival match: Start loads the chosen survival level additively and Init follows 0.4 s
 * later. Init places the player at a random spawn point, starts GameModel and finds the spawner,
 * and level settings are applied 0.15 s after that. While `_action` is GameAction, each frame adds
 * to the survival time. The GameModel game-over event switches to a terminal state, scores stars
 * and the high score, and shows the result UI one second later. Button handlers reload scenes,
 * pause or log analytics events, each tagged with the survival level.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
public class GameController : MonoBehaviour 
{
	private System.Action _action;
	[SerializeField]private GameUIView _gameView;
	
	[SerializeField] private EnemySpawner _enemySpawner;
	[SerializeField] private GameObject _musicPrefab;
	
	[SerializeField] private Transform _player;
	[SerializeField] private PlayerSpawnPositions _playerPositions;

	[SerializeField] private Transform _cubeStart;
	
	[SerializeField]private ApplyLevelSettings _applyLevelSettings;
	private Vector3 _startPos = Vector3.zero;

	void OnEnable()
	{
		GameModel.OnGameOver += SetGameOver;
	}
	void OnDisable()
	{
		GameModel.OnGameOver -= SetGameOver; 
	}
	void  Start () 
	{
		LogFlurrySurvivalEvent("StartGame");
		Time.timeScale = 1f;
		GameFactory.CreateLevelSurvival();		
		if (GameObject.Find("Music")==null)
		{
			
			GameObject go = GameObject.Instantiate (_musicPrefab) as GameObject;
			go.name = _musicPrefab.name;
		}
		// Init is delayed so FindObjectOfType can find the spawn points and spawner from the
		// additively loaded level.
		Invoke("Init", 0.4f);

	}
	void Init()
	{
		GameModel.StartGame();
	 	_action = GameAction;
		_gameView.SetGameUI();
		_playerPositions = GameObject.FindObjectOfType(typeof(PlayerSpawnPositions)) as PlayerSpawnPositions;
		_enemySpawner = GameObject.FindObjectOfType(typeof(EnemySpawner)) as EnemySpawner;
		Debug.Log("_enemySpawner = " + _enemySpawner);
		_enemySpawner.SetCamera(Camera.main);
		int index = Random.Range(0, _playerPositions.Positions.Length);
		_player.transform.position = _playerPositions.Positions[index].position;
		_startPos = _playerPositions.Positions[index].position;
		Vector3 pos = _startPos;
		// The start cube is placed one unit below the spawn point.
		pos.y--;
		_cubeStart.transform.position = pos;
		_player.Rotate(0, Random.Range(0,360), 0);
		GameModel.OnGrenadeCountChangedInvoke();
		Invoke("ApplySettings", 0.15f);
	}
	void ApplySettings()
	{
		_applyLevelSettings.Init();
	}
	void SetProperPos()
	{
		_player.transform.position = _startPos;
	}
	void Update()
	{
		// Escape or Cancel leaves straight to the level menu, without pausing first.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Cancel"))
		{
			OnLoadLevels();
		}
		if(_action != null)
			_action();
	}

	void GameAction()
	{
		GameModel.TimeSurvived += Time.deltaTime;
		_gameView.UpdateTimeSurvived();
	}
	//
	// Game Over
	//
	public void SetGameOver()
	{
		// Game over can fire more than once; this guard makes only the first call score and show
		// UI.
		if(_action != GameOverAction)
		{
		InterstitialIntegration.ShowInterstialGameOverSurvival();
		_action = GameOverAction;
		LogFlurrySurvivalEvent("GameOverAction");
		Dictionary<string,string> timeSurvivedParams = new Dictionary<string,string>();
		timeSurvivedParams.Add("TimeSurvived", GameModel.TimeSurvived.ToString());
		FlurryAnalytics.logEvent("TimeSurvived", timeSurvivedParams);
		
		// Kills needed per star, indexed by survival level, so LevelIndexSurvival must be 0–5.
		// Integer division drops partial stars: 12 kills on level 0 (coefficient 5) gives 2 stars.
		int[] enemiesKillsCoef = new int[] { 5, 3, 1, 5, 4, 14};
		int currentCoef = enemiesKillsCoef[GameModel.LevelIndexSurvival];
		int currentStars = GameModel.Kills / currentCoef;
		GameModel.SurvivalStarsCurrent = currentStars;
		// The saved star count is only ever raised, never lowered.
		if(GameModel.GetStarsSurvivalLevel(GameModel.LevelIndexSurvival) < currentStars)
		{
			GameModel.SetStarsSurvivalLevel(GameModel.LevelIndexSurvival, currentStars);
		}
		if(GameModel.TimeSurvived > GameModel.HighScore)
		{
			GameModel.HighScore = GameModel.TimeSurvived;
			GameModel.NewHighScore = true;
		}
		if(GameModel.SurvivalObjectives != null && GameModel.SurvivalObjectivesComplete())
		{
			Invoke("SetGameOverUISurvived", 1f);
		}
		else
		{
			Invoke("SetGameOverUI", 1f);
		}
		// Stops new enemies from spawning while the game-over UI is pending.
		_enemySpawner.enabled = false;
	}
	}	
	void SetGameOverUI()
	{
		_gameView.SetGameOverUI();
	}

	void SetGameOverUISurvived()
	{
		_gameView.SetGameOverUISurvived();
	}
	void  GameOverAction()
	{
	}
	//
	// end of game
	//
	//
	// Buttons
	//
	public void OnLoadLevels()
	{
		GameModel.LevelAttempts = 0;
		LogFlurrySurvivalEvent("OnLoadLevels");
		// Tells the menu scene to open its level list on load.
		MainMenuController.LoadLevelMenuOnStart = true;
		Application.LoadLevel("Menu");
	}
	public void OnRestart()
	{
		GameModel.LevelAttempts++;
		LogFlurrySurvivalEvent("OnRestart");
		// Enemy stats are cleared before the same scene reloads, so the restart begins from zero.
		GameModel.ClearEnemiesStats();
		Application.LoadLevel(Application.loadedLevelName);		
	}
	public void OnPauseGame()
	{
		Time.timeScale = 0;
		_gameView.SetUIPause();
	}
	public void OnUnPauseGame()
	{
		Time.timeScale = 1;
		_gameView.SetGameUI();
	}
	public void OnLoadMenu()
	{
		GameModel.LevelAttempts = 0;
		LogFlurrySurvivalEvent("OnLoadMenu");
		Application.LoadLevel("Menu");
	}

	public void LogFlurrySurvivalEvent(string eventName)
	{
		// Label per survival level. The event name becomes GameVersion + label + eventName, and
		// the index must be 0–5.
		string[] arrayVersion = new string[] {" Survival Normal ", " Survival Grenades ", " Survival n/a ", " Survival Hell ", " Survival Water ", " Survival Fire Wars " };
		string version = arrayVersion[GameModel.LevelIndexSurvival];
		FlurryAnalytics.logEvent(GameModel.GameVersion + version + eventName);

	}
}
