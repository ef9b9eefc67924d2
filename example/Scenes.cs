// The host's part: the scenes and prefabs that Unity would load from scene and prefab files, built
// in code with just the objects, links, buttons, animation clips and events the scripts use.
// Art and sounds are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Games.Navigation.Panels;

public static class Scenes
{
    /// <summary>Registers the scenes and level prefabs, then loads the preload scene.</summary>
    public static void Start()
    {
        // Each scene name is paired with its builder method, which is passed here, not called.
        Host.RegisterScene("Preload", Preload);
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Level", LevelMapScene);
        Host.RegisterScene("Game", GameScene);
        // One prefab per level, Levels/Level1 up to TotalLevel inclusive; LevelPrefab(n) is called
        // right away, so every level object is built at start.
        for (int n = 1; n <= LevelManager.TotalLevel; n++)
            Host.RegisterPrefab("Levels/Level" + n, LevelPrefab(n));
        // Loaded last, once every scene and prefab name is registered.
        Host.LoadScene("Preload");
    }

    /// <summary>
    /// A null parent leaves the object at the scene root; activation is set after parenting, so an
    /// inactive child is created inside its parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent == null ? null : parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Same as Obj but created with a RectTransform, as UI elements need; a null parent makes a
    /// root, as the canvases use.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent == null ? null : parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
    static T Ui<T>(string name, GameObject parent, bool active = true) where T : Component { return Ui(name, parent, active).AddComponent<T>(); }
    /// <summary>
    /// Clip and Art make empty assets that carry only a name; for sprites that name is what Show
    /// prints.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    static Sprite Art(string name) { return new Sprite { name = name }; }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        Image image = Ui<Image>(name, parent, active);
        image.sprite = Art(sprite);
        return image;
    }

    /// <summary>
    /// Every button gets an Image before its Button; a null onClick leaves the listener to the
    /// caller, as the level tiles do once their LevelMap exists.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick, bool active = true)
    {
        GameObject go = Ui(name, parent, active);
        Add<Image>(go);
        Button button = Add<Button>(go);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>An Animation whose clips each send their event, if any, when they end.</summary>
    static Animation Anim(GameObject go, bool playAutomatically, params (string name, float length, string endEvent)[] clips)
    {
        Animation animation = Add<Animation>(go);
        animation.playAutomatically = playAutomatically;
        // Each clip's event is placed at its own length, so it fires on the last frame and calls
        // the named method; the first clip added becomes the default. With no clips, as for the
        // HUD labels, the clip stays null.
        foreach (var c in clips)
        {
            AnimationClip clip = new AnimationClip { name = c.name, length = c.length };
            if (c.endEvent != null) clip.AddEvent(new AnimationEvent { time = c.length, functionName = c.endEvent });
            animation.AddClip(clip, c.name);
            if (animation.clip == null) animation.clip = clip;
        }
        return animation;
    }

    static Animation PopAnimation(GameObject go)
    {
        // PopOpen has no event; PopClose ends by calling ReturnResult on the panel after 0.3
        // seconds.
        return Anim(go, false, ("PopOpen", 0.3f, null), ("PopClose", 0.3f, "ReturnResult"));
    }

    static void Preload()
    {
        // Every manager gets its own root object; AdController, AudioManager, FBManager and
        // FeatureGameManager call DontDestroyOnLoad in Awake, so they outlive this scene.
        Add<GoogleAnalyticsV4>(Obj("GAv4"));
        Add<GameManager>(Obj("GameManager"));
        Add<LevelManager>(Obj("LevelManager"));
        Add<StoreManager>(Obj("StoreManager"));
        Add<PlayerController>(Obj("PlayerController"));
        GameObject audio = Obj("AudioManager");
        // Added before AudioManager because AudioManager.Awake fetches it with GetComponent; added
        // after, m_Audiosource would stay null.
        Add<AudioSource>(audio);
        AudioManager sounds = Add<AudioManager>(audio);
        // Each clip is named after the field it fills.
        sounds.click = Clip("click");
        sounds.ballsound = Clip("ballsound");
        sounds.ballInit = Clip("ballInit");
        sounds.ballCollected = Clip("ballCollected");
        sounds.bonusShown = Clip("bonusShown");
        sounds.bonusCollected = Clip("bonusCollected");
        sounds.timeAlert = Clip("timeAlert");
        Add<AdController>(Obj("AdController"));
        Add<FeatureGameManager>(Obj("FeatureGameManager"));
        Add<FBManager>(Obj("FBManager"));
        // The fader's Image sits on a child of its own root canvas, FaderCanvas.
        GameObject fader = Ui("Fader", Ui("FaderCanvas", null));
        Add<Image>(fader);
        Add<ScreenFader>(fader);
    }

    static void Menu()
    {
        GameObject canvas = Ui("MenuCanvas", null);
        // MainMenu sits on the canvas itself; its handlers are bound to the buttons below, and its
        // fields receive the panels and sprites built here.
        MainMenu menu = Add<MainMenu>(canvas);
        Btn("Play", canvas, menu.OnPlay);
        Btn("Info", canvas, menu.OnInfo);
        Btn("Settings", canvas, menu.OnSettings);
        // The Cart button object is kept on the menu and handed to the store screen too, so both
        // scripts refer to the same object.
        menu.btnCart = Btn("Cart", canvas, menu.OnCart).gameObject;
        // The music button's own Image is kept alongside the musicOn and musicOff sprites.
        menu.musicImage = Btn("Music", canvas, menu.OnMusicButtonClicked).GetComponent<Image>();
        menu.musicOn = Art("MusicOn");
        menu.musicOff = Art("MusicOff");

        // Info, Settings and Store panels start inactive, and their buttons are children, so a
        // click command reports them as not active until a panel is shown.
        menu.pnlInfo = Ui("InfoPanel", canvas, false);
        InfoScreen info = Add<InfoScreen>(menu.pnlInfo);
        Btn("Contact", menu.pnlInfo, info.OnContact);
        Btn("Rate", menu.pnlInfo, info.OnRate);
        Btn("JalrozoPage", menu.pnlInfo, info.JalrozoPageLike);
        Btn("SynorioPage", menu.pnlInfo, info.SynorioPageLike);
        Btn("SolderaPage", menu.pnlInfo, info.SolderaPageLike);
        Btn("InfoClose", menu.pnlInfo, info.OnClose);

        menu.pnlSetting = Ui("SettingsPanel", canvas, false);
        // The settings panel carries its own AudioSource.
        Add<AudioSource>(menu.pnlSetting);
        SettingScreen settings = Add<SettingScreen>(menu.pnlSetting);
        settings.m_animComp = PopAnimation(menu.pnlSetting);
        settings.calibrateImage = Ui<Image>("CalibrateState", menu.pnlSetting);
        settings.progressImage = Ui<Image>("CalibrateProgress", menu.pnlSetting);
        settings.calibrateUndone = Art("CalibrateUndone");
        settings.calibrateDone = Art("CalibrateDone");
        settings.calibrateSound = Clip("calibrate");
        settings.m_speedSlider = Ui<Slider>("Speed", menu.pnlSetting);
        settings.m_speedSlider.onValueChanged.AddListener(settings.OnSpeedChange);
        // Calibrate and SettingsClose are both listed in btnToDisable.
        settings.btnToDisable = new[] { Btn("Calibrate", menu.pnlSetting, settings.Calibrate), Btn("SettingsClose", menu.pnlSetting, settings.OnClose) };

        menu.pnlCart = Ui("StorePanel", canvas, false);
        StoreScreen store = Add<StoreScreen>(menu.pnlCart);
        store.m_animComp = PopAnimation(menu.pnlCart);
        store.btnCart = menu.btnCart;
        store.txtIAP = Label("StoreText", menu.pnlCart);
        // Yes, No and Ok are separate objects; No and Ok both call OnClose.
        store.btnYes = Btn("Yes", menu.pnlCart, store.OnPurchase).gameObject;
        store.btnNo = Btn("No", menu.pnlCart, store.OnClose).gameObject;
        store.btnOk = Btn("Ok", menu.pnlCart, store.OnClose).gameObject;

        // The menu and the level map each call PromoPanel, so each scene has its own inactive
        // FeaturingPanel.
        menu.m_promopanel = PromoPanel(canvas);
    }

    static FeaturingPanel PromoPanel(GameObject parent)
    {
        GameObject panel = Ui("FeaturingPanel", parent, false);
        FeaturingPanel promo = Add<FeaturingPanel>(panel);
        promo.imgIcon = Ui<Image>("PromoIcon", panel);
        Btn("PromoGame", panel, promo.OnPromoteClick);
        Btn("PromoClose", panel, promo.ClosePanel);
        return promo;
    }

    static void LevelMapScene()
    {
        GameObject canvas = Ui("LevelCanvas", null);
        LevelScreen screen = Add<LevelScreen>(canvas);
        screen.textTotalScore = Label("TotalScore", canvas);
        Btn("Leaderboard", canvas, screen.OnLB);
        Btn("Menu", canvas, screen.OnMenu);

        // A 750 by 250 viewport whose Content holds LevelData, the row of level tiles that
        // MapScroll places.
        GameObject view = Ui("ScrollView", canvas);
        ((RectTransform)view.transform).sizeDelta = new Vector2(750, 250);
        ScrollRect scroll = Add<ScrollRect>(view);
        scroll.content = (RectTransform)Ui("Content", view).transform;
        MapScroll map = Add<MapScroll>(canvas);
        map.scrRect = scroll;
        map.rectData = (RectTransform)Ui("LevelData", scroll.content.gameObject).transform;
        // The array is 0-based while each LevelMap.index is 1-based: level n lands in levels[n -
        // 1].
        map.levels = new LevelMap[LevelManager.TotalLevel];
        for (int n = 1; n <= LevelManager.TotalLevel; n++)
        {
            // No listener here; OnLevelClicked is added once the LevelMap component exists.
            Button tile = Btn("Level" + n, map.rectData.gameObject, null);
            // Tiles 250 apart, centred on the content once MapScroll places LevelData at x 2100.
            ((RectTransform)tile.transform).anchoredPosition = new Vector2(250 * n - 4725, 0);
            LevelMap level = Add<LevelMap>(tile.gameObject);
            tile.onClick.AddListener(level.OnLevelClicked);
            level.index = n;
            level.noText = Label("No" + n, tile.gameObject);
            level.scoreText = Label("Score" + n, tile.gameObject);
            // The lock is a picture child of the tile; only its GameObject is kept.
            level.lockImage = Picture("Lock" + n, tile.gameObject, "Lock").gameObject;
            level.star = Art("Star");
            // Three star images per tile, named with a, b and c suffixes, e.g. Star2a; star holds
            // the shared Star sprite.
            level.stars = new[] { Ui<Image>("Star" + n + "a", tile.gameObject), Ui<Image>("Star" + n + "b", tile.gameObject), Ui<Image>("Star" + n + "c", tile.gameObject) };
            map.levels[n - 1] = level;
        }
        screen.m_promopanel = PromoPanel(canvas);
    }

    static void GameScene()
    {
        // The Game script sits on a plain root with its own AudioSource.
        GameObject root = Obj("Game");
        Add<AudioSource>(root);
        Game game = Add<Game>(root);
        game.winSound = Clip("win");
        game.failSound = Clip("fail");
        // All game UI sits under one canvas; every panel but the HUD starts inactive.
        GameObject canvas = Ui("GameCanvas", null);

        GameObject hud = Ui("HUD", canvas);
        HUDScreen hudScreen = Add<HUDScreen>(hud);
        hudScreen.btnPause = Btn("Pause", hud, hudScreen.OnPause);
        // Pause starts non-interactable, so a click command on it only reports that until
        // something enables it.
        hudScreen.btnPause.interactable = false;
        hudScreen.txtTitle = Label("Title", hud);
        hudScreen.txtTimer = Label("Timer", hud);
        hudScreen.txtBalls = Label("Balls", hud);
        hudScreen.txtBonus = Label("Bonus", hud);
        // The Timer, Balls and Bonus labels get an Animation with no clips.
        Anim(hudScreen.txtTimer.gameObject, false);
        Anim(hudScreen.txtBalls.gameObject, false);
        Anim(hudScreen.txtBonus.gameObject, false);
        hudScreen.m_ballEffect = Ui("BallEffect", hud);
        // The ball effect clip lasts half a second and ends by calling StopAnimation.
        Anim(hudScreen.m_ballEffect, false, ("BallEffect", 0.5f, "StopAnimation"));
        Add<BallHUDEffect>(hudScreen.m_ballEffect);

        game.objTutor = Ui("Tutorial", canvas, false);
        TutorialScreen tutorial = Add<TutorialScreen>(game.objTutor);
        Toggle dontShow = Ui<Toggle>("DontShow", game.objTutor);
        PlaySound toggleSound = Add<PlaySound>(dontShow.gameObject);
        toggleSound.sound = Clip("toggle");
        // The toggle runs two listeners in the order added: OnCheck gets the new value, then the
        // lambda ignores it and plays the toggle clip.
        dontShow.onValueChanged.AddListener(tutorial.OnCheck);
        dontShow.onValueChanged.AddListener(on => toggleSound.OnClickPlaySound());
        Btn("TutorialClose", game.objTutor, tutorial.OnClose);

        game.objPause = Ui("PausePanel", canvas, false);
        // The pause panel gets an Animator, not an Animation.
        Add<Animator>(game.objPause);
        PauseScreen pause = Add<PauseScreen>(game.objPause);
        pause.musicImage = Btn("Music", game.objPause, pause.OnMusic).GetComponent<Image>();
        pause.musicOn = Art("MusicOn");
        pause.musicOff = Art("MusicOff");
        Btn("Resume", game.objPause, pause.OnResume);
        Btn("Restart", game.objPause, pause.OnRestart);
        Btn("Menu", game.objPause, pause.OnMenu);
        Btn("LevelMap", game.objPause, pause.OnLevel);

        game.objClear = Ui("LevelClearPanel", canvas, false);
        Add<AudioSource>(game.objClear);
        LevelClearScreen clear = Add<LevelClearScreen>(game.objClear);
        // playAutomatically is true, so LevelClearIn plays by itself and calls StartProcess after
        // 0.5 seconds.
        Anim(game.objClear, true, ("LevelClearIn", 0.5f, "StartProcess"));
        clear.objBall = Ui("BallTally", game.objClear);
        clear.objTime = Ui("TimeTally", game.objClear);
        clear.textBallScore = Label("BallScore", clear.objBall);
        clear.textTimeScore = Label("TimeScore", clear.objTime);
        clear.txtLevelScore = Label("LevelScore", game.objClear);
        clear.textBestScore = Label("BestScore", game.objClear);
        // The all-cleared message starts active, while the reset notice is switched off on the
        // next line.
        clear.objMsg = Label("AllClearedMsg", game.objClear, "Congratulations! You have cleared every level.").gameObject;
        clear.objResetPanel = Label("ResetNotice", game.objClear, "All levels are reset and locked.").gameObject;
        clear.objResetPanel.SetActive(false);
        Add<Notifi>(clear.objResetPanel);
        // Three ClearStar pictures, all inactive.
        clear.stars = new[] { Picture("ClearStar1", game.objClear, "Star", false).gameObject, Picture("ClearStar2", game.objClear, "Star", false).gameObject, Picture("ClearStar3", game.objClear, "Star", false).gameObject };
        clear.btnMenu = Btn("Menu", game.objClear, clear.OnMenu);
        // The only button here bound through a lambda, which passes the string LevelClearScreen to
        // OnLevel.
        clear.btnLevel = Btn("LevelMap", game.objClear, () => clear.OnLevel("LevelClearScreen"));
        clear.btnRestart = Btn("Restart", game.objClear, clear.OnRestart);
        clear.btnNext = Btn("Next", game.objClear, clear.OnNext);
        clear.btnShare = Btn("Share", game.objClear, clear.OnShare);
        // Reset starts inactive, unlike the other clear-panel buttons.
        clear.btnReset = Btn("Reset", game.objClear, clear.OnReset, false);
        clear.btnRate = Btn("Rate", game.objClear, clear.OnRatePrompt);
        clear.btnLike = Btn("Like", game.objClear, clear.OnFBLike);
        clear.btnInvite = Btn("Invite", game.objClear, clear.OnFBInvite);
        clear.btnFBShare = Btn("FBShare", game.objClear, clear.OnFBShare);
        // Popup is an inactive child of the clear panel; its Yes and No labels are children of
        // their buttons.
        GameObject popup = Ui("Popup", game.objClear, false);
        clear.m_Popup = Add<PopupPrompt>(popup);
        clear.m_Popup.m_animComp = PopAnimation(popup);
        clear.m_Popup.txtInfo = Label("PopupText", popup);
        clear.m_Popup.txtYes = Label("PopupYesText", Btn("PopupYes", popup, clear.m_Popup.OnResultYesOrOk).gameObject);
        clear.m_Popup.txtNo = Label("PopupNoText", Btn("PopupNo", popup, clear.m_Popup.OnResultNoOrCancel).gameObject);

        game.objFail = Ui("LevelFailPanel", canvas, false);
        Add<AudioSource>(game.objFail);
        GameOverScreen fail = Add<GameOverScreen>(game.objFail);
        // The same auto-playing intro as the clear panel: LevelFailIn, 0.5 seconds, then
        // StartProcess.
        Anim(game.objFail, true, ("LevelFailIn", 0.5f, "StartProcess"));
        // These labels sit directly on the panel, not under ball and time tallies as on the clear
        // panel.
        fail.txtfailMsg = Label("FailMsg", game.objFail);
        fail.textBallScore = Label("BallScore", game.objFail);
        fail.textTimeScore = Label("TimeScore", game.objFail);
        fail.txtLevelScore = Label("LevelScore", game.objFail);
        fail.textBestScore = Label("BestScore", game.objFail);
        fail.btnMenu = Btn("Menu", game.objFail, fail.OnMenu);
        fail.btnLevel = Btn("LevelMap", game.objFail, fail.OnLevel);
        fail.btnRestart = Btn("Restart", game.objFail, fail.OnRestart);
        fail.btnNext = Btn("Next", game.objFail, fail.OnNext);
        fail.btnShare = Btn("Share", game.objFail, fail.OnShare);
        fail.btnApp = Btn("App", game.objFail, fail.OpenApp);
        fail.btnInvite = Btn("Invite", game.objFail, fail.OnFBInvite);
        fail.btnLike = Btn("Like", game.objFail, fail.OnFBLike);
    }

    /// <summary>Level N: N + 4 balls as direct children (each with its spark effect as child 0),
    /// a Hole, a ShrinkHole and a TimeBonus that shows once one ball is in.</summary>
    static GameObject LevelPrefab(int n)
    {
        GameObject root = Obj("Level" + n);
        Add<Level>(root);
        // Balls are numbered from 1, so level 3 has Ball1 to Ball7, each tagged Ball.
        for (int b = 1; b <= n + 4; b++)
        {
            GameObject ball = Obj("Ball" + b, root);
            ball.tag = "Ball";
            Add<Rigidbody2D>(ball);
            Add<SpriteRenderer>(ball);
            Add<Collider2D>(ball);
            Ball script = Add<Ball>(ball);
            script.holeSound = Clip("hole");
            script.sinkHolesound = Clip("sinkhole");
            script.bonusSound = Clip("bonus");
            // The spark is the ball's only child, so it is child 0; it starts inactive.
            Obj("Spark" + b, ball, false);
        }
        // Hole and ShrinkHole each use their name as their tag and get a Collider2D.
        foreach (string hole in new[] { "Hole", "ShrinkHole" })
        {
            GameObject target = Obj(hole, root);
            target.tag = hole;
            Add<Collider2D>(target);
        }
        GameObject bonusObj = Obj("TimeBonus", root);
        Add<Collider2D>(bonusObj);
        TimeBonus bonus = Add<TimeBonus>(bonusObj);
        // The TextMesh goes on the bonus's own object and is linked as its mesh.
        bonus.mesh = Add<TextMesh>(bonusObj);
        bonus.timeBonus = 15;
        bonus.ballCountToShow = 1;
        bonus.secondsToStay = 10;
        return root;
    }
}
