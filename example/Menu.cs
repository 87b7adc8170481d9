/*
 * The "Menu" scene, built in code as Unity's scene loading would: the main menu with its panels,
 * level and survival buttons, the colour and hat shop with its preview stickman, match setup,
 * notices, coin popup, ads, review, more-apps and merch buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Menu
{
    public static void Build()
    {
        Obj("Main Camera", null, 0, 1, -10, "MainCamera").Add<Camera>();
        Obj("InterstitialIntegration").Add<InterstitialIntegration>();
        Obj("Review").Add<Review>();
        var iap = Obj("IAPIntegration").Add<IAPIntegration>();
        var controllerGo = Obj("MainMenuController");
        var canvas = Obj("Canvas");

        // The preview stickman, which the shop dresses.
        var stickman = Obj("Stickman3D", null, 3, 0, 0);
        var head = Obj("Head", stickman).Add<Renderer>();
        var body = Obj("Body", stickman).Add<Renderer>();
        head.gameObject.Add<SetSortingOrder>(new { _setSortingOrderLayer = 2 });
        stickman.Add<StickmanCustomizationVisuals>(new { _renderers = new[] { head, body }, _hatContainer = Obj("HatContainer", stickman, 0, 2).transform });
        stickman.Add<Animator>();
        stickman.Add<AnimationActivator>();
        var eyes = Obj("Eyes", stickman);
        var blinks = new[] { Eye(eyes, "EyeLeft"), Eye(eyes, "EyeRight") };
        eyes.Add<BlinksImageSequence.BlinksImageSequenceController>(new { _blinks = blinks, _maxInterval = 4f });
        var weaponsView = Assets.Rig(stickman, false);
        var earth = Obj("Earth3D", null, -3, 0, 0);
        earth.Add<Rotate>(new { _vector = new Vector3(0, 10, 0) });
        var clouds = new Material("Clouds");
        Obj("Clouds", earth).Add<Renderer>().material = clouds;
        earth.Add<FoodFactoryAnimations.AnimatedUVs>(new { uvAnimationRate = new Vector2(0.05f, 0), _material = clouds });

        MainMenuController menu = null;
        var main = Obj("MainPanel", canvas);
        Button(main, "Levels", () => menu.OnButtonLevels());
        Button(main, "Multiplayer", () => menu.SetMultiplayerUI());
        Button(main, "Version", () => menu.OnButtonVersion());
        var versionText = Label(main, "VersionText");
        MoreAppsButton moreAppsButton = null;
        var moreApps = Button(main, "MoreApps", () => moreAppsButton.OnPressMoreApps());
        moreAppsButton = moreApps.Add<MoreAppsButton>(new { _buttonGO = moreApps, _image = moreApps.GetComponent<Image>(), _sprites = Sprites("App", 3) });
        MerchButton merchButton = null;
        var merch = Button(main, "Merch", () => merchButton.OnPressMerch());
        merchButton = merch.Add<MerchButton>(new { _buttonGO = merch, _image = merch.GetComponent<Image>(), _sprites = Sprites("Merch", 2), _storeLinks = new[] { "https://shop.example/shirt", "https://shop.example/mug" } });

        var levels = Obj("LevelsPanel", canvas);
        var content = new GameObject("LevelsContent", typeof(RectTransform));
        content.transform.SetParent(levels.transform);
        var marker = Obj("Marker", levels, 0, 0);
        var buttons = new Transform[GameModel.LevelIndexMax];
        for (int i = 1; i <= GameModel.LevelIndexMax; i++)
        {
            int level = i;
            var button = Button(content, "Level" + i, () => menu.OnButtonLoadLevel(level));
            button.transform.localPosition = new Vector3(0, -5 * i, 0);
            button.Add<LevelButton>(new { _levelIndex = i });
            buttons[i - 1] = button.transform;
        }
        Sprite starFull = new Sprite("StarFull"), starEmpty = new Sprite("StarEmpty");
        for (int i = 0; i < 6; i++)
        {
            int index = i;
            var survival = Button(levels, "Survival" + i, () => menu.OnButtonSurvival(index));
            survival.Add<MenuButtonSurvivalGame>(new { _survivalLevelIndex = i, _stars = Stars(survival, "Star"), _starFull = starFull, _starEmpty = starEmpty });
            if (i > 0)
            {
                survival.Add<MenuButtonProgressActivator>(new { _indexOfSurvivalResultsToCheck = i - 1, _minSurvivalStars = 1, _minLevelToReach = 4 * i, _uniqueID = "Survival" + i, _tagNew = Obj("New", survival) });
            }
        }
        Button(levels, "LevelsBack", () => menu.SetUIMainMenu());
        var scroll = levels.Add<ScrollRect>(new { content = (RectTransform)content.transform });

        var loading = Obj("LoadingPanel", canvas);
        Label(loading, "LoadingText").text = "Loading...";

        var shop = Obj("MultiplayerPanel", canvas);
        UIMultiplayer ui = null;
        Button(shop, "PreviousColor", () => ui.OnButtonPreviousColor());
        var nextColor = Button(shop, "NextColor", () => ui.OnButtonNextColor());
        Button(shop, "PreviousHat", () => ui.OnButtonPreviousHat());
        Button(shop, "NextHat", () => ui.OnButtonNextHat());
        Button(shop, "GetCoins", () => ui.OnButtonIapCoinsPopup());
        Button(shop, "CreateGame", () => menu.SetMultiplayerUICreateGame());
        Button(shop, "ShopBack", () => menu.SetUIMainMenu());
        var materials = new Material[Assets.Colors];
        for (int i = 0; i < materials.Length; i++) materials[i] = new Material("Color" + i);
        ui = shop.Add<UIMultiplayer>(new
        {
            _playerMaterials = materials,
            _colorSprites = Sprites("Color", Assets.Colors),
            _hatSprites = Sprites("Hat", Assets.Colors),
            _uiColorImage = Img(shop, "ColorImage"),
            _uiHatImage = Img(shop, "HatImage"),
            _coinsText = Label(shop, "CoinsText"),
            _buttonColorSelect = Button(shop, "ColorSelect", () => ui.OnButtonColor()),
            _buttonColorSelected = Button(shop, "ColorSelected", () => ui.OnButtonColor()),
            _buttonColorBuy = Button(shop, "ColorBuy", () => ui.OnButtonColor()),
            _colorPriceText = Label(shop, "ColorPrice"),
            _hatPriceText = Label(shop, "HatPrice"),
            _buttonHatSelect = Button(shop, "HatSelect", () => ui.OnButtonHat()),
            _buttonHatSelected = Button(shop, "HatSelected", () => ui.OnButtonHat()),
            _buttonHatBuy = Button(shop, "HatBuy", () => ui.OnButtonHat()),
        });
        shop.Add<SelectUIButton>(new { _button = nextColor.GetComponent<Button>() });

        var create = Obj("CreateGamePanel", canvas);
        UIMultiplayerCreateGame setup = null;
        var maxPlayers = Obj("MaxPlayers", create).Add<InputField>();
        maxPlayers.onEndEdit.AddListener(text => setup.OnInputSettings());
        var cycleMaps = Obj("CycleMaps", create).Add<Toggle>();
        cycleMaps.onValueChanged.AddListener(on => setup.OnInputSettings());
        var bots = Obj("AddBots", create).Add<Toggle>();
        bots.onValueChanged.AddListener(on => setup.OnInputSettings());
        Button(create, "PreviousMap", () => setup.OnButtonPreviousMap());
        Button(create, "NextMap", () => setup.OnButtonNextMap());
        Button(create, "StartGame", () => setup.OnButtonStartGame());
        Button(create, "CreateGameBack", () => menu.SetMultiplayerUI());
        setup = create.Add<UIMultiplayerCreateGame>(new
        {
            _inputFieldMaxPlayers = maxPlayers,
            _cycleMapsToggle = cycleMaps,
            _useBotsToggle = bots,
            _locationImages = Sprites("Map", 4),
            _locationImage = Img(create, "MapImage"),
        });

        var notice = Obj("NotificationWindow", canvas);
        var noticeVisuals = Obj("NotificationVisuals", notice);
        var noticeCoins = Obj("NotificationCoins", noticeVisuals);
        NotificationWindow window = null;
        Button(noticeVisuals, "NotificationOk", () => window.OnButtonOk());
        window = notice.Add<NotificationWindow>(new { _visuals = noticeVisuals, _coinsIAP = noticeCoins, _notificationText = Label(noticeVisuals, "NotificationText") });
        var popup = Obj("IAPPopupWindow", canvas);
        var popupVisuals = Obj("IAPPopupVisuals", popup);
        for (int i = 0; i < 3; i++)
        {
            int pack = i;
            Button(noticeCoins, "NoticeBuyCoins" + i, () => iap.OnBuyCoins(pack));
            Button(popupVisuals, "BuyCoins" + i, () => iap.OnBuyCoins(pack));
        }
        IAPPopupWindow coinsPopup = null;
        Button(popupVisuals, "PopupOk", () => coinsPopup.OnButtonOk());
        coinsPopup = popup.Add<IAPPopupWindow>(new { _visuals = popupVisuals });

        menu = controllerGo.Add<MainMenuController>(new
        {
            _mainMenuUI = main,
            _levelsUI = levels,
            _loadingUI = loading,
            _mainMenuAnimator = main.Add<Animator>(),
            _scrollRect = scroll,
            _weaponsView = weaponsView,
            _middleScreenPos = marker.transform,
            _buttons = buttons,
            _textVersion = versionText,
            _multiplayerUI = shop,
            _stickman3D = stickman,
            _earth3D = earth,
            _multiplayerUICreateGame = create,
        });
        foreach (GameObject panel in new[] { levels, loading, shop, create })
        {
            panel.SetActive(false);
        }
    }

    private static BlinksImageSequence.BlinkImageSequenceEye Eye(GameObject parent, string name)
    {
        var eye = Obj(name, parent);
        eye.Add<Renderer>().material = new Material(name);
        var frames = new[] { new Texture("EyeOpen"), new Texture("EyeHalf"), new Texture("EyeClosed") };
        return eye.Add<BlinksImageSequence.BlinkImageSequenceEye>(new { _eyeAnimationSequence = frames, _timePerFrame = 0.1f });
    }
}
