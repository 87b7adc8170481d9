/*
 * Shop screen for multiplayer player colour and hat. The next/previous buttons move a browsing
 * index with wrap-around and preview the choice on StickmanCustomizationVisuals.PlayerInstance.
 * Each update shows exactly one of three buttons: Selected, Select or Buy. Buying takes coins from
 * GameModel.Coins, marks the item as purchased in StoreRegistry, equips it and refreshes the coin
 * text. The coin text is also refreshed on start and whenever IAPIntegration reports that a purchase
 * has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMultiplayer : MonoBehaviour
{
	[SerializeField] private Material[] _playerMaterials;
	[SerializeField] private Sprite[] _colorSprites;
	[SerializeField] private Sprite[] _hatSprites;
	[SerializeField] private Image _uiColorImage;
	[SerializeField] private Image _uiHatImage;
	[SerializeField] private Text _coinsText;
	
	/// <summary>
	/// Browsing indices, kept apart from the equipped StoreRegistry indices, so a player can
	/// preview items they do not own.
	/// </summary>
	private int _colorSelectIndex = 0;
	private int _hatSelectIndex = 0;
	
	[SerializeField] private GameObject _buttonColorSelect;
	[SerializeField] private GameObject _buttonColorSelected;
	[SerializeField] private GameObject _buttonColorBuy;
	[SerializeField] private Text _colorPriceText;

	[SerializeField] private Text _hatPriceText;
	[SerializeField] private GameObject _buttonHatSelect;
	[SerializeField] private GameObject _buttonHatSelected;
	[SerializeField] private GameObject _buttonHatBuy;

	/// <summary>
	/// Subscribes and unsubscribes in a pair, so a disabled or destroyed menu is not left
	/// registered on the static event.
	/// </summary>
	void OnEnable()
	{
		IAPIntegration.OnPurchaseEnd += UpdateCoinsText;
	}

	void OnDisable()
	{
		IAPIntegration.OnPurchaseEnd -= UpdateCoinsText;
	}

	// Use this for initialization
	void Start () {
		UpdateCoinsText();

		_colorSelectIndex = StoreRegistry.PlayerMaterialIndex;
		_hatSelectIndex = StoreRegistry.PlayerHatlIndex;
		
		
		// Colours 0 to 5 are marked purchased on every start, so they always show Select or
		// Selected instead of Buy.
		StoreRegistry.SetColorPurchased(0);
		StoreRegistry.SetColorPurchased(1);
		StoreRegistry.SetColorPurchased(2);
		StoreRegistry.SetColorPurchased(3);
		StoreRegistry.SetColorPurchased(4);
		StoreRegistry.SetColorPurchased(5);
		
		// Both updates are called by name after 0.01 s.
		Invoke("UpdateColorSelectButton", 0.01f);
		Invoke ("UpdateHatSelectButton", 0.01f);
	}
	
	private void Update()
	{
	}
	
	private void UpdateCoinsText ()
	{
		_coinsText.text = GameModel.Coins.ToString();
	}
	
	
	public void OnButtonNextColor()
	{
		_colorSelectIndex++;
		// Wraps forward by _playerMaterials.Length: with 8 materials, 7 goes to 0. _colorSprites
		// must be at least as long, or the sprite lookup in UpdateColorSelectButton throws.
		if (_colorSelectIndex > _playerMaterials.Length-1)
		{
			_colorSelectIndex = 0;
		}
		
		UpdateColorSelectButton();
	}
	
	public void OnButtonPreviousColor()
	{
		_colorSelectIndex--;
		if (_colorSelectIndex < 0)
		{
			_colorSelectIndex = _playerMaterials.Length - 1;
		}
		
		UpdateColorSelectButton();
	}

	/// <summary>
	/// Hides all three buttons and then shows one: Selected if the colour is owned and equipped,
	/// Select if it is owned only, and Buy otherwise. The stickman is previewed in the colour even
	/// when it is not owned.
	/// </summary>
	private void UpdateColorSelectButton()
	{
		_buttonColorSelect.SetActive(false);
		_buttonColorSelected.SetActive(false);
		_buttonColorBuy.SetActive(false);
		
		_uiColorImage.sprite = _colorSprites[_colorSelectIndex];
		StickmanCustomizationVisuals.PlayerInstance.SetPlayerMaterialVisuals(_colorSelectIndex);
		_colorPriceText.text = StoreRegistry.GetColorPrice(_colorSelectIndex).ToString();
		
		if (StoreRegistry.GetColorPurchased(_colorSelectIndex))
		{
			if (StoreRegistry.PlayerMaterialIndex == _colorSelectIndex)
			{
				_buttonColorSelected.SetActive(true);
			}
			else
			{
				_buttonColorSelect.SetActive(true);
			}
			Debug.Log(" StoreRegistry.PlayerMaterialIndex  = " + StoreRegistry.PlayerMaterialIndex + ", _colorSelectIndex = " + _colorSelectIndex);
		}
		else
		{
			_buttonColorBuy.SetActive(true);
		}
	}

	/// <summary>
	/// Three outcomes. An owned colour is equipped. An unowned one is bought if coins suffice; for
	/// example, 500 coins at price 200 leaves 300 and equips it. Otherwise a not-enough-coins
	/// notice is shown and nothing changes.
	/// </summary>
	public void OnButtonColor()
	{
		if (StoreRegistry.GetColorPurchased(_colorSelectIndex))
		{
			StoreRegistry.PlayerMaterialIndex = _colorSelectIndex;
		}
		else if (GameModel.Coins >= StoreRegistry.GetColorPrice(_colorSelectIndex))
		{
			GameModel.Coins -= StoreRegistry.GetColorPrice(_colorSelectIndex);
			
			StoreRegistry.SetColorPurchased(_colorSelectIndex);
			StoreRegistry.PlayerMaterialIndex = _colorSelectIndex;
			
			UpdateColorSelectButton();
			UpdateCoinsText();
		}
		else
		{
            NotificationWindow.Instance.SetNotificationCoinsIAP("Not enough coins :(");
		}
		
		UpdateColorSelectButton();
	}

	/// <summary>
	/// Same owned/buy/notify flow as OnButtonColor, applied to hats.
	/// </summary>
	public void OnButtonHat ()
	{
		if (StoreRegistry.GetHatPurchased(_hatSelectIndex))
		{
			StoreRegistry.PlayerHatlIndex = _hatSelectIndex;
		}
		else if (GameModel.Coins >= StoreRegistry.GetHatPrice(_hatSelectIndex))
		{
			GameModel.Coins -= StoreRegistry.GetHatPrice(_hatSelectIndex);
			
			StoreRegistry.SetHatPurchased(_hatSelectIndex);
			StoreRegistry.PlayerHatlIndex= _hatSelectIndex;
			
			UpdateHatSelectButton();
			UpdateCoinsText();
		}
		else
		{
            NotificationWindow.Instance.SetNotificationCoinsIAP("Not enough coins :(");			
		}
		
		UpdateHatSelectButton();
	}

	public void OnButtonIapCoinsPopup()
	{
		IAPPopupWindow.Instance.ShowPopup();
	}

	
	public void OnButtonNextHat()
	{
		_hatSelectIndex++;
		// Wraps by _hatSprites.Length, which therefore also bounds the hat indices sent to SetHat
		// and StoreRegistry.
		if (_hatSelectIndex > _hatSprites.Length-1)
		{
			_hatSelectIndex = 0;
		}
		
		UpdateHatSelectButton();
	}
	
	public void OnButtonPreviousHat()
	{
		_hatSelectIndex--;
		if (_hatSelectIndex < 0)
		{
			_hatSelectIndex = _hatSprites.Length - 1;
		}
		
		UpdateHatSelectButton();
	}
	
	/// <summary>
	/// Same one-of-three button logic as UpdateColorSelectButton, applied to hats.
	/// </summary>
	private void UpdateHatSelectButton()
	{
		_buttonHatSelect.SetActive(false);
		_buttonHatSelected.SetActive(false);
		_buttonHatBuy.SetActive(false);
		
		_uiHatImage.sprite = _hatSprites[_hatSelectIndex];
		//hat
		StickmanCustomizationVisuals.PlayerInstance.SetHat(_hatSelectIndex);
		_hatPriceText.text = StoreRegistry.GetHatPrice(_hatSelectIndex).ToString();
		
		if (StoreRegistry.GetHatPurchased(_hatSelectIndex))
		{
			if (StoreRegistry.PlayerHatlIndex == _hatSelectIndex)
			{
				_buttonHatSelected.SetActive(true);
			}
			else
			{
				_buttonHatSelect.SetActive(true);
			}
		}
		else
		{
			_buttonHatBuy.SetActive(true);
		}
	}
}
