/*
 * Shows a menu button only when a given survival level has at least _minSurvivalStars or
 * LevelUnlocked has reached _minLevelToReach, otherwise it hides the button. The "new" tag appears
 * only the first time the button is shown. This is tracked by a PlayerPrefs flag keyed on TAG_NEW
 * plus _uniqueID.
 */
using UnityEngine;

public class MenuButtonProgressActivator : MonoBehaviour
{
	[SerializeField] private int _indexOfSurvivalResultsToCheck;
	[SerializeField] private int _minSurvivalStars;
	[SerializeField] private int _minLevelToReach;

	[SerializeField]  private string _uniqueID;

	private const string TAG_NEW = "TAG_NEW";
	[SerializeField] private GameObject _tagNew;
	/// <summary>
	/// Reads true when no value is stored. Buttons with the same _uniqueID share one flag.
	/// </summary>
	public bool FirstTime
	{
		get { return PlayerPrefsX.GetBool(TAG_NEW + _uniqueID, true); }
		set
		{
			PlayerPrefsX.SetBool(TAG_NEW + _uniqueID, value);
		}
	}

	void Start ()
	{
		if (GameModel.GetStarsSurvivalLevel(_indexOfSurvivalResultsToCheck) >= _minSurvivalStars ||
		    GameModel.LevelUnlocked >= _minLevelToReach)
		{
			gameObject.SetActive(true);

			if (FirstTime)
			{
				_tagNew.SetActive(true);
				FirstTime = false;
			}
			else
			{
				_tagNew.SetActive(false);
			}
		}
		else
		{
			// An object set inactive here does not run Start again by itself, so the button stays
			// hidden for this scene.
			gameObject.SetActive(false);
		}
	}
	
	void Update ()
	{
		
	}
}
