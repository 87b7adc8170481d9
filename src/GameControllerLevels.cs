/*
 * Runs a campaign level. Start stores the level index, loads the level scene additively, starts
 * GameModel and begins GameAction, with level settings applied 0.11 s later. Each frame GameAction
 * adds to the elapsed time and declares a win once no enemies remain. GameModel's win and
 * game-over events, plus a finish trigger, also move the controller into a terminal state. Win
 * unlocks the next level and freezes time, game over shows its UI one second later, and keyboard
 * or button input drives pause, next level, restart or the move to survival.
 */
using UnityEngine;
using Prime31;
public class GameControllerLevels : MonoBehaviour 
{
	private System.Action _action;
	[SerializeField]private GameUIViewLevels _gameView;
	
	[SerializeField] private GameObject _musicPrefab;
	
	[SerializeField] private Transform _player;
	[SerializeField] private PlayerSpawnPositions _playerPositions;
	
	[SerializeField]private ApplyLevelSettings _applyLevelSettings;

	void OnEnable()
	{
		GameModel.OnGameOver += SetGameOver;
		GameModel.OnGameWin += SetGameWin;
	}
	void OnDisable()
	{
		GameModel.OnGameOver -= SetGameOver; 
		GameModel.OnGameWin -= SetGameWin;

	}
	void  Start () 
	{
		Time.timeScale = 1f;
		// Records the level being played; SetGameWin unlocks relative to this value even though
		// OnNextLevel changes LevelIndex.
		GameModel.LevelIndexOld = GameModel.LevelIndex;

		GameModel.ClearEnemiesStats();
		GameFactory.CreateLevel();
	
		
		LogFlurryLevelEvent("StartGame"); 
		// If an ad was already shown on the death that led here, the start-of-level ad is skipped
		// once and the flag is cleared.
		if (GameModel.GameLevelsShowedAdOnDeath)
		{
			GameModel.GameLevelsShowedAdOnDeath = false;
		} else{
			InterstitialIntegration.ShowInterstialStartLevel();
		}
		GameModel.StartGame();
		
		_action = GameAction;
		_gameView.SetGameUI();
	
		if (Application.isEditor)
			AudioListener.volume = 0.3f; 
		
		if (GameObject.Find("Music")==null)
		{
			
			GameObject go = GameObject.Instantiate (_musicPrefab) as GameObject;
			go.name = _musicPrefab.name;
		}
		Invoke("ApplySettings", 0.11f);
	}
	void ApplySettings()
	{
		_applyLevelSettings.Init();
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Cancel"))
		{
			// Escape pauses a running game. When time is already stopped, as on pause or win, it
			// goes to the menu instead.
			if(Time.timeScale == 1)
			{
				OnPauseGame();
			}
			else
			{
				OnLoadMenu();
			}
		}
		
		// One confirm input does whatever the visible panel offers, checked in this order:
		// unpause, next level, survival, restart.
		if(Input.GetButtonDown("Submit") || Input.GetButtonDown("Fire1") || Input.GetButtonDown("Fire2"))
		{
			if(_gameView.IsPausedUIActive())
			{
				OnUnPauseGame();
			}
			else if(_gameView.IsLevelCompleteUIActive())
			{
				OnNextLevel();
			}
			else if(_gameView.IsGameCompleteUIActive())
			{
				OnLoadSurvival();
			}
			else if(_gameView.IsGameOverUIActive())
			{
				OnRestart();
			}
		}

		_action();
	}

	void GameAction()
	{
		if(Input.GetKeyDown(KeyCode.G) && Application.isEditor)
		{
			SetGameWin();
		}
		GameModel.TimeSurvived += Time.deltaTime;
	
		if(GameModel.EnemiesList != null)
		{
		// The 5 s wait keeps an empty list early in the level from counting as a win. The call is
		// scheduled again every frame while the list stays empty, and SetGameWin's guard lets only
		// the first one act.
		if(GameModel.EnemiesList.Count == 0 && Time.timeSinceLevelLoad > 5)
		{
			Invoke("SetGameWin", 2f);
		}
		}
	}
	public void SetGameWin()
	{
		// Ignored once the game is already won or lost.
		if(_action != GameWinAction && _action != GameOverAction)
		{
		// Freezes time; the win and complete panels are reached through Update's input checks.
		Time.timeScale = 0;
		_action = GameWinAction;
		LogFlurryLevelEvent("SetGameWin");
		Debug.Log("SetGameWin  GameModel.LevelIndex=" + GameModel.LevelIndex + " , GameModel.LevelIndexMax = " + GameModel.LevelIndexMax);	
		if(GameModel.LevelIndex >= GameModel.LevelIndexMax)
		{
			_gameView.SetGameCompleteUI();
		}
		else
		{
			// Unlock never moves backwards and is capped at the last level: playing level 2 with 2
			// unlocked and a max of 5 sets it to 3.
			if(GameModel.LevelUnlocked < GameModel.LevelIndexOld + 1)
			{
				GameModel.LevelUnlocked = GameModel.LevelIndexOld + 1;
			}
			
			if(GameModel.LevelUnlocked > GameModel.LevelIndexMax)
			{
				GameModel.LevelUnlocked = GameModel.LevelIndexMax;
			}
			_gameView.SetGameWinUI();
		}
		}
	}

	//
	// Game Over
	//
	public void SetGameOver()
	{
		if(_action != GameOverAction)
		{
			InterstitialIntegration.ShowInterstialGameOverLevels();
	
			_action = GameOverAction;
			LogFlurryLevelEvent("SetGameOver");
			Invoke("SetGameOverUI", 1f);
		}
	}	
	void SetGameOverUI()
	{
		_gameView.SetGameOverUI();
	}
	void  GameOverAction()
	{
	}
	void  GameWinAction()
	{
	}
	//
	// end of game
	//
	//
	// Buttons
	//
	public void OnRestart()
	{
		GameModel.ClearEnemiesStats();
		GameModel.LevelAttempts = 0;
		Application.LoadLevel(Application.loadedLevelName);		
	}
	public void OnLoadMenu()
	{
		LogFlurryLevelEvent("OnLoadMenu");
		GameModel.LevelAttempts = 0;
		Application.LoadLevel("Menu");
	}
	public void OnLoadSurvival()
	{
		LogFlurryLevelEvent("OnLoadSurvival");
		GameModel.LevelAttempts = 0;
		SceneLoader.LoadSurvival(0);
		
	}
	public void OnNextLevel()
	{
		// Clamped so the last level replays rather than going past the maximum. OnRestart then
		// reloads the scene, whose Start loads the new level.
		GameModel.LevelIndex ++;
		if (GameModel.LevelIndex > GameModel.LevelIndexMax)
			GameModel.LevelIndex = GameModel.LevelIndexMax;
		LogFlurryLevelEvent("OnNextLevel");
		GameModel.LevelAttempts = 0;
		OnRestart();
	}
	public void LogFlurryLevelEvent(string eventName)
	{
  
			
		FlurryAnalytics.logEvent( GameModel.GameVersion + " Level " + GameModel.LevelIndex.ToString()  + " " + eventName);
		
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
}
