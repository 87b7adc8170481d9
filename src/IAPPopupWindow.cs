/*
 * Popup that ShowPopup opens; its OK button or an IAPIntegration purchase end hides it.
 */
using UnityEngine;

public class IAPPopupWindow : MonoBehaviour
{
    public static IAPPopupWindow Instance = null;

    [SerializeField]
    private GameObject _visuals;

    private void OnEnable()
    {
        IAPIntegration.OnPurchaseEnd += OnButtonOk;
    }

    private void OnDisable()
    {
        IAPIntegration.OnPurchaseEnd -= OnButtonOk;
    }
	
	private void Start()
	{
        // Instance is assigned only here, so it stays null until Start runs, and the last copy to
        // start replaces any earlier one.
        Instance = this;
        _visuals.SetActive(false);
	}
	
	private void Update()
	{
		
	}

    public void OnButtonOk()
    {
        _visuals.SetActive(false);
    }

    public void ShowPopup()
    {
        _visuals.SetActive(true);
    }
}
