/*
 * Level-mode counterpart of the survival HUD, with health and ammo bars, weapon and grenade
 * buttons, and five panels (game, game over, level win, game complete, pause) switched so one is
 * visible at a time. It follows GameModel's health, weapon and grenade events while enabled and
 * has no kill counter. The Is*Active queries let other scripts check which panel is showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameUIViewLevels : MonoBehaviour
{
    [SerializeField]
    private Slider _healthBar;

	[SerializeField]
    private Text _textTimeSurvived;

    [SerializeField]
    private Slider _ammoBar;

    [SerializeField]
    private GameObject _uiGame;

    [SerializeField]
    private GameObject _uiGameOver;

    [SerializeField]
    private GameObject _uiGameWin;
	
	[SerializeField]
    private GameObject _uiGameComplete;

    [SerializeField]
    private GameObject _uiGamePause;

    [SerializeField]
    private GameObject _weaponShootButton;

    [SerializeField]
    private GameObject _bannerPrivacy;
	
	[SerializeField]
    private GameObject _grenadeShootButton;
	
	[SerializeField]
    private Text _grenadeText;

    private void OnEnable()
    {
        // Every subscription here is undone in OnDisable with an equal delegate, so a disabled or
        // destroyed view drops off the static events.
        GameModel.OnHealthChanged += UpdateHealthBar;
        GameModel.OnCollectWeapon += OnCollectWeapon;
        GameModel.OnCollectWeapon += UpdateWeaponShootButton;
        
        GameModel.OnGrenadeCountChanged += UpdateGrenadesButton;
    }
	
	private void OnDisable()
    {
        GameModel.OnHealthChanged -= UpdateHealthBar;
        GameModel.OnCollectWeapon -= OnCollectWeapon;
        GameModel.OnCollectWeapon -= UpdateWeaponShootButton;

        GameModel.OnGrenadeCountChanged -= UpdateGrenadesButton;
    }
	
	public bool IsPausedUIActive()
	{
		return this._uiGamePause.activeSelf;
	}

	public bool IsLevelCompleteUIActive()
	{
		// Reads activeSelf, the panel's own flag, so this returns true even when a parent object
		// is inactive.
		return this._uiGameWin.activeSelf;
	}
	
	public bool IsGameCompleteUIActive()
	{
		return this._uiGameComplete.activeSelf;
	}

	public bool IsGameOverUIActive()
	{
		return this._uiGameOver.activeSelf;
	}

    private void UpdateWeaponShootButton(WeaponTypes weapon)
    {
        if (weapon == WeaponTypes.None)
        {
            _weaponShootButton.SetActive(false);
        }
        else
        {
            _weaponShootButton.SetActive(true);
        }
    }

    /// <summary>
    /// Resets all five panels before a Set method turns one on. The privacy banner is handled
    /// separately and is only ever switched off here.
    /// </summary>
    private void DisableUI()
    {
        this._uiGame.SetActive(false);
        this._uiGameOver.SetActive(false);
        this._uiGameWin.SetActive(false);
        this._uiGameComplete.SetActive(false);
		this._uiGamePause.SetActive(false);
    }
	
	public void SetUIPause()
    {
		DisableUI();
        this._bannerPrivacy.SetActive(false);
		this._uiGamePause.SetActive(true);
    }
	
    public void SetGameUI()
    {
        DisableUI();
        this._uiGame.SetActive(true);
    }

    public void SetGameWinUI()
    {
        DisableUI();
        this._bannerPrivacy.SetActive(false);
        this._uiGameWin.SetActive(true);
    }

    public void SetGameOverUI()
    {
        DisableUI();
        this._bannerPrivacy.SetActive(false);
        this._uiGameOver.SetActive(true);
    }
	
	public void SetGameCompleteUI()
    {
        DisableUI();
        this._bannerPrivacy.SetActive(false);
        this._uiGameComplete.SetActive(true);
    }

    private void Start()
    {
        // Values set before this view subscribed, such as by GameModel.StartGame, raised no event
        // it heard, so the widgets are seeded here.
        UpdateHealthBar();
        SetAmmoBarEnabled(false);
        UpdateWeaponShootButton(GameModel.ActiveWeapon);
        
        UpdateGrenadesButton();
    }

    private void Update()
    {
        // Recomputed every frame as ammo over the active weapon's maximum, so 8 of 40 gives 0.2.
        float fillAmount = GameModel.Ammo / WeaponsModel.WeaponsMaxAmmoDict[GameModel.ActiveWeapon];
        SetAmmoBarAmmo(fillAmount);
    }

    private void UpdateHealthBar()
    {
        _healthBar.value = GameModel.Health;
    }

    public void SetAmmoBarAmmo(float amount)
    {
        _ammoBar.value = amount;
    }

    public void OnCollectWeapon(WeaponTypes weapon)
    {
        // Pistol1 and Pistol2 hide the bar and other weapons show it; Start hides it until a
        // weapon is collected.
        if ((weapon == WeaponTypes.Pistol1) || (weapon == WeaponTypes.Pistol2))
        {
            SetAmmoBarEnabled(false);
        }
        else
        {
            SetAmmoBarEnabled(true);
        }
    }
	
    public void SetAmmoBarEnabled(bool isEnabled)
    {
        _ammoBar.gameObject.SetActive(isEnabled);
    }
	
	public void UpdateTimeSurvived()
    {
        // Called by other code; "#0.0" keeps one decimal, so 7.36 seconds shows 7.4.
        _textTimeSurvived.text = "Survived" + System.Environment.NewLine + GameModel.TimeSurvived.ToString("#0.0");
    }
	
	public void SetTutorialMove()
    {
    }
	
	public void UpdateGrenadesButton()
	{
		// The button shows only with at least one grenade, and the label reads like "X3".
		_grenadeShootButton.SetActive(GameModel.GrenadeCount > 0);
        _grenadeText.text = "X" + GameModel.GrenadeCount;
	}
}
