/*
 * Sets up the Chartboost and AppLovin interstitial SDKs once per process and decides when
 * interstitials appear. The first Start picks one account set, partner or own, for either the
 * Amazon or the Google Play build, and stores it in static fields. Every Start then asks both SDKs
 * to cache an ad. The static Show methods count their calls and only show on every second or third
 * one. When they do show, they prefer a preloaded AppLovin ad outside Amazon builds and fall back
 * to a cached Chartboost ad.
 */
using UnityEngine;
using ChartboostSDK;
using System;
using Prime31;

public class InterstitialIntegration : MonoBehaviour
{
    /// <summary>
    /// Static, so the account chosen by the first Start holds for every later scene and for the
    /// static Show methods.
    /// </summary>
    private static string APPLOVIN_APP_ID = string.Empty;
    private static string UNITY_ADS_ID = string.Empty;
    private static string NAME = string.Empty;

	#region CHARTBOOST_ACCOUNTS
	private static string CHARTBOOST_INTERSTITIAL_UNIT_ID = string.Empty;
	private static string CHARTBOOST_APP_ID = string.Empty; 
	private static string CHARTBOOST_APP_SIGNATURE = string.Empty;
	
    private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_TELVOTRO = "YOUR_CHARTBOOST_INTERSTITIAL_UNIT_ID";
    private const string CHARTBOOST_APP_ID_TELVOTRO = "YOUR_CHARTBOOST_APP_ID";
    private const string CHARTBOOST_APP_SIGNATURE_TELVOTRO = "YOUR_CHARTBOOST_APP_SIGNATURE";
	
    private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_PARTNER = "YOUR_PARTNER_CHARTBOOST_INTERSTITIAL_UNIT_ID";
    private const string CHARTBOOST_APP_ID_PARTNER = "YOUR_PARTNER_CHARTBOOST_APP_ID";
    private const string CHARTBOOST_APP_SIGNATURE_PARTNER = "YOUR_PARTNER_CHARTBOOST_APP_SIGNATURE";
	
    private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_TELVOTRO_AMAZON = "";
    private const string CHARTBOOST_APP_ID_TELVOTRO_AMAZON = "YOUR_AMAZON_CHARTBOOST_APP_ID";
    private const string CHARTBOOST_APP_SIGNATURE_TELVOTRO_AMAZON = "YOUR_AMAZON_CHARTBOOST_APP_SIGNATURE";
	
    private const string CHARTBOOST_INTERSTITIAL_UNIT_ID_PARTNER_AMAZON = "";
    private const string CHARTBOOST_APP_ID_PARTNER_AMAZON = "YOUR_PARTNER_AMAZON_CHARTBOOST_APP_ID";
    private const string CHARTBOOST_APP_SIGNATURE_PARTNER_AMAZON = "YOUR_PARTNER_AMAZON_CHARTBOOST_APP_SIGNATURE";
    private const string UNITY_ADS_ID_TELVOTRO = "";
	#endregion
	
    private const string UNITY_ADS_ID_OBTERO = "";
    private const string APPLOVIN_ADS_ID_TELVOTRO = "YOUR_APPLOVIN_SDK_KEY";
    private const string APPLOVIN_ADS_ID_PARTNER = "YOUR_PARTNER_APPLOVIN_SDK_KEY";


    /// <summary>
    /// Start reads this flag: when it is set, Start calls ShowInterstial and then clears it, so the
    /// request is used by one Start only.
    /// </summary>
    public static bool ReturnedFromGame = false;
    /// <summary>
    /// Only ShowInterstial writes this flag; it is true when a call passes the counter gate,
    /// whether or not an ad was actually cached.
    /// </summary>
    public static bool ShowingInterstitial = false;

    /// <summary>
    /// Start runs for each new instance, and this static guard keeps account selection and SDK
    /// creation to the first one.
    /// </summary>
    static bool _inited = false;

    /// <summary>
    /// Shared by ShowInterstial, ShowInterstialGameOverSurvival and ShowInterstialGameOverLevels,
    /// so calls to any of them advance one common count.
    /// </summary>
    private static int _adCounter = 0;
    /// <summary>
    /// Used only by ShowInterstialStartLevel, so start-of-level ads are counted apart from
    /// game-over ads.
    /// </summary>
    private static int _adCounterGameStart = 0;

    // Use this for initialization
    void Start()
    {
        // With NoAds set, Start skips SDK setup, caching and the ReturnedFromGame check.
        if (GameModel.NoAds)
            return;

        if (!_inited)
        {
            if (GameModel.IsAmazon)
            {
                // Random.value lies between 0 and 1, so about three sessions in ten use the
                // partner set. Amazon builds leave the interstitial unit id empty and do not
                // initialize AppLovin here.
                if (UnityEngine.Random.value <= 0.3f)
                {
                    CHARTBOOST_INTERSTITIAL_UNIT_ID = string.Empty;
                    CHARTBOOST_APP_ID = CHARTBOOST_APP_ID_PARTNER_AMAZON;
                    CHARTBOOST_APP_SIGNATURE = CHARTBOOST_APP_SIGNATURE_PARTNER_AMAZON;
                    NAME = "Garderen Studios Amazon";
                    APPLOVIN_APP_ID = APPLOVIN_ADS_ID_PARTNER;
                }
                else
                {
                    CHARTBOOST_INTERSTITIAL_UNIT_ID = string.Empty;
                    CHARTBOOST_APP_ID = CHARTBOOST_APP_ID_TELVOTRO_AMAZON;
                    CHARTBOOST_APP_SIGNATURE = CHARTBOOST_APP_SIGNATURE_TELVOTRO_AMAZON;
                    NAME = "Orchard Apps Amazon";
                    APPLOVIN_APP_ID = APPLOVIN_ADS_ID_TELVOTRO;
                }
            }
            else
            {
                AppLovin.InitializeSdk();

                if (UnityEngine.Random.value <= 0.3f)
                {
                    CHARTBOOST_INTERSTITIAL_UNIT_ID = CHARTBOOST_INTERSTITIAL_UNIT_ID_PARTNER;
                    CHARTBOOST_APP_ID = CHARTBOOST_APP_ID_PARTNER;
                    CHARTBOOST_APP_SIGNATURE = CHARTBOOST_APP_SIGNATURE_PARTNER;
                    UNITY_ADS_ID = string.Empty;
                    NAME = "Garderen Studios GooglePlay";
                    APPLOVIN_APP_ID = APPLOVIN_ADS_ID_PARTNER;
                }
                else
                {
                    CHARTBOOST_INTERSTITIAL_UNIT_ID = CHARTBOOST_INTERSTITIAL_UNIT_ID_TELVOTRO;
                    CHARTBOOST_APP_ID = CHARTBOOST_APP_ID_TELVOTRO;
                    CHARTBOOST_APP_SIGNATURE = CHARTBOOST_APP_SIGNATURE_TELVOTRO;
                    UNITY_ADS_ID = string.Empty;
                    NAME = "Orchard Apps GooglePlay";
                    APPLOVIN_APP_ID = APPLOVIN_ADS_ID_TELVOTRO;
                }
            }
            // Both stores create Chartboost, using whichever app id and signature the branch above
            // chose.
            Chartboost.CreateWithAppId(CHARTBOOST_APP_ID, CHARTBOOST_APP_SIGNATURE);

            _inited = true; 
            // AppLovin gets its SDK key only on non-Amazon builds running on a device; the editor
            // skips it.
            if (!GameModel.IsAmazon && !Application.isEditor)
            {
                AppLovin.InitializeSdk();
                AppLovin.SetSdkKey(APPLOVIN_APP_ID);
            }




            Debug.Log("ADS inited " + NAME);
        }

        // Runs on every Start, not only the first, so each new instance requests a fresh
        // Chartboost interstitial.
        Chartboost.cacheInterstitial(CBLocation.Default);
        if (!GameModel.IsAmazon && !Application.isEditor)
        {
            AppLovin.PreloadInterstitial();
        }
        
        if (ReturnedFromGame)
        {
            ShowInterstial();
            ReturnedFromGame = false;
        }
    }

    public void CacheInterstitialApplovin()
    {
        if (!Application.isEditor)
        {
            AppLovin.PreloadInterstitial();
        }
    }

    public void CacheInterstitialChartboost()
    {
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public void ShowInterstitialChartboost1()
    {
        ShowAdChartboost();
    }

    /// <summary>
    /// Shows only on every third call: the counter goes 1 and 2, which skip, then 3, which resets
    /// it to 0 and continues.
    /// </summary>
    public static void ShowInterstial()
    {
        _adCounter++;
        if (_adCounter > 2)
        {
            _adCounter = 0;
        }
        else
        {
            Debug.Log("ADS Don't display Interstitial");
            ShowingInterstitial = false;
            return;
        }

        ShowingInterstitial = true;

        Debug.Log("ShowInterstialGameOverSurvival");

        // AppLovin wins when it has a preloaded ad outside Amazon builds. Otherwise Chartboost is
        // used if cached. If neither is ready, nothing shows.
        bool hasCachedChartboost = Chartboost.hasInterstitial(CBLocation.Default);
        Debug.Log("hasCachedChartboost = " + hasCachedChartboost);

        bool hasCachedApplovin = false;
        if (!GameModel.IsAmazon)
        {
            hasCachedApplovin = AppLovin.HasPreloadedInterstitial();
        }
        Debug.Log("hasCachedApplovin = " + hasCachedApplovin);
        if (hasCachedApplovin && !GameModel.IsAmazon)
        {
            ShowApplovinAds();
        }
        else
            if (hasCachedChartboost)
            {
                ShowAdChartboost();
            }
    }

    public void ShowApplovin()
    {
        ShowApplovinAds();
    }

    public void ShowChartboost()
    {
        ShowAdChartboost();
    }

    /// <summary>
    /// Returns silently in the editor and on Amazon builds. After showing, it preloads the next
    /// AppLovin ad straight away.
    /// </summary>
    private static void ShowApplovinAds()
    {
        if (Application.isEditor)
            return;
        if (GameModel.IsAmazon)
            return;
        Debug.Log("ADS Show " + NAME+ " Applovin ad!");
        if (!Application.isEditor)
        {
            AppLovin.ShowInterstitial();
            AppLovin.PreloadInterstitial();
        }

    }

    /// <summary>
    /// Always logs, but only calls Chartboost on a device, so editor calls only write the log line.
    /// </summary>
    private static void ShowAdChartboost()
    {
        Debug.Log("ADS Show " + NAME+ " ChartboostAndroid!");
        if (!Application.isEditor)
        {
            Chartboost.showInterstitial(CBLocation.Default);
        }
    }

    //inters machine

    public static void ShowInterstialGameOverSurvival()
    {
        if (GameModel.NoAds)
            return;

        // Uses the same every-third-call gate on the shared counter as ShowInterstial, but it
        // leaves ShowingInterstitial alone. In the editor it falls through to ShowAdChartboost,
        // which there only logs.
        _adCounter++;
        if (_adCounter > 2)
        {
            _adCounter = 0;
        }
        else
        {
            Debug.Log("Don't display Interstitial");
            return;
        }

        bool hasCachedChartboost = Chartboost.hasInterstitial(CBLocation.Default);

        bool hasCachedApplovin = false;
        if (!GameModel.IsAmazon)
        {
            hasCachedApplovin = AppLovin.HasPreloadedInterstitial();
        }
        if (hasCachedApplovin && !GameModel.IsAmazon)
        {
            ShowApplovinAds();
        }
        else
            if (hasCachedChartboost || Application.isEditor)
            {
                ShowAdChartboost();
            }
    }

    public static void ShowInterstialStartLevel()
    {
        if (GameModel.NoAds)
            return;

        // The counter grows before the level check. Calls on levels below 5 still count, so the
        // first call from level 5 can already be the third and show.
        _adCounterGameStart++;

        if (GameModel.LevelIndex < 5)
            return;

        if (_adCounterGameStart > 2)
        {
            _adCounterGameStart = 0;
        }
        else
        {
            Debug.Log("Don't display Interstitial");
            return;
        }

        bool hasCachedChartboost = Chartboost.hasInterstitial(CBLocation.Default);

        bool hasCachedApplovin = false;
        if (!GameModel.IsAmazon)
        {
            hasCachedApplovin = AppLovin.HasPreloadedInterstitial();
        }
        if (hasCachedApplovin && !GameModel.IsAmazon)
        {
            ShowApplovinAds();
        }
        else
            if (hasCachedChartboost || Application.isEditor)
            {
                ShowAdChartboost();
            }
    }

    public static void ShowInterstialGameOverLevels()
    {
        if (GameModel.NoAds)
            return;

        _adCounter++;
        // Shows on every second call: 1 skips, 2 resets to 0 and shows.
        if (_adCounter > 1)
        {
            _adCounter = 0;
        }
        else
        {
            Debug.Log("Don't display Interstitial");
            return;
        }

        // Set once the counter gate passes, before any cache check, so it is true even when no ad
        // turns out to be ready.
        GameModel.GameLevelsShowedAdOnDeath = true;

        bool hasCachedChartboost = Chartboost.hasInterstitial(CBLocation.Default);

        bool hasCachedApplovin = false;
        // Unlike the other Show methods, this one also skips the AppLovin query in the editor,
        // leaving Chartboost as the only path there.
        if (!GameModel.IsAmazon && !Application.isEditor)
        {
            hasCachedApplovin = AppLovin.HasPreloadedInterstitial();
        }
        if (hasCachedApplovin && !GameModel.IsAmazon)
        {
            ShowApplovinAds();
        }
        else
            if (hasCachedChartboost || Application.isEditor)
            {
                ShowAdChartboost();
            }
    }
}
