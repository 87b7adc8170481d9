/*
 * Stand-ins for the plug-ins src/ calls: Flurry analytics and the Etcetera review prompt (Prime31),
 * the PlayerPrefsX bool helper, the Chartboost and AppLovin ad networks, and the touch joystick
 * (ETCInput, ETCJoystick). Analytics and ads print what they are asked; no ad is ever served for
 * real, and caching or preloading makes one ad ready that showing uses up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public static class FlurryAnalytics
    {
        public static void startSession(string apiKey, bool enableCrashReporting)
        {
            StandIn.Print("Flurry session " + apiKey);
        }

        public static void logEvent(string eventName) { StandIn.Print("Flurry event " + eventName); }
        public static void logEvent(string eventName, bool isTimed) { logEvent(eventName); }

        public static void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            logEvent(eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }

    public static class EtceteraAndroid
    {
        public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
        {
            StandIn.Print("Review prompt \"" + title + "\" \"" + message + "\"");
        }
    }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        private readonly string _name;

        private CBLocation(string name) { _name = name; }
        public override string ToString() { return _name; }
    }

    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> _cached = new HashSet<CBLocation>();

        public static void CreateWithAppId(string appId, string appSignature) { StandIn.Print("Chartboost created " + appId); }
        public static void cacheInterstitial(CBLocation location) { _cached.Add(location); }
        public static bool hasInterstitial(CBLocation location) { return _cached.Contains(location); }

        public static void showInterstitial(CBLocation location)
        {
            StandIn.Print(_cached.Remove(location) ? "Chartboost interstitial shown" : "Chartboost has no interstitial");
        }
    }
}

public static class AppLovin
{
    private static bool _ready;

    public static void InitializeSdk() { StandIn.Print("AppLovin initialized"); }
    public static void SetSdkKey(string sdkKey) { StandIn.Print("AppLovin key " + sdkKey); }
    public static void PreloadInterstitial() { _ready = true; }
    public static bool HasPreloadedInterstitial() { return _ready; }

    public static void ShowInterstitial()
    {
        StandIn.Print(_ready ? "AppLovin interstitial shown" : "AppLovin has no interstitial");
        _ready = false;
    }
}

/// <summary>A bool kept in PlayerPrefs as 1 or 0.</summary>
public static class PlayerPrefsX
{
    public static bool GetBool(string name, bool defaultValue) { return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1; }
    public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }
}

/// <summary>The touch joystick's axes: the values the start program set (0 if none).</summary>
public static class ETCInput
{
    private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName)
    {
        float value;
        return _axes.TryGetValue(axisName, out value) ? value : 0;
    }

    public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
}

public class ETCJoystick : MonoBehaviour { }
