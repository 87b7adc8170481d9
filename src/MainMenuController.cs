/*
 * Drives the main menu. Panels are switched by disabling all of them and then enabling one. Start
 * registers the store, starts analytics once per launch and shows a random weapon on the menu
 * stickman. It also selects the button of the highest unlocked level. For the first four seconds,
 * Update scrolls the level list until that button rises past a screen marker. The level and
 * survival buttons show the loading panel and then load their scenes.
 */
using UnityEngine;
using System;
using Prime31;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
	[SerializeField] private GameObject _mainMenuUI;
	[SerializeField] private GameObject _levelsUI;
	[SerializeField] private GameObject _loadingUI;
	[SerializeField] private Animator _mainMenuAnimator;
	[SerializeField] private ScrollRect _scrollRect;
	[SerializeField] private StickmanWeaponsView _weaponsView;
	/// <summary>
	/// Becomes true once the active level button has passed _middleScreenPos, which ends the
	/// auto-scroll in Update.
	/// </summary>
	private bool _setPos = false;
	[SerializeField] private Transform _middleScreenPos;
	[SerializeField] private Transform[] _buttons;

	/// <summary>
	/// Index into _buttons of the highest unlocked level; LevelUnlocked 1 gives index 0.
	/// LevelUnlocked must be between 1 and _buttons.Length, or _buttons[_activeLevelIndex] throws.
	/// </summary>
	private int _activeLevelIndex;

	[SerializeField] private Text _textVersion;

	public void OnButtonVersion()
	{
		_textVersion.text = GameModel.GameVersion;
	}

	[SerializeField] private GameObject _multiplayerUI;
	[SerializeField] private GameObject _stickman3D;
	[SerializeField] private GameObject _earth3D;
	[SerializeField] private GameObject _multiplayerUICreateGame;

	private bool _selectedButton;

	/// <summary>
	/// Every Set* method calls this first, so exactly one panel ends up active.
	/// </summary>
	private void DisableUI()
	{
		_mainMenuUI.SetActive(false);
		_multiplayerUI.SetActive(false);
		_multiplayerUICreateGame.SetActive(false);
		_levelsUI.SetActive(false);
		_loadingUI.SetActive(false);
	}

	public void SetUIMainMenu()
	{
		DisableUI();
		_mainMenuUI.SetActive(true);
		if (_mainMenuAnimator != null)
		{
			_mainMenuAnimator.Play("PanelMain", 0, 0);
		}
	}

	public void SetMultiplayerUI()
	{
		DisableUI();
		_multiplayerUI.SetActive(true);
	}

	public void SetMultiplayerUICreateGame()
	{
		DisableUI();
		_multiplayerUICreateGame.SetActive(true);
	}

	public void SetLoadingUI()
	{
		DisableUI();
		_loadingUI.SetActive(true);
	}

	public void OnSelectLevelButton(int button)
	{
		Debug.Log("OnSelectLevelButton " + button);
	}

	/// <summary>
	/// Cleared by OnButtonLevels.
	/// </summary>
	public static bool LoadLevelMenuOnStart = false;

	private void SetUILevels()
	{
		DisableUI();
		_levelsUI.SetActive(true);
	}

	private void Start ()
	{		
		StoreRegistry.Init();
		if (LoadLevelMenuOnStart)
		{
			OnButtonLevels();
		}
		else
		{
			SetUIMainMenu();
		}

        Debug.Log(GameModel.GameVersion);
		StartLogging();

		WeaponsModel.Init();
		_activeLevelIndex = GameModel.LevelUnlocked-1;

		StartLogging();

	    // Restores normal time, because the auto-scroll in Update multiplies by Time.deltaTime,
	    // which is 0 while timeScale is 0.
	    Time.timeScale = 1;

	    // Called by name after 0.01 s, so renaming SetWeapon breaks this call without a compile
	    // error.
	    Invoke("SetWeapon", 0.01f);
        _buttons[_activeLevelIndex].GetComponent<Button>().Select();

        OnSelectLevelButton(_activeLevelIndex);
    }

    /// <summary>
    /// Picks one WeaponTypes value uniformly. None, Sniper, Watergun and Flamethrower are replaced
    /// with MachineGun, so MachineGun comes up with chance 5/11 and each other weapon 1/11.
    /// </summary>
    private void SetWeapon()
    {
        Array weaponsArray = Enum.GetValues(typeof(WeaponTypes));
        System.Random rand = new System.Random();
        WeaponTypes type = (WeaponTypes)weaponsArray.GetValue(rand.Next(weaponsArray.Length));

        if (type == WeaponTypes.None ||
            type == WeaponTypes.Sniper ||
            type == WeaponTypes.Watergun ||
            type == WeaponTypes.Flamethrower)
        {
            type = WeaponTypes.MachineGun;
        }
        _weaponsView.SetWeapon(type);
    }

	private void StopAnimatorStart()
	{
		_mainMenuAnimator.enabled = false;
		_scrollRect.enabled = true;
	}

	/// <summary>
	/// Starts the Flurry session and logs "LaunchApp" only while GameModel.LoggedLaunchApp is
	/// false, then sets it. The Amazon build gets its own key.
	/// </summary>
	private void StartLogging()
	{
		if (GameModel.China)
		{
			return;
		}

		if (!GameModel.LoggedLaunchApp)
		{
			string FLURRY_KEY = "FLURRY_API_KEY";
			string FLURRY_KEY_AMAZON = "FLURRY_API_KEY_AMAZON";

			string FLURRY_KEY_CHINA = "FLURRY_API_KEY_CHINA";

			if (GameModel.China)
			{
				FlurryAnalytics.startSession(FLURRY_KEY_CHINA, false);
			}
			else if (GameModel.IsAmazon)
			{
				FlurryAnalytics.startSession(FLURRY_KEY_AMAZON, false);
			}
			else
			{
				FlurryAnalytics.startSession(FLURRY_KEY, false);
			}
			FlurryAnalytics.logEvent("LaunchApp", false);

			GameModel.LoggedLaunchApp = true;
		}

	}

	private void Update ()
	{
		// On Android, Unity reports the back button as Escape, so back also quits.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}

		// Moves the list up 25 units per second; at 60 fps that is about 0.42 units per frame.
		// Scrolling stops at four seconds after load even if the button never passes the marker.
		if (!_setPos && Time.timeSinceLevelLoad < 4)
		{
			_scrollRect.content.Translate(0, 25 * Time.deltaTime, 0);
			if (_buttons[_activeLevelIndex].position.y > _middleScreenPos.position.y)
			{
				_setPos = true;
			}
		}
	}

	/// <summary>
	/// The event name is prefixed with the game version, so each version logs separate events.
	/// </summary>
	public void OnButtonSurvival(int index)
	{
		SetLoadingUI();

		FlurryAnalytics.logEvent(GameModel.GameVersion + "MAIN MENU OnButtonSurvival", false);
		SceneLoader.LoadSurvival(index);
	}

	public void OnButtonLevels()
	{
		SetUILevels();
		LoadLevelMenuOnStart = false;
	}

	/// <summary>
	/// Stores the chosen level in GameModel and clears enemy stats before the "GameLevels" scene
	/// loads. That scene must be in the build settings for the name-based load to work.
	/// </summary>
	public void OnButtonLoadLevel(int number)
	{
		SetLoadingUI();

		FlurryAnalytics.logEvent(GameModel.GameVersion + "MAIN MENU OnButtonLoadLevel " + number, false);

		GameModel.LevelIndex = number;

		GameModel.ClearEnemiesStats();
		Application.LoadLevel("GameLevels");
	}
}
