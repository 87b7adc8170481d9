/*
 * Adds a coin pack's amount to GameModel.Coins when a purchase is reported, then raises the static
 * OnPurchaseEnd event for any listeners.
 */
using UnityEngine;

public class IAPIntegration : MonoBehaviour {
	// Use this for initialization
    private int[] _coinsAmounts;
	void Start () {
        // Indexes 0 to 2 select the three packs; Start must run before OnBuyCoins, and any other
        // index throws.
        _coinsAmounts = new[] { 500, 4500, 9000 };
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnBuyCoins(int iapIndex)
    {
        GameModel.Coins += _coinsAmounts[iapIndex];
        OnPurchaseEndInvoke();
    }

    public delegate void IAPAction();

    public static event IAPAction OnPurchaseEnd;

    public static void OnPurchaseEndInvoke()
    {
        if (OnPurchaseEnd != null)
            OnPurchaseEnd();
    }
}
