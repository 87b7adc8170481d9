/*
 * Multiplayer match setup screen. The settings live in a static MultiplayerMatchInfo, so they
 * persist when this screen is reopened in the same session. Start creates the defaults only when
 * none exist and copies them into the controls. The map buttons cycle MapIndex through the
 * location images, and OnInputSettings copies the controls back into Info.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerMatchInfo
{
	public int MapIndex;
	public int MaxPlayers;
	public bool CycleMaps;
	public bool AddBots;

	public MultiplayerMatchInfo (int mapIndex, int maxPlayers, bool cycleMaps, bool addBots)
	{
		MapIndex = mapIndex;
		MaxPlayers = maxPlayers;
		CycleMaps = cycleMaps;
		AddBots = addBots;
	}
}

public class UIMultiplayerCreateGame : MonoBehaviour
{
	public static MultiplayerMatchInfo Info;

	[SerializeField] private InputField _inputFieldMaxPlayers;
	[SerializeField] private Toggle _cycleMapsToggle;
	[SerializeField] private Toggle _useBotsToggle;

	[SerializeField] private Sprite[] _locationImages;
	[SerializeField] private Image _locationImage;
	// Use this for initialization
	void Start ()
	{
		if (Info == null)
		{
			// Defaults are map 0, 4 players, cycling maps on and bots on.
			Info = new MultiplayerMatchInfo(0, 4, true, true);
		}

		RefreshSettings();
	}

	private void RefreshSettings()
	{
		_useBotsToggle.isOn = Info.AddBots;
		_cycleMapsToggle.isOn = Info.CycleMaps;
		_inputFieldMaxPlayers.text = Info.MaxPlayers.ToString();
		RefreshMapImage();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void OnButtonNextMap()
	{
		Info.MapIndex++;
		// Wraps by the number of location images, so MapIndex always stays a valid index into
		// _locationImages.
		if (Info.MapIndex > _locationImages.Length-1)
		{
			Info.MapIndex = 0;
		}

		RefreshMapImage();
	}

	public void OnButtonPreviousMap()
	{
		Info.MapIndex--;
		
		if (Info.MapIndex < 0)
		{
			Info.MapIndex = _locationImages.Length - 1;
		}
		
		RefreshMapImage();
	}

	private void RefreshMapImage()
	{
		_locationImage.sprite = _locationImages[Info.MapIndex];
	}

	public void OnInputSettings()
	{
		Info.AddBots = _useBotsToggle.isOn;
		Info.CycleMaps = _cycleMapsToggle.isOn;
		// int.TryParse writes 0 into MaxPlayers when the text is not a number, so "abc" gives 0
		// players.
		int.TryParse(_inputFieldMaxPlayers.text, out Info.MaxPlayers);
	}

	public void OnButtonStartGame()
	{
	}
}
