/*
 * Covers the multiplayer panel's store and match setup, plus the ad, review and more-apps
 * behaviour on menu start. OpenShop loads Menu and opens the multiplayer panel, which shows coins
 * and the chosen colour and hat, so calling it again shows what a purchase left stored. The
 * Previous and Next buttons cycle colours, hats and maps and wrap at both ends. The ad test resets
 * private static flags by reflection so that initialisation and caching can be seen from a clean
 * start, and it counts log lines to follow which network shows each interstitial.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using FoodFactoryAnimations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    static void OpenShop()
    {
        Load("Menu");
        Wait(0.1f);
        Click("Multiplayer");
        Wait(0.1f);
    }

    static void Clicks(params string[] names) { foreach (string name in names) Click(name); }
    static string Sprite(string name) { return Get<Image>(name).sprite.name; }
    /// <summary>
    /// Each call counts as one survival game over toward the interstitial cadence.
    /// </summary>
    static void GameOvers(int n) { for (int i = 0; i < n; i++) InterstitialIntegration.ShowInterstialGameOverSurvival(); }
    static FieldInfo Hidden(System.Type type, string name) { return type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic); }

    [Fact]
    public void ShopPreviewsBuysAndSelectsColoursAndHats()
    {
        GameModel.Coins = 600;
        OpenShop();
        Assert.Equal("600", Text("CoinsText"));
        Assert.Same(Get<Button>("NextColor"), Button.selected);
        // Two steps back from colour 0 wrap past colour 7 to colour 6, priced 500. Buying it from
        // 600 coins leaves 100 and selects it.
        Clicks("PreviousColor", "PreviousColor");
        Assert.Equal(("Color6", "500", "Color6"), (Sprite("ColorImage"), Text("ColorPrice"), Get<Renderer>("Body").sharedMaterial.name));
        Click("ColorBuy");
        Assert.Equal((100, 6, "100"), (GameModel.Coins, StoreRegistry.PlayerMaterialIndex, Text("CoinsText")));
        Assert.True(Active("ColorSelected"));
        // Two steps forward return to the owned colour 0, and Select makes it current.
        Clicks("NextColor", "NextColor", "ColorSelect");
        Assert.Equal(0, StoreRegistry.PlayerMaterialIndex);
        Assert.True(Active("ColorSelected"));

        // Three steps back from hat 0 reach hat 5, priced 100 and previewed as one clone in
        // HatContainer. Buying it spends the last 100 coins.
        Clicks("PreviousHat", "PreviousHat", "PreviousHat");
        Wait(0.1f);
        Transform hats = Find("HatContainer").transform;
        Assert.Equal(("Hat5", "100", 1, "Hat5(Clone)"), (Sprite("HatImage"), Text("HatPrice"), hats.childCount, hats.GetChild(0).name));
        Click("HatBuy");
        Assert.Equal((0, 5, "0"), (GameModel.Coins, StoreRegistry.PlayerHatlIndex, Text("CoinsText")));
        Assert.True(Active("HatSelected"));
    }

    [Fact]
    public void ColoursZeroToFiveStartOwnedShortCoinsChangeNothingPurchasesPersist()
    {
        GameModel.Coins = 499;
        OpenShop();
        var owned = new List<bool>();
        var prices = new List<string>();
        // Steps through all eight colours and hats. Colours 0 to 5 show no Buy button, every hat
        // shows one, and eight steps wrap back to index 0.
        for (int i = 0; i < 8; i++)
        {
            owned.Add(!Active("ColorBuy"));
            prices.Add(Text("ColorPrice"));
            Assert.True(Active("HatBuy"));
            Clicks("NextColor", "NextHat");
        }
        Assert.Equal(new[] { true, true, true, true, true, true, false, false }, owned);
        Assert.Equal(new[] { "0", "0", "0", "0", "0", "100", "500", "1200" }, prices);
        Assert.Equal(("Color0", "Hat0"), (Sprite("ColorImage"), Sprite("HatImage")));

        // With 499 coins, colour 6 at 500 fails with a notice, and hat 6 fails too. Neither the
        // coins nor the selections change.
        Clicks("PreviousColor", "PreviousColor", "ColorBuy");
        Assert.Equal(("Not enough coins :(", true), (Text("NotificationText"), Active("NotificationCoins")));
        Clicks("NotificationOk", "PreviousHat", "PreviousHat", "HatBuy");
        Assert.True(Active("NotificationVisuals"));
        Assert.Equal((499, 0, 0), (GameModel.Coins, StoreRegistry.PlayerMaterialIndex, StoreRegistry.PlayerHatlIndex));
        Assert.True(Active("ColorBuy") && Active("HatBuy"));

        // At exactly 500 the hat purchase succeeds. Reopening the shop shows 0 coins and hat 6
        // still selected.
        GameModel.Coins = 500;
        Click("HatBuy");
        OpenShop();
        Assert.Equal(("0", "Hat6", true), (Text("CoinsText"), Sprite("HatImage"), Active("HatSelected")));
    }

    [Fact]
    public void ColourSixScrollsTwoTexturesOtherColoursRemoveTheScrollers()
    {
        OpenShop();
        // Colour 6 adds two AnimatedUVs per part, one for each material, scrolling in opposite
        // diagonals at 0.1 a second, so after one second the offsets read 0.1 and −0.1. Moving on
        // to colour 7 removes every scroller.
        Clicks("PreviousColor", "PreviousColor");
        Wait(1);
        foreach (string part in new[] { "Head", "Body" })
        {
            AnimatedUVs[] uvs = Find(part).GetComponents<AnimatedUVs>();
            Assert.Equal(new[] { (new Vector2(0.1f, 0.1f), 0), (new Vector2(-0.1f, -0.1f), 1) }, uvs.Select(u => (u.uvAnimationRate, u.materialIndex)));
            Assert.Equal(new[] { "Color6", "Color6b" }, Get<Renderer>(part).materials.Select(m => m.name));
        }
        Material[] six = Get<Renderer>("Body").materials;
        Assert.Equal(0.1f, six[0].GetTextureOffset("_MainTex").y, 3);
        Assert.Equal(-0.1f, six[1].GetTextureOffset("_MainTex").x, 3);

        Click("NextColor");
        Wait(0.1f);
        Assert.Empty(Find("Stickman3D").GetComponentsInChildren<AnimatedUVs>());
    }

    [Fact]
    public void CoinPacksAddCoinsCloseThePopupAndNoticeAndRefreshTheText()
    {
        OpenShop();
        // Colour 7's price raises the not-enough-coins notice. Its second pack sets the balance to
        // 9000 and closes the notice. Pack 0 adds 500 and pack 1 adds 4500, each closing the
        // popup, and PopupOk closes it without a purchase.
        Clicks("PreviousColor", "ColorBuy", "NoticeBuyCoins2");
        Assert.Equal(("9000", false), (Text("CoinsText"), Active("NotificationVisuals")));
        Click("GetCoins");
        Assert.True(Active("IAPPopupVisuals"));
        Click("BuyCoins0");
        Assert.Equal(("9500", false), (Text("CoinsText"), Active("IAPPopupVisuals")));
        Clicks("GetCoins", "BuyCoins1", "GetCoins", "PopupOk");
        Assert.Equal(("14000", false), (Text("CoinsText"), Active("IAPPopupVisuals")));
    }

    [Fact]
    public void MatchSetupShowsDefaultsWrapsMapsAndReadsSettingsBack()
    {
        OpenShop();
        Click("CreateGame");
        Wait(0.1f);
        // The form opens with four players, map cycling and bots on, and map 0. Previous wraps to
        // map 3, and two Next clicks then land on map 1.
        Assert.Equal(("4", true, true, "Map0"), (Get<InputField>("MaxPlayers").text, Get<Toggle>("CycleMaps").isOn, Get<Toggle>("AddBots").isOn, Sprite("MapImage")));
        Click("PreviousMap");
        Assert.Equal("Map3", Sprite("MapImage"));
        Clicks("NextMap", "NextMap", "AddBots");
        // Typed text is parsed into Info.MaxPlayers, and text that is not a number gives 0.
        // Reopening the form shows the stored settings: 0 players, bots off, map 1.
        Program.Run(new[] { "type", "MaxPlayers" }, "6");
        var info = UIMultiplayerCreateGame.Info;
        Assert.Equal((1, 6, true, false), (info.MapIndex, info.MaxPlayers, info.CycleMaps, info.AddBots));
        Program.Run(new[] { "type", "MaxPlayers" }, "abc");
        Assert.Equal(0, info.MaxPlayers);

        OpenShop();
        Click("CreateGame");
        Wait(0.1f);
        Assert.Equal(("0", false, "Map1"), (Get<InputField>("MaxPlayers").text, Get<Toggle>("AddBots").isOn, Sprite("MapImage")));
    }

    [Fact]
    public void AdsInitOnceCacheAndShowEveryThirdGameOverFromTheRightNetwork()
    {
        // Clearing the hidden init, ready and cache state makes the first menu load initialise ads
        // and cache both networks. The second load must not repeat this.
        Hidden(typeof(InterstitialIntegration), "_inited").SetValue(null, false);
        Hidden(typeof(AppLovin), "_ready").SetValue(null, false);
        ((HashSet<CBLocation>)Hidden(typeof(Chartboost), "_cached").GetValue(null)).Clear();
        Load("Menu");
        Wait(0.1f);
        Load("Menu");
        Wait(0.1f);
        Assert.Equal((1, 1), (Count("ADS inited"), Count("Chartboost created")));
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default) && AppLovin.HasPreloadedInterstitial());

        // Game overs one and two show nothing, and the third shows the AppLovin ad. With IsAmazon
        // set, the next third goes to Chartboost. Once AppLovin is no longer ready, a recached
        // Chartboost ad is shown even without the flag.
        GameOvers(2);
        Assert.Equal((2, false), (Count("Don't display Interstitial"), Printed("interstitial shown")));
        GameOvers(1);
        Assert.Equal((1, 0), (Count("AppLovin interstitial shown"), Count("Chartboost interstitial shown")));
        GameModel.IsAmazon = true;
        try { GameOvers(3); }
        finally { GameModel.IsAmazon = false; }
        Assert.Equal((1, 1), (Count("AppLovin interstitial shown"), Count("Chartboost interstitial shown")));

        Find("InterstitialIntegration").SendMessage("CacheInterstitialChartboost");
        Hidden(typeof(AppLovin), "_ready").SetValue(null, false);
        GameOvers(3);
        Assert.Equal(2, Count("Chartboost interstitial shown"));
    }

    [Fact]
    public void ReviewPromptOnMenuStartNamesTheStore()
    {
        Load("Menu");
        Wait(0.1f);
        Assert.True(Printed("review in Google Play"));
        // The prompt names the store from IsAmazon. The finally block restores the flag even if
        // the load throws, because the flag is static and later tests share it.
        GameModel.IsAmazon = true;
        try { Load("Menu"); Wait(0.1f); }
        finally { GameModel.IsAmazon = false; }
        Assert.True(Printed("review in Amazon"));
        Assert.Equal(2, Count("Review prompt"));
    }

    [Fact]
    public void MoreAppsShowsAfterThreeLoadsWithALevelUnlockedMerchOpensItsLink()
    {
        // The button is hidden on the first four checks and appears only after the fourth load. It
        // disappears again when no level is unlocked, even though the load counter has kept
        // rising.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(Active("MoreApps"));
            Load("Menu");
            Wait(0.1f);
        }
        Click("MoreApps");
        Assert.True(Printed("OpenURL market://details?id=com.garderen.stickman.zombie.war"));
        // The merch button chooses its sprite from its private index, and the link it opens
        // depends on that same index.
        int index = Field<int>(Get<MerchButton>("Merch"), "index");
        Assert.Equal("Merch" + index, Sprite("Merch"));
        Click("Merch");
        Assert.True(Printed("OpenURL https://shop.example/" + (index == 0 ? "shirt" : "mug")));

        GameModel.LevelUnlocked = 0;
        Load("Menu");
        Wait(0.1f);
        Assert.False(Active("MoreApps"));
    }
}
