/*
 * Message window: SetNotification shows text alone, and SetNotificationCoinsIAP also shows the
 * coin purchase section. The OK button or an IAPIntegration purchase end hides the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationWindow : MonoBehaviour
{
    public static NotificationWindow Instance = null;

    [SerializeField]
    private GameObject _visuals;

    [SerializeField]
    private GameObject _coinsIAP;

    [SerializeField]
    private Text _notificationText;

    private void OnEnable()
    {
        IAPIntegration.OnPurchaseEnd += OnButtonOk;
    }

    private void OnDisable()
    {
        IAPIntegration.OnPurchaseEnd -= OnButtonOk;
    }
	
	void Start()
	{
        // Both parts start hidden; Instance is set only here, so calls made before Start cannot
        // reach it.
        Instance = this;
        _visuals.SetActive(false);
        _coinsIAP.SetActive(false);
	}

	void Update()
	{
	}

    public void SetNotification(string text)
    {
        _visuals.SetActive(true);
        _coinsIAP.SetActive(false);
        _notificationText.text = text;
    }

    public void SetNotificationCoinsIAP(string text)
    {
        _visuals.SetActive(true);
        _coinsIAP.SetActive(true);
        _notificationText.text = text;
    }

    public void OnButtonOk()
    {
        _visuals.SetActive(false);
    }
}
