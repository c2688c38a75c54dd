// The engine's part of running the game, in place of its scene files: builds the MainMenu and Game
// scenes (the objects the scripts find, the public fields they read, prefabs and pools, blank
// placeholder clips, textures and sprites) and delivers taps, holds and waits.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the MainMenu and Game scenes for Engine and acts on whichever scene is loaded, finding
/// its objects by type and name. The fields ui and uiCamera are filled by Common on every build, so
/// each scene builder calls Common before it adds anything under the UI.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One frame at 60 frames a second; Wait counts its steps in this unit, so one second is 60
    /// calls to Engine.Step.
    /// </summary>
    public const float FrameTime = 1f / 60;

    /// <summary>
    /// Root of the current scene's UI, replaced by Common on each build; every menu is parented
    /// under it.
    /// </summary>
    static Transform ui;
    static Camera uiCamera;

    public static void Register()
    {
        // The screen size is set before any scene is added, so it is in place by the time a scene
        // is built.
        Engine.SetScreen(720, 1280);
        // Scenes are added as builder methods rather than finished objects; the names are the
        // strings Engine.LoadScene takes.
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("Game", Game);
    }

    // ---- What the user does

    /// <summary>Taps an active button: refused while its collider is disabled, or while the
    /// notification overlay blocks input (the notification's own buttons stay tappable).</summary>
    public static string Tap(string name)
    {
        // Unity's FindObjectsOfType returns only active objects, so buttons on hidden panels are
        // not found. When two active buttons share a name, the first one found wins.
        UIButton button = Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.name == name);
        if (button == null) return "no active button " + name;
        BoxCollider collider = button.GetComponent<BoxCollider>();
        // A button without a BoxCollider skips this check. Every button made by Button has one, so
        // in practice this reads the collider's enabled flag.
        if (collider != null && !collider.enabled) return "refused: " + name + " is disabled";
        bool inNotification = false;
        // Walks from the button up through every parent, so OK, Yes, No and Claim count as inside
        // the notification even though the NotificationUI sits several levels up.
        for (Transform t = button.transform; t != null; t = t.parent) inNotification |= t.GetComponent<NotificationUI>() != null;
        // Input counts as blocked only when a NotificationUI instance exists and its isEnableUI
        // flag is false.
        if (NotificationUI.instance != null && !NotificationUI.instance.isEnableUI && !inNotification) return "refused: input is blocked";
        // Runs the onClick handlers in the order they were added. For OK this is SoundButton and
        // then OkAction.
        EventDelegate.Execute(button.onClick);
        return "tapped " + name;
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames. 0.5 s gives 30 steps and 0.01 s gives 0.6, rounded to 1 step.
        // 0.005 s gives 0.3, rounded to 0 steps, and a negative wait also does nothing.
        for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++) Engine.Step(FrameTime);
    }

    /// <summary>
    /// Presses at mid-height in the left or right quarter of the screen. At 720 wide this is x 180
    /// or 540, which InputHandler reads as the left or right half.
    /// </summary>
    public static void Hold(bool left) { Engine.SetPointer(true, new Vector3(Screen.width * (left ? 0.25f : 0.75f), Screen.height / 2f)); }

    /// <summary>
    /// Lets go at the current pointer position, so the pointer keeps its place and only the pressed
    /// state changes.
    /// </summary>
    public static void Release() { Engine.SetPointer(false, Input.mousePosition); }

    public static string Slide(float value)
    {
        // Uses the first active slider found; Game builds only one, StartMenu's Rewind, whose
        // onChange list holds OnChangeSlider.
        UISlider slider = Object.FindObjectOfType<UISlider>();
        if (slider == null) return "no active slider";
        slider.value = value;
        return "rewind slider at " + value;
    }

    public static string Show()
    {
        // RoadManager.running is static, so it can be read in MainMenu too. The player is read
        // only after a null check on instance, because MainMenu builds no RoadManager.
        StringBuilder text = new StringBuilder("scene " + Engine.scene + ", running " + RoadManager.running);
        if (RoadManager.instance != null) text.Append(", player at " + RoadManager.instance.player.position);
        // Lists only active buttons. "(off)" marks a disabled collider, the same case that Tap
        // refuses.
        text.Append("\n  buttons: " + string.Join(", ", Object.FindObjectsOfType<UIButton>()
            .Select(b => b.name + (b.GetComponent<BoxCollider>().enabled ? "" : " (off)"))));
        foreach (UILabel label in Object.FindObjectsOfType<UILabel>()) text.Append("\n  " + label.name + ": " + label.text);
        return text.ToString();
    }

    // ---- Building blocks

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
    {
        // With a null parent the object sits at the scene root, where its local position equals
        // its world position.
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// A new object holding one component of type T, which the caller then fills in.
    /// </summary>
    static T With<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component, new()
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    static GameObject Prefab<T>(string name) where T : Component, new()
    {
        // Adds T to the template returned by Engine.Prefab. Callers get the GameObject back and
        // fetch T again with GetComponent to set its fields.
        GameObject go = Engine.Prefab(name);
        go.AddComponent<T>();
        return go;
    }

    static UILabel Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        UILabel label = With<UILabel>(name, parent, x, y);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every button gets a BoxCollider, which Tap and Show read, plus a UISprite and a UIButton.
    /// With no handlers, a tap succeeds but runs nothing, as with Restore.
    /// </summary>
    static GameObject Button(string name, Transform parent, params (MonoBehaviour target, string method)[] handlers)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<BoxCollider>();
        go.AddComponent<UISprite>();
        UIButton button = go.AddComponent<UIButton>();
        // Each handler is bound by method name on its target and runs in the listed order.
        foreach ((MonoBehaviour target, string method) in handlers) button.onClick.Add(new EventDelegate(target, method));
        return go;
    }

    /// <summary>
    /// Adds an empty clip of the given length under the state name, so an Animation asked for that
    /// state by name has one to play.
    /// </summary>
    static Animation Anim(GameObject go, string state, float length)
    {
        Animation animation = go.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { length = length }, state);
        return animation;
    }

    /// <summary>
    /// 11025 samples of one channel at 22050 Hz make half a second of silent, non-streamed audio.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 11025, 1, 22050, false); }

    static T[] Blank<T>(string name, int count) where T : Object, new()
    {
        // Makes count objects named with a running index; Blank<Texture>("roadTexture", 3) gives
        // roadTexture0, roadTexture1 and roadTexture2.
        return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
    }

    static SpriteRenderer Sprite(string name, Transform parent)
    {
        SpriteRenderer sprite = With<SpriteRenderer>(name, parent);
        sprite.sprite = new Sprite { name = name };
        return sprite;
    }

    // ---- What both scenes hold

    static void Common()
    {
        // Managers sit at the scene root with a null parent, one of each per build.
        With<SceneManager>("SceneManager", null);
        Audio audio = With<Audio>("Audio", null);
        // Reflection fills every public AudioClip field of Audio with a silent clip named after
        // the field, so a new clip field on Audio gets a value with no change here.
        foreach (FieldInfo field in typeof(Audio).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(audio, Clip(field.Name));
        // One theme per StateMusic name, in enum order, because Audio indexes themes by
        // (int)stateMusicBG. For example, Game is index 2 and gets theme_Game.
        audio.themes = Enum.GetNames(typeof(Common.StateMusic)).Select(n => Clip("theme_" + n)).ToArray();
        With<GameService>("GameService", null);
        With<RewardAd>("RewardAd", null);
        With<MMS_API>("MMS_API", null);
        With<ScreenResolution>("ScreenResolution", null);
        // Created only when TransitionScene.instance is null, so an instance still alive from an
        // earlier scene is kept instead of adding a second one.
        if (TransitionScene.instance == null) With<TransitionScene>("TransitionScene", null);

        ui = Obj("UI Root", null).transform;
        // At 2/1920, 1920 UI units span 2 world units. With orthographic size 1, which is a
        // half-height of 1, a layout 1920 units tall fills the camera's height.
        ui.localScale = Vector3.one * (2f / 1920);
        uiCamera = With<Camera>("UICamera", ui);
        uiCamera.orthographicSize = 1;
        uiCamera.transform.position = new Vector3(0, 0, -10);
        With<UIPanel>("Overlay", ui).tag = "Overlay";

        // The notification is a window holding a popup (title, OK, Yes, No) and a reward part
        // (Claim), with a separate InputOverlay beside the window.
        NotificationUI n = With<NotificationUI>("Notification", ui);
        n.gameObject.AddComponent<UIPanel>();
        n.notification = Obj("NotificationWindow", n.transform);
        n.popup = Obj("Popup", n.notification.transform);
        n.noti_title = Label("NotificationText", n.popup.transform);
        n.okButtonMiddle = Button("OK", n.popup.transform, (n, "SoundButton"), (n, "OkAction")).GetComponent<UIButton>();
        n.okButton = Button("Yes", n.popup.transform, (n, "SoundButton"), (n, "OkAction")).GetComponent<UIButton>();
        n.cancelButton = Button("No", n.popup.transform, (n, "SoundButton"), (n, "CloseNotification")).GetComponent<UIButton>();
        n.reward = Obj("Reward", n.notification.transform);
        Button("Claim", n.reward.transform, (n, "CloseReward"));
        n.overlay = Obj("InputOverlay", n.transform);
        // The window and overlay start inactive, so none of the notification's buttons can be
        // found by Tap until a script activates them.
        n.notification.SetActive(false);
        n.overlay.SetActive(false);
    }

    /// <summary>
    /// The store is shared by both scenes. home and homeMethod pick where StoreHome leads: MainMenu
    /// passes BackToHome and Game passes LoadPauseFromStore.
    /// </summary>
    static StoreMenuUI Store(Transform parent, float x, MonoBehaviour home, string homeMethod)
    {
        StoreMenuUI s = With<StoreMenuUI>("StorePanel", parent, x);
        s.gameObject.AddComponent<UIPanel>();
        s.heartNo = Label("StoreHearts", s.transform);
        s.buyHearts10 = Button("Hearts10", s.transform, (s, "BuyHeart10"));
        s.buyHearts25 = Button("Hearts25", s.transform, (s, "BuyHeart25"));
        s.buyHearts100 = Button("Hearts100", s.transform, (s, "BuyHeart100"));
        s.noAds = Button("NoAds", s.transform, (s, "BuyNoAds"));
        s.watch = Button("Watch", s.transform, (s, "WatchFreeVideo"));
        s.invite = Button("Invite", s.transform, (s, "InviteFriends"));
        s.home = Button("StoreHome", s.transform, (home, homeMethod));
        // Restore is given no handler, so tapping it reports success but does nothing.
        s.restoreBtn = Button("Restore", s.transform);
        // Price labels are children of their buttons, with fixed texts.
        s.priceHearts10 = Label("PriceHearts10", s.buyHearts10.transform, "$0.99");
        s.priceHearts25 = Label("PriceHearts25", s.buyHearts25.transform, "$1.99");
        s.priceHearts100 = Label("PriceHearts100", s.buyHearts100.transform, "$4.99");
        s.priceAds = Label("PriceAds", s.noAds.transform, "$2.99");
        s.buyBtn = s.noAds.AddComponent<UI2DSprite>();
        s.buyBtnText = Label("NoAdsText", s.noAds.transform, "Unlock");
        return s;
    }

    // ---- MainMenu

    static void MainMenu()
    {
        Common();
        // Screen width in UI units at 1920 units per screen height: 720 * 1920 / 1280 = 1080.
        // Settings and Store are placed at this x, one screen to the right.
        float width = Screen.width * 1920f / Screen.height;
        MainMenuUI m = With<MainMenuUI>("MainMenuUI", ui);
        m.camera = uiCamera.gameObject;
        m.mainmenu = Obj("Main", m.transform);
        m.singleMode = Button("Single", m.mainmenu.transform, (m, "SingleMode"));
        // The position is set before it is copied into singleModeSavedPosition, so the saved value
        // and SingleModeSaved both start at (-31, 56).
        m.singleMode.transform.localPosition = new Vector3(-31, 56, 0);
        m.singleMode.AddComponent<Floating>();
        m.singleMode.AddComponent<Motion>().delta = 30;
        m.singleModeSavedPosition = m.singleMode.transform.localPosition;
        m.singleModeSaved = Obj("SingleModeSaved", m.mainmenu.transform, -31, 56).transform;
        m.friendsMode = Button("Friends", m.mainmenu.transform, (m, "FriendsMode"));
        m.sidemenu = Obj("SideMenu", m.transform);
        m.helpBtn = Button("Help", m.sidemenu.transform, (m, "OpenHelp"));
        // Side buttons play their click sound first, then open their panel.
        m.storeBtn = Button("Store", m.sidemenu.transform, (m, "smallButtonSound"), (m, "OpenStore"));
        m.leaderboardBtn = Button("Leaderboard", m.sidemenu.transform, (m, "smallButtonSound"), (m, "OpenLeaderboard"));
        m.settingsBtn = Button("Settings", m.sidemenu.transform, (m, "smallButtonSound"), (m, "OpenSettings"));
        m.rightMost = Obj("RightMost", m.transform);
        m.help = Obj("HelpPanel", m.transform);

        SettingsMenuUI s = With<SettingsMenuUI>("SettingsPanel", m.transform, width);
        // Each toggle's handlers run in order: the first plays a sound and the second flips the
        // setting.
        s.sound = Toggle("Sound", s, "oppositeSoundButton", "ToggleSound");
        s.music = Toggle("Music", s, "onoffSoundButton", "ToggleMusic");
        s.vibrate = Toggle("Vibrate", s, "onoffSoundButton", "ToggleVibrate");
        s.light = With<UI2DSprite>("Light", s.transform).gameObject;
        s.home = Button("SettingsHome", s.transform, (m, "backButtonSound"), (m, "BackToHome"));
        m.settings = s.gameObject;
        m.store = Store(m.transform, width, m, "BackToHome").gameObject;

        // Settings, store and help start inactive, so their buttons cannot be tapped until a
        // MainMenu handler shows them.
        m.settings.SetActive(false);
        m.store.SetActive(false);
        m.help.SetActive(false);
        m.particleSingleModePrefab = Prefab<ParticleAdjust>("ParticleSingleMode");
        m.particleSingleModePrefab2 = Prefab<ParticleAutoDestruct>("ParticleSingleMode2");
    }

    /// <summary>A settings toggle, with the UIPlayAnimation that shows its cross.</summary>
    static GameObject Toggle(string name, SettingsMenuUI s, params string[] methods)
    {
        // The cast makes each tuple match Button's parameter type, with s as the target of every
        // method.
        GameObject button = Button(name, s.transform, methods.Select(method => ((MonoBehaviour)s, method)).ToArray());
        UIPlayAnimation cross = button.AddComponent<UIPlayAnimation>();
        // The Cross child gets a 0.3 s clip under "cross", and clipName names that same state.
        cross.target = Anim(Obj("Cross", button.transform), "cross", 0.3f);
        cross.clipName = "cross";
        return button;
    }

    // ---- Game

    static void Game()
    {
        // Common must come first, because uiCamera and ui are read further down by RoadManager and
        // InGameUI.
        Common();
        Camera camera = With<Camera>("MainCamera", null);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        // One SpawnPool per name, with poolName equal to the object's name.
        foreach (string pool in new[] { "ScoreEffect", "ScoreEffectSpecial", "FlyScore", "Obstacles", "ObstaclesSquare", "ObstaclesSimpleSquare",
                                        "ObstaclesBar", "ObstaclesYellowCube", "ObstaclesYellowCubeBig", "ScoreItems", "HeartItems" })
            With<SpawnPool>(pool, null).poolName = pool;

        Effects effects = With<Effects>("Effects", null);
        effects.scoreEffect4Prefab = ScoreEffectPrefab("ScoreEffectPrefab");
        effects.scoreEffectSpecialPrefab = ScoreEffectPrefab("ScoreEffectSpecialPrefab");

        ScrollingBG background = With<ScrollingBG>("Background", null);
        // Layers and speeds pair by index: BackLayer scrolls at 0.05 and FrontLayer at 0.1.
        background.scrollBGs = new[] { Layer("BackLayer"), Layer("FrontLayer") };
        background.speeds = new[] { 0.05f, 0.1f };

        RoadManager road = With<RoadManager>("RoadManager", null);
        road.lineMaterial = new Material { name = "road" };
        road.lineMaterialOverlay = new Material { name = "roadOverlay" };
        road.roadTexture = Blank<Texture>("roadTexture", 3);
        road.road_lights = Blank<Texture>("roadLight", 5);
        road.curves = Obj("Curves", null).transform;
        Curve(road.curves, "straight", 0, 0, 0, 0);
        // Each curve has four control points. "right" runs through (0,0), (0.4,2), (1.6,4) and
        // (2,6); "left" mirrors it, and "straight" keeps x at 0.
        Curve(road.curves, "right", 0, 0.4f, 1.6f, 2);
        Curve(road.curves, "left", 0, -0.4f, -1.6f, -2);
        road.player = Obj("Player", null).transform;
        road.player.gameObject.AddComponent<PlayerTrigger>();
        road.player.gameObject.AddComponent<Rigidbody2D>();
        // The player's collider has radius 0.2, while score items use 0.25 and hearts use 0.3.
        road.player.gameObject.AddComponent<CircleCollider2D>().radius = 0.2f;
        // The InputHandler lives on RoadManager's own object and is also stored in its field.
        road.inputHandler = road.gameObject.AddComponent<InputHandler>();
        road.snakeDrawer = With<SnakeDrawer>("Snake", null);
        road.snakeDrawer.lineMaterial = new Material { name = "snake" };
        road.snakeDrawer.snakePiecePrefab = SnakePiecePrefab();
        road.snakeGO = road.snakeDrawer.gameObject;
        road.obstaclePrefab = ObstaclePrefab("TextObstacle");
        // Only the TextObstacle prefab gets a LevelText label.
        road.obstaclePrefab.GetComponent<MovingObstacle>().levelText = Label("LevelText", road.obstaclePrefab.transform);
        road.obstacleSquarePrefab = ObstaclePrefab("Square");
        road.obstacleSimpleSquarePrefab = ObstaclePrefab("SimpleSquare");
        road.obstacleBarPrefab = ObstaclePrefab("Bar");
        road.obstacleYellowCubePrefab = ObstaclePrefab("YellowCube");
        road.obstacleYellowCubeBigPrefab = ObstaclePrefab("YellowCubeBig");
        road.scoreItemPrefab = ScoreItemPrefab();
        road.heartItemPrefab = HeartItemPrefab();
        road.cameraUI = uiCamera;

        InGameUI g = With<InGameUI>("InGameUI", ui);
        g.cameraUI = uiCamera;
        g.backgroundCamera = With<Camera>("BackgroundCamera", null);
        g.backgroundCamera.enabled = false;
        g.overlay = Obj("MenuOverlay", g.transform);
        g.tutorial = Obj("Tutorial", g.transform);
        Button("TutorialOK", g.tutorial.transform, (g, "UnTutorial"));

        g.IngameMenu = Obj("IngameMenu", g.transform);
        g.IngameMenu.AddComponent<UIPanel>();
        // Score and continues labels start at "0" near the top of the screen, at x -300 and 300.
        g.score = Label("Score", g.IngameMenu.transform, "0", -300, 900);
        g.heart = Label("Continues", g.IngameMenu.transform, "0", 300, 900);
        g.scoreObj = g.score.gameObject;
        g.livesObj = g.heart.gameObject;
        // The collider is kept instead of the button, so disabling it makes Tap refuse Pause.
        g.pauseBtn = Button("Pause", g.IngameMenu.transform, (g, "PauseReal")).GetComponent<BoxCollider>();
        g.scorePlus = new[] { ScorePlus("ScorePlus1", g.IngameMenu.transform), ScorePlus("ScorePlus2", g.IngameMenu.transform) };
        g.prefabFly = Prefab<FlyEffect>("FlyScorePrefab");
        g.prefabFly.AddComponent<SpriteRenderer>();

        StartMenuUI st = With<StartMenuUI>("StartMenu", g.transform);
        st.gameObject.AddComponent<UIPanel>();
        st.title = Obj("Title", st.transform);
        GameObject start = Button("Start", st.transform, (st, "StartGame"));
        // The Start collider is kept on StartMenuUI; when it is off, Tap reports Start as
        // disabled.
        st.startBtnCollider = start.GetComponent<BoxCollider>();
        st.labelStartBtn = Label("StartLabel", start.transform, "Start");
        st.slider = With<UISlider>("Rewind", st.transform);
        // Moving the Rewind slider runs OnChangeSlider on the start menu.
        st.slider.onChange.Add(new EventDelegate(st, "OnChangeSlider"));
        g.StartMenu = st;

        PauseMenuUI p = With<PauseMenuUI>("ContinueMenu", g.transform);
        p.gameObject.AddComponent<UIPanel>();
        p.currentHearts = Label("ContinueHearts", p.transform);
        p.buyLbl = Label("BuyLabel", p.transform, "Continue");
        GameObject continueButton = Button("Continue", p.transform, (p, "Continue"));
        // Continue keeps both its collider and a UIPanel of its own.
        p.continueButton = continueButton.GetComponent<BoxCollider>();
        p.continueButtonPanel = continueButton.AddComponent<UIPanel>();
        p.minusHeart = Label("MinusHeart", p.transform);
        p.liquid = With<UI2DSprite>("Countdown", p.transform);
        p.watchAds = Obj("WatchAdsPanel", p.transform);
        p.watchAdsBtn = Button("WatchAds", p.watchAds.transform, (p, "WatchAds"));
        Button("Giveup", p.transform, (p, "Giveup"));
        Button("InviteFriends", p.transform, (p, "inviteFriends"));
        p.tutorialForContinue = Obj("ContinueTutorial", p.transform);
        g.PauseMenu = p;

        g.GameoverMenu = GameOver(g.transform);
        // Game's store returns through InGameUI.LoadPauseFromStore instead of a menu method.
        g.StoreMenu = Store(g.transform, 0, g, "LoadPauseFromStore");

        PauseUI pause = With<PauseUI>("PauseScreen", g.transform);
        pause.gameObject.AddComponent<UIPanel>();
        pause.light_on = With<UI2DSprite>("LightOn", pause.transform);
        Button("Resume", pause.transform, (pause, "UnPauseGame"));
        Button("PauseHome", pause.transform, (pause, "Home"));
        g.pauseGameUI = pause;
    }

    static GameOverUI GameOver(Transform parent)
    {
        GameOverUI o = With<GameOverUI>("GameOver", parent);
        o.gameObject.AddComponent<UIPanel>();
        o.score = Label("GameOverScore", o.transform);
        o.heartNum = Label("GameOverHearts", o.transform);
        o.bestscore = Label("Best", o.transform);
        o.bestscoreBest = Label("BestOfAll", o.transform);
        // Lives sits at (300, 600), and its transform is the target the flying heart aims for.
        o.lives = Label("Lives", o.transform, "", 300, 600);
        o.targetHeart = o.lives.transform;
        o.endScore = Label("EndScore", o.transform);
        o.middleScore = Label("MiddleScore", o.transform);
        o.overlayBar = With<UI2DSprite>("ScoreBar", o.transform);
        o.flyHeart = Obj("FlyHeart", o.transform);
        o.flyHeart.SetActive(false);
        // TopBG and BotBG sit 500 units above and below the centre; the four bottom buttons hang
        // under BotBG.
        o.topBG = Obj("TopBG", o.transform, 0, 500);
        o.botBG = Obj("BotBG", o.transform, 0, -500);
        // Replay runs PreReplay and then Replay, in that order.
        o.replayBtn = Button("Replay", o.botBG.transform, (o, "PreReplay"), (o, "Replay"));
        o.shareBtn = Button("Share", o.botBG.transform, (o, "Share"));
        // Share and Leaderboard each get a 0.5 s state named for its own animation.
        Anim(o.shareBtn, "shareBtnGameover", 0.5f);
        o.leaderboardBtn = Button("GameOverLeaderboard", o.botBG.transform, (o, "Leaderboard"));
        Anim(o.leaderboardBtn, "leaderboardBtnGameover", 0.5f);
        Button("Menu", o.botBG.transform, (o, "LoadMenu"));
        o.hackBG = Obj("HackBG", o.transform);
        o.gameoverText = Obj("GameOverText", o.transform);
        o.highscoreText = Obj("HighscoreText", o.transform);
        o.overlayForRating = With<UIWidget>("RatingOverlay", o.transform);
        ParticleSystem confetti = With<ParticleSystem>("Confetti", o.transform);
        confetti.gameObject.AddComponent<Renderer>();
        o.particles = new[] { confetti };
        o.cameraParticle = Obj("CameraParticle", o.transform);

        AlertDialog dialog = With<AlertDialog>("RatingDialog", o.transform);
        // The rating message uses a UnityEngine.UI.Text component.
        dialog.message = dialog.gameObject.AddComponent<UnityEngine.UI.Text>();
        LinkToGame link = dialog.gameObject.AddComponent<LinkToGame>();
        Button("Rate", dialog.transform, (link, "click"));
        Button("Close", dialog.transform, (dialog, "close"));
        o.ratingDialog = dialog.gameObject;
        // The dialog starts hidden, so Rate and Close cannot be tapped until it is shown.
        o.ratingDialog.SetActive(false);
        return o;
    }

    static GameObject ScorePlus(string name, Transform parent)
    {
        GameObject go = Label(name, parent).gameObject;
        // Each score-plus label carries a 0.5 s "plus" state.
        Anim(go, "plus", 0.5f);
        return go;
    }

    static GameObject Layer(string name)
    {
        Renderer layer = With<Renderer>(name, null);
        // Each layer gets its own material, named after the layer.
        layer.sharedMaterial = new Material { name = name };
        return layer.gameObject;
    }

    /// <summary>A curve's control points, from the local origin up the road, shifting sideways to end at x.</summary>
    static void Curve(Transform curves, string name, params float[] xs)
    {
        Transform curve = Obj(name, curves).transform;
        // Point i sits 2 road units further up at y = 2i, so four points reach y = 6.
        for (int i = 0; i < xs.Length; i++) Obj(name + i, curve, xs[i], 2 * i);
    }

    static GameObject ObstaclePrefab(string name)
    {
        GameObject go = Prefab<MovingObstacle>(name);
        // Every obstacle prefab gets a box collider and a sprite renderer.
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject ScoreItemPrefab()
    {
        GameObject go = Prefab<MusicScale>("ScoreItem");
        go.AddComponent<CircleCollider2D>().radius = 0.25f;
        MusicScale note = go.GetComponent<MusicScale>();
        note.sprite1 = Sprite("Note", go.transform);
        // Two colour sprites, blue and special, are available to the note.
        note.colorSprites = new[] { new Sprite { name = "blue" }, new Sprite { name = "special" } };
        return go;
    }

    static GameObject HeartItemPrefab()
    {
        GameObject go = Prefab<HeartEffects>("HeartItem");
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        HeartEffects heart = go.GetComponent<HeartEffects>();
        heart.heartRender = Sprite("Heart", go.transform);
        heart.heartEffects = Obj("HeartBurst", go.transform);
        // The heart burst starts hidden.
        heart.heartEffects.SetActive(false);
        return go;
    }

    static GameObject ScoreEffectPrefab(string name)
    {
        GameObject go = Prefab<ScoreEffect>(name);
        ScoreEffect effect = go.GetComponent<ScoreEffect>();
        // Type 4 score effect: 0.5 s, size 2, with four Round sprites as children.
        effect.scoreStyle = ScoreEffect.ScoreEffectType.type4;
        effect.time = 0.5f;
        effect.size = 2;
        effect.rounds = Enumerable.Range(0, 4).Select(i => Sprite("Round" + i, go.transform).gameObject).ToArray();
        return go;
    }

    static GameObject SnakePiecePrefab()
    {
        GameObject go = Prefab<Snake>("SnakePiece");
        Snake piece = go.GetComponent<Snake>();
        piece.center = Obj("Center", go.transform);
        piece.centerSprite = Obj("CenterSprite", piece.center.transform);
        piece.sprite = Sprite("Piece", piece.centerSprite.transform);
        // The nesting is Center, then CenterSprite, then Piece; CenterSprite starts inactive,
        // which hides the Piece sprite.
        piece.centerSprite.SetActive(false);
        return go;
    }
}
