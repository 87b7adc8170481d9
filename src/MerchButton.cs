/*
 * Shows a randomly picked merch sprite on its button and, when pressed, logs the pick to Flurry
 * and opens the store link with the same index.
 */
using UnityEngine;
using UnityEngine.UI;


public class MerchButton : MonoBehaviour
{
    public static int _levelLoadCounter = 0;

	#region MERCH_BUTTON
    private bool _forceShow;
    public static bool IsActive = false;
	[SerializeField]
	private GameObject _buttonGO;
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Sprite[] _sprites;
	

	[SerializeField]
	private string[] _storeLinks;
	#endregion
    // Use this for initialization
	public static MerchButton Instance = null;
	int index;
    void Start()
    {
        _levelLoadCounter++;

        // The index picks from _sprites and _storeLinks alike, so _storeLinks needs at least as
        // many entries as _sprites.
        index = Random.Range(0, _sprites.Length);
            _image.sprite = _sprites[index];
            IsActive = true;
        
        Instance = this;
    }

    public void OnPressMerch()
    {
        Prime31.FlurryAnalytics.logEvent("OnPress Merch " + index);

		Application.OpenURL(_storeLinks[index]);
    }


	public void SetButtonActive(bool isActive)
    {
		_buttonGO.SetActive(isActive);
    }
}
