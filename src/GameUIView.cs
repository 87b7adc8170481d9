/*
 * Drives the survival HUD: health and ammo bars, kill counter, weapon and grenade buttons, and
 * switching among the game, game-over, survived and pause panels. It listens to GameModel's static
 * events while enabled, syncs itself once in Start for state set before it existed, and recomputes
 * the ammo bar every frame. Other code calls the Set*UI methods, and each shows exactly one panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameUIView : MonoBehaviour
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
    private GameObject _weaponShootButton;

    [SerializeField]
    private GameObject _bannerPrivacy;

    [SerializeField]
    private GameObject _uiGamePause;
	
	[SerializeField]
    private GameObject _uiSurvived;
	
	[SerializeField]
    private Text _textKills;
	
	[SerializeField]
    private Animator _animatorTextKills;
	
	[SerializeField]
    private GameObject _grenadeShootButton;
	
	[SerializeField]
    private Text _grenadeText;

    private void OnEnable()
    {
        // Each subscription has a matching removal in OnDisable; otherwise the static events would
        // keep calling this component after it is gone.
        GameModel.OnHealthChanged += UpdateHealthBar;
        GameModel.OnCollectWeapon += OnCollectWeapon;
        GameModel.OnCollectWeapon += UpdateWeaponShootButton;
        GameModel.OnKillEnemy += OnKillEnemy;
        GameModel.OnGrenadeCountChanged += UpdateGrenadesButton;
    }

    private void OnDisable()
    {
        // Removing works because delegates with the same target and method compare equal.
        GameModel.OnHealthChanged -= UpdateHealthBar;
        GameModel.OnCollectWeapon -= OnCollectWeapon;
        GameModel.OnCollectWeapon -= UpdateWeaponShootButton;
        GameModel.OnKillEnemy -= OnKillEnemy;
        GameModel.OnGrenadeCountChanged -= UpdateGrenadesButton;
    }
	
	public bool IsPausedUIActive()
	{
		return this._uiGamePause.activeSelf;
	}
	
	
	private void OnKillEnemy()
    {
        this._textKills.text = GameModel.Kills.ToString();
        // Restarts the clip from time 0 so each kill replays it, even mid-animation.
        this._animatorTextKills.Play("UISurvivalKillanim", 0, 0f);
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
    /// Hides every panel so each Set method leaves exactly one visible. The privacy banner is not
    /// included, so once the other Set methods hide it, SetGameUI does not bring it back.
    /// </summary>
    private void DisableUI()
    {
        this._uiGame.SetActive(false);
        this._uiGameOver.SetActive(false);
		this._uiGamePause.SetActive(false);
		this._uiSurvived.SetActive(false);
    }

    public void SetGameUI()
    {
        DisableUI();
        this._uiGame.SetActive(true);
    }

    public void SetGameOverUI()
    {
        DisableUI();
        this._bannerPrivacy.SetActive(false);
        this._uiGameOver.SetActive(true);
    }
	
	public void SetGameOverUISurvived()
    {
        DisableUI();
        this._bannerPrivacy.SetActive(false);
		this._uiSurvived.SetActive(true);
    }

    private void Start()
    {
        // Events raised before OnEnable subscribed were missed, so the widgets are set here from
        // current GameModel values.
        UpdateHealthBar();
        SetAmmoBarEnabled(false);
        UpdateWeaponShootButton(GameModel.ActiveWeapon);
        _animatorTextKills.Play("Normal", 0, 0f);
		UpdateGrenadesButton();
    }
	
	public void UpdateGrenadesButton()
	{
		_grenadeShootButton.SetActive(GameModel.GrenadeCount > 0);
        _grenadeText.text = "X" + GameModel.GrenadeCount;
	}

    private void Update()
    {
        // Fill is current ammo over the active weapon's maximum, so 15 of 30 gives 0.5; because
        // this runs every frame, no ammo event is needed.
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
        // Pistols hide the ammo bar; every other weapon shows it.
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
        // Called by other code; "#0.0" keeps one decimal, so 12.36 shows 12.4 and 0.04 shows 0.0.
        _textTimeSurvived.text = "Survived" + System.Environment.NewLine + GameModel.TimeSurvived.ToString("#0.0");
    }

	public void SetUIPause()
    {
		DisableUI();
        this._bannerPrivacy.SetActive(false);
		this._uiGamePause.SetActive(true);
    }
}
