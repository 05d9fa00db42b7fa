using BelteLio.Ads;
using MiniGamesHall;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene files of the game, as builders for the stand-in engine: "_Init" (start-up) and
/// "Hall". Objects, children, components and field values are what the scripts look up and the
/// scene files set; no game logic is here. Components are added in the order their Awake must
/// run (the engine wakes a scene's components in the order they were added).
/// </summary>
public static class Scenes
{
    /// <summary>Hall game buttons (UIHall and HallUIController look both 2048 names up) and their labels.</summary>
    private static readonly string[,] Games =
    {
        { "ButtonJump", "Jump" }, { "ButtonTower", "Tower" }, { "ButtonTYT", "TYT" },
        { "Button2048", "2048" }, { "ButtonGame2048", "2048" }, { "ButtonKnife", "Knife" },
        { "ButtonStar", "Star" }, { "ButtonPuzzleBall", "Puzzle Ball" }, { "ButtonSnake", "Snake" },
        { "ButtonTQWZ", "Ball King" },
    };

    /// <summary>
    /// Registers the builders of "_Init", "Hall" and the games' scenes (E_SceneType); other scene
    /// names load empty.
    /// </summary>
    public static void Register()
    {
        foreach (string game in System.Enum.GetNames(typeof(E_SceneType)))
        {
            EngineHost.RegisterScene(game, BuildGame);
        }
        EngineHost.RegisterScene("_Init", BuildInit);
        EngineHost.RegisterScene("Hall", BuildHall);
    }

    /// <summary>A game's scene: only its home button (HomeBtn), the game itself is not here.</summary>
    public static void BuildGame()
    {
        Button home = Btn(new GameObject("Game"), "HomeBtn", "Home");
        home.onClick.AddListener(home.gameObject.AddComponent<HomeBtn>().OnBtnHomeClick);
    }

    /// <summary>
    /// The first scene: StartGame with the GameManager prefab, the "Camera" with Login, and
    /// GotoHall, which asks the version server and goes to the hall.
    /// </summary>
    public static void BuildInit()
    {
        GameObject eventMgr = EngineHost.NewPrefab("EventMgr");

        GameObject quitPanel = EngineHost.NewPrefab("QuitGamePanel");
        quitPanel.AddComponent<Image>();
        quitPanel.AddComponent<Button>();
        GameObject bg = Child(quitPanel, "BG");
        bg.AddComponent<Image>();
        Label(bg, "Text", "确定退出游戏吗？");
        Btn(bg, "Back", "返回");
        Btn(bg, "Quit", "退出");
        quitPanel.AddComponent<QuitGamePanel>();

        GameObject manager = EngineHost.NewPrefab("GameManager");
        Image fadeImage = Child(manager, "Fader").AddComponent<Image>();
        fadeImage.color = new Color(0f, 0f, 0f, 0f);
        Text adsLog = Label(manager, "AdsLog", "");
        // AdsManager comes first: its Start makes the ads that GameMgr's Start shows the banner with.
        AdsManager ads = manager.AddComponent<AdsManager>();
        ads.text = adsLog;
        ads.text2 = adsLog;
        manager.AddComponent<GameMgr>().GoEventMgr = eventMgr;
        manager.AddComponent<ScreenFader>().fadeImage = fadeImage;
        manager.AddComponent<LoadAdsFinished>();
        manager.AddComponent<AdmobIntAds>();
        manager.AddComponent<SDKManager>().QuitPanelPrefab = quitPanel;

        new GameObject("StartGame").AddComponent<StartGame>().GameManagerPrefab = manager;

        GameObject camera = new GameObject("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameObject canvas = Child(camera, "Canvas");
        canvas.AddComponent<Canvas>();
        Btn(canvas, "ButtonLogin", "登录");
        Btn(canvas, "ButtonFaceBookLogin", "Facebook");
        camera.AddComponent<Login>();

        new GameObject("GotoHall").AddComponent<GotoHall>();
    }

    /// <summary>The hall: the UIHall canvas with the game list, its panels and the privacy view.</summary>
    public static void BuildHall()
    {
        GameObject hall = new GameObject("UIHall");
        Canvas canvas = hall.AddComponent<Canvas>();
        hall.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080f, 1920f);

        GameObject coinGroup = Child(hall, "CoinGroup");
        GameObject imageCoin = Child(coinGroup, "ImageCoin");
        imageCoin.AddComponent<Image>();
        Text textCoin = Label(coinGroup, "TextCoin", "0");
        Btn(hall, "QuitBtn", "Quit");
        Btn(hall, "ButtonSetting", "Settings");
        Btn(hall, "ButtonClaim", "Sign in");
        Button btnMore = Btn(hall, "ButtonMore", "More games");
        Button btnStore = Btn(hall, "ButtonStoreUI", "Store");

        GameObject scroll = Child(hall, "Scroll View");
        Btn(scroll, "ButtonStore", "Coins");
        Btn(scroll, "ButtonClaim", "Sign in");
        GameObject list = Child(scroll, "Viewport/Content");
        for (int i = 0; i < Games.GetLength(0); i++)
        {
            GameObject game = Btn(list, Games[i, 0], Games[i, 1]).gameObject;
            if (Games[i, 0] != "Button2048")
            {
                // HallUIController unlocks by ImageLock; UIHall's own 2048 button has none.
                Child(game, "ImageLock").AddComponent<Image>();
            }
        }

        GameObject firstPanel = Child(hall, "FirstPanel");
        Btn(firstPanel, "JumpBtn", "Jump");
        Btn(firstPanel, "MoreBtn", "More");
        Child(hall, "Image").AddComponent<Image>();
        Btn(Child(hall, "JumpHall", false), "ButtonJump", "Play Jump");

        GameObject mainUI = Child(hall, "MainUI");
        Btn(mainUI, "ButtonJump", "Jump");
        Btn(mainUI, "ButtonSnake", "Snake");
        Btn(mainUI, "ButtonGame2048", "2048");
        Btn(mainUI, "ButtonTower", "Tower");
        Btn(mainUI, "ButtonMore", "More");

        GameObject protocol = Child(hall, "ProtocolToggle");
        Toggle protocolToggle = protocol.AddComponent<Toggle>();
        Btn(protocol, "LabelBtn", "《隐私协议》");
        GameObject privacyView = Child(hall, "PrivacyProtocolView");
        Label(privacyView, "Text", "隐私协议");
        Button agree = Btn(privacyView, "ButtonAgree", "同意");

        GameObject tip = Child(hall, "TipUI");
        Label(tip, "Panel/TextTitle", "提示");
        Label(tip, "Panel/TextContent", "内容");
        Btn(tip, "Panel/ButtonPositive", "确定");
        Btn(tip, "Panel/ButtonNegative", "取消");
        Btn(tip, "Panel/ButtonConfirm", "确定");

        GameObject sign = Child(hall, "SignUI");
        for (int day = 1; day <= 7; day++)
        {
            GameObject mark = Child(sign, "Panel/ToggleGroup/Day" + day);
            mark.AddComponent<Toggle>().interactable = false;
            Label(mark, "Label", "Day " + day);
        }
        Label(Btn(sign, "Panel/ButtonSign", null).gameObject, "TextSignBtn", "");
        GameObject videoSign = Btn(sign, "Panel/ButtonVideoSign", null).gameObject;
        Label(videoSign, "TextVideoSignBtn", "");
        Image signLoading = Child(videoSign, "ImageLoading").AddComponent<Image>();
        Image signLoadAd = Child(videoSign, "ImageLoadAd").AddComponent<Image>();
        Btn(sign, "Panel/ButtonClose", "Close");
        Text signLog = Label(sign, "Panel/TextLog", "");

        GameObject shop = Child(hall, "ShopUI");
        Btn(shop, "Head/ButtonReturn", "Return");
        Child(shop, "Head/ImageCoin").AddComponent<Image>();
        Label(shop, "Head/ImageCoin/TextCoin", "0");
        GameObject addCoin = Btn(shop, "Content/ButtonAddCoin", "").gameObject;
        Label(addCoin, "TextLookAdCount", "");
        Child(addCoin, "ImageCoin").AddComponent<Image>();
        Image shopLoading = Child(addCoin, "ImageLoading").AddComponent<Image>();
        Image shopLoadAd = Child(addCoin, "ImageLoadAd").AddComponent<Image>();
        Label(Btn(shop, "Content/ButtonShare", "Share").gameObject, "TextShareCount", "");

        GameObject store = Child(hall, "StoreUI", false);
        Btn(store, "Head/BtnHome", "Home");
        Label(store, "Head/TextCoin", "0");
        Btn(store, "Content/ButtonMoveAds", "Remove ads");
        Label(store, "Content/HasMoveAds", "Ads removed");
        Btn(store, "Content/ButtonClickAds", "Click ads");
        foreach (int price in new[] { 2, 6, 10, 18, 30, 50 })
        {
            Btn(store, "Content/CoinScrollView/ButtonPay" + price, "¥" + price);
        }
        // The scene file wires the hall's store button to StoreUI's SetActive(true).
        btnStore.onClick.AddListener(() => store.SetActive(true));

        GameObject setting = Child(hall, "SettingUI");
        Btn(setting, "Head/ButtonReturn", "Return");
        GameObject login = Btn(setting, "Content/ButtonLogin", null).gameObject;
        Label(login, "TextContent", "");
        Label(login, "Text", "");
        Label(login, "Content/TextCoin", "+20");
        Child(login, "Content/ImageCoin").AddComponent<Image>();
        GameObject dropdownGo = Child(setting, "Content/Dropdown");
        dropdownGo.AddComponent<Image>();
        Dropdown dropdown = dropdownGo.AddComponent<Dropdown>();
        foreach (string option in new[] { "中文", "English" })
        {
            dropdown.options.Add(new Dropdown.OptionData(option));
        }
        Label(dropdownGo, "TextLanguage", "中文");

        GameObject coinsEffect = Child(hall, "CoinsEffect");
        for (int i = 1; i <= 8; i++)
        {
            Child(coinsEffect, "Coin" + i).AddComponent<Image>();
        }
        GameObject coinEffect = Child(hall, "CoinEffect");
        for (int i = 1; i <= 3; i++)
        {
            GameObject effect = Child(coinEffect, "CoinEffect0" + i, false);
            effect.AddComponent<Animator>();
            Label(effect, "TextCoin", "");
        }

        // TipUI listens to its events from Awake, so it wakes before UIHall hides it.
        tip.AddComponent<TipUI>();
        CoinsEffect coins = coinsEffect.AddComponent<CoinsEffect>();
        coins.canvas = canvas;
        coins.coinGroup = coinGroup.transform;
        coinEffect.AddComponent<CoinEffect>();

        hall.AddComponent<HallUIController>().textCoin = textCoin;
        UIHall uiHall = hall.AddComponent<UIHall>();
        uiHall.mPrivacyProtocolView = privacyView;
        uiHall.mAgreeProtoBtn = agree;
        uiHall.mProtocolToggle = protocolToggle;
        uiHall.signUI = sign.transform;
        uiHall.shopUI = shop.transform;
        uiHall.settingUI = setting.transform;
        uiHall.coinEffect = coinsEffect.transform;
        uiHall.imageCoin = imageCoin.transform;
        uiHall.btn_More = btnMore;
        mainUI.AddComponent<MainUI>();

        // The panels UIHall opens and shuts wake when they are first shown.
        SignUI signUI = sign.AddComponent<SignUI>();
        signUI.imageLoading = signLoading;
        signUI.imageLoadAd = signLoadAd;
        signUI.logText = signLog;
        sign.AddComponent<SignSystem>();
        ShopUI shopUI = shop.AddComponent<ShopUI>();
        shopUI.imageLoading = shopLoading;
        shopUI.imageLoadAd = shopLoadAd;
        store.AddComponent<StoreUI>();
        setting.AddComponent<SettingUI>();
        dropdownGo.AddComponent<LanuageController>();
    }

    /// <summary>The object at path under parent ("a/b/c"), made where missing.</summary>
    private static GameObject Child(GameObject parent, string path, bool active = true)
    {
        GameObject go = parent;
        foreach (string name in path.Split('/'))
        {
            Transform t = go.transform.Find(name);
            if (t is null)
            {
                t = new GameObject(name).transform;
                t.SetParent(go.transform, false);
            }
            go = t.gameObject;
        }
        go.SetActive(active);
        return go;
    }

    private static Text Label(GameObject parent, string path, string text)
    {
        Text label = Child(parent, path).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button (Image + Button) at path, with a "Text" label child unless label is null.</summary>
    private static Button Btn(GameObject parent, string path, string label)
    {
        GameObject go = Child(parent, path);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (label != null)
        {
            Label(go, "Text", label);
        }
        return button;
    }
}
