/*
 * Shows a More Apps button with a random sprite once a level is unlocked and enough scene starts
 * have passed, otherwise hides it; pressing logs to Flurry and opens one fixed store page.
 */
using UnityEngine;
using UnityEngine.UI;


public class MoreAppsButton : MonoBehaviour
{
    public static int _levelLoadCounter = 0;

	#region APPS_BUTTON
    private bool _forceShow;
    public static bool IsActive = false;
	[SerializeField]
	private GameObject _buttonGO;
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Sprite[] _sprites;
	#endregion
    // Use this for initialization
	public static MoreAppsButton Instance = null;
    void Start()
    {
        _levelLoadCounter++;

        // && binds tighter than ||, so _forceShow alone shows the button. The static counter spans
        // scene loads: with LevelUnlocked 1, the fourth Start gives 4 > 3 and shows.
        if (GameModel.LevelUnlocked > 0&&_levelLoadCounter>3 || _forceShow)
        {
            int tempRand = Random.Range(0, _sprites.Length);
            _image.sprite = _sprites[tempRand];
            IsActive = true;
        }
        else
        {
			_buttonGO.SetActive(false);
            IsActive = false;
        }
        
        Instance = this;
    }

    public void OnPressMoreApps()
    {
        Prime31.FlurryAnalytics.logEvent("OnPressMoreApps");

		Application.OpenURL("market://details?id=com.garderen.stickman.zombie.war");
    }


	public void SetButtonActive(bool isActive)
    {
		_buttonGO.SetActive(isActive);
    }
}
