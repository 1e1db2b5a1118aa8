// The "Main" scene: the menu camera, the kept GameDelegate (loading block, toast canvas, relay
// message, mixer, sounds, FPS), the main menu with its level panel, credits, store and leaderboard
// screens, and the Facebook manager with the leaderboard.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class MainScene
{
    const string FacebookPageUrl = "https://facebook.example/northwind";
    const string WebsiteUrl = "https://northwind.example/";

    /// <summary>
    /// Each entry gives a store button's type, the prefix for its child object names, its diamond
    /// cost and its description text. CreateStore makes one button per entry, in this order. For
    /// example, "SageTower" yields "SageTowerButton" with children "SageTowerSelection",
    /// "SageTowerLock", "SageTowerCost", "SageTowerUnlocked" and "SageTowerHidden".
    /// </summary>
    static readonly (UnlockPowerButtonType type, string name, int cost, string description)[] Powers =
    {
        (UnlockPowerButtonType.arrowrains, "ArrowRains", 10, "Arrow Rain: arrows fall on every enemy in the area"),
        (UnlockPowerButtonType.lightningsphere, "LightningSphere", 20, "Lightning Sphere: a sphere of lightning strikes the enemies"),
        (UnlockPowerButtonType.sagetower, "SageTower", 10, "Sage Tower: a tower of magic bolts"),
        (UnlockPowerButtonType.esseytower, "EsseyTower", 20, "Essey Tower: a tower of heavy fire"),
        (UnlockPowerButtonType.teleport, "Teleport", 10, "Teleport: Hanuman jumps to any point"),
        (UnlockPowerButtonType.berserk, "Berserk", 20, "Berserk: Hanuman fights twice as hard for 10 seconds"),
        (UnlockPowerButtonType.healing, "Healing", 20, "Healing: a portal that heals Hanuman"),
    };

    /// <summary>
    /// Create is handed over as the builder for the scene named "Main". Every button below names
    /// its handler as a string, so that string must match a method on the button's target object.
    /// </summary>
    public static void Register() { StandIn.RegisterScene("Main", Create); }

    /// <summary>
    /// Shorthand for UiPrefabs.Button that returns the button's GameObject. The method argument is
    /// the handler name on target, argument is passed to it when given, and active false creates
    /// the button hidden.
    /// </summary>
    static GameObject Btn(string name, Transform parent, string caption, Object target, string method, object argument = null, bool active = true)
    {
        return UiPrefabs.Button(name, parent, caption, target, method, argument, active).gameObject;
    }

    /// <summary>
    /// Builds the scene in a fixed order. The camera comes first because the menu keeps a reference
    /// to its controller. The FBManager from CreateFBManager is needed later, when the leaderboard
    /// canvas wires its buttons to it.
    /// </summary>
    static void Create()
    {
        // The menu is given this parent, not the camera itself. The camera sits 10 units back on z
        // under it, looking toward the plane at z 0 where the scene objects lie.
        GameObject cameraController = Build.Obj("CameraController");
        GameObject camera = Build.Obj("Main Camera", cameraController.transform);
        camera.transform.localPosition = new Vector3(0, 0, -10);
        // The "MainCamera" tag is what lets Camera.main find this camera. Host.Screen and
        // Host.Show both go through Camera.main.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Build.Add<CameraAdjustmentPerDevice>(camera, ("cameraSize", 5.3f));

        CreateGameDelegate();
        FBManager fb = CreateFBManager();

        GameObject menuObject = Build.Obj("MainMenuCanvas");
        menuObject.AddComponent<Canvas>();
        // The menu's own AudioSource carries the main theme and becomes the "player" field of
        // MainMenuCanvas.
        var music = menuObject.AddComponent<AudioSource>();
        music.clip = Build.Clip("MainTheme");
        var menu = Build.Add<MainMenuCanvas>(menuObject, ("player", music));
        Transform m = menuObject.transform;
        menu.CameraController = cameraController;
        menu.startButton = Btn("StartButton", m, "Start", menu, "OnStartBtnClick");
        menu.creditsButton = Btn("CreditsButton", m, "Credits", menu, "OnCreditsBtnClick");
        menu.storeButton = Btn("StoreButton", m, "Store", menu, "OnRevealStoreCanvasButtonClicked");
        menu.leaderBoardButton = Btn("LeaderBoardButton", m, "Leaderboard", menu, "OnLeaderBoardButtonClicked");
        menu.musicButton = Btn("MusicButton", m, "Music", menu, "OnMusicBtnClick");
        // The music and sound buttons get toggle components with on and off sprites, in addition
        // to their click handlers on the menu.
        Build.Add<ToggleButton>(menu.musicButton, ("onSprite", Build.Sprite("MusicOn")), ("offSprite", Build.Sprite("MusicOff")));
        menu.soundButton = Btn("SoundButton", m, "Sound", menu, "OnSoundBtnClick");
        Build.Add<ToggleSoundButton>(menu.soundButton, ("onSprite", Build.Sprite("SoundOn")), ("offSprite", Build.Sprite("SoundOff")));
        // The page address is passed as the argument to LoadURL. The website button in the credits
        // panel uses the same handler with a different address.
        menu.fbButton = Btn("FacebookButton", m, "Facebook", menu, "LoadURL", FacebookPageUrl);
        // The profile button starts inactive, and the image under it is also disabled. Both have
        // to be switched on before the picture shows.
        menu.facebookRoundButton = Btn("FacebookRoundButton", m, "Profile", menu, "OnLeaderBoardButtonClicked", active: false);
        menu.fbProfileCanvasImage = Build.Image("FBProfileImage", menu.facebookRoundButton.transform);
        menu.fbProfileCanvasImage.enabled = false;
        menu.facebookShareButton = Btn("FacebookShareButton", m, "Share", menu, "OnFacebookShareButtonClicked", active: false);
        menu.versionText = Build.Label("VersionText", m, "v1.0").gameObject;
        menu.backButton = Btn("BackButton", m, "Back", menu, "OnBackBtnClick", active: false);

        // The level panel starts hidden. Its six buttons each call LoadLevel with their own
        // number, so "Level3Button" calls LoadLevel(3).
        menu.levelPanel = Build.Obj("LevelPanel", m, active: false);
        Build.Label("LevelPanelTitle", menu.levelPanel.transform, "Select Stage");
        for (int n = 1; n <= 6; n++) Btn("Level" + n + "Button", menu.levelPanel.transform, "Level " + n, menu, "LoadLevel", n);

        GameObject decorations = Build.Obj("MainMenuPrefabs");
        // Both decorations loop a one-second "Idle" clip. Their animators reach MainMenuPrefabs as
        // an array in this order: Hanuman first, then Flag.
        Animator[] animators = { Decoration("Hanuman", decorations.transform, -5, -2), Decoration("Flag", decorations.transform, 5, 2) };
        menu.mainMenuPrefabsAnims = Build.Add<MainMenuPrefabs>(decorations, ("prefabsAnimators", animators));

        // A debug object at (-8, 4.4) with a 1.5 by 1.2 box.
        GameObject debug = Build.Obj("DebugObject", null, -8, 4.4f);
        Build.Box(debug, 1.5f, 1.2f);
        debug.AddComponent<DebugObject>();

        // The credits panel stays active at y -9.4, away from the menu at the origin. Its sponsor
        // logos sit at x -4 and 4 within it.
        GameObject credits = Build.Obj("CreditsPanel", null, 0, -9.4f);
        credits.AddComponent<Canvas>();
        Build.Label("CreditsText", credits.transform, "Made by Northwind Interactive");
        Btn("WebsiteButton", credits.transform, "Website", menu, "LoadURL", WebsiteUrl);
        Sponsor("SponsorOne", credits.transform, -4, "https://sponsor-one.example/");
        Sponsor("SponsorTwo", credits.transform, 4, "https://sponsor-two.example/");

        // The store and the leaderboard are built last because their back buttons call handlers on
        // menu. The menu keeps both canvases as fields.
        menu.storeCanvas = CreateStore(menu);
        CreateLeaderBoardCanvas(menu, fb);
    }

    /// <summary>
    /// Places an object at (x, y) with an Animator that loops a one-second "Idle" clip, and returns
    /// that Animator.
    /// </summary>
    static Animator Decoration(string name, Transform parent, float x, float y)
    {
        var anim = Build.Obj(name, parent, x, y).AddComponent<Animator>();
        anim.AddClip("Idle", 1f, loop: true);
        return anim;
    }

    /// <summary>
    /// A sponsor logo at (x, -1.6) under the credits panel, with a 3 by 1.5 box, holding its
    /// address in the Sponsor component's url field.
    /// </summary>
    static void Sponsor(string name, Transform parent, float x, string url)
    {
        GameObject logo = Build.Obj(name, parent, x, -1.6f);
        Build.Box(logo, 3f, 1.5f);
        Build.Add<Sponsor>(logo, ("url", url));
    }

    /// <summary>
    /// The game delegate starts with a fresh GameData. Its FPS component is added but disabled.
    /// </summary>
    static void CreateGameDelegate()
    {
        GameObject root = Build.Obj("GameDelegate");
        var gd = Build.Add<GameDelegate>(root, ("gameData", new GameData()));
        Build.Add<FPS>(root).enabled = false;

        // The loading block starts inactive. Its bar runs from BarStart at (-4, -3) to BarEnd at
        // (4, -3), while the monkey and the fireball start inactive.
        GameObject block = Build.Obj("LoadingBlock", root.transform, active: false);
        Build.Image("LoadingBackground", block.transform);
        UiPrefabs.Tmp("LoadingBlockText", block.transform, "Loading...");
        Build.Add<LoadingBlock>(block,
            ("monkey", Build.Obj("LoadingMonkey", block.transform, -4, -3, active: false).transform),
            ("barStart", Build.Obj("BarStart", block.transform, -4, -3).transform),
            ("barEnd", Build.Obj("BarEnd", block.transform, 4, -3).transform),
            ("fireball", Build.Obj("LoadingFireball", block.transform, active: false)));
        // The block opens in "FadeIn". Both fade clips last 0.25 seconds and do not loop.
        var fade = block.AddComponent<Animator>();
        fade.defaultState = "FadeIn";
        fade.AddClip("FadeIn", 0.25f, loop: false);
        fade.AddClip("FadeOut", 0.25f, loop: false);
        gd.LoadingBlock = block;
        gd.dimBlack = Build.Image("DimBlack", root.transform, active: false).gameObject;

        GameObject canvas = Build.Obj("DelegateCanvas", root.transform);
        canvas.AddComponent<Canvas>();
        gd.DelegateCanvas = canvas;
        // The relay message object's own TextMeshPro text is handed to its RelayMessage component
        // as m_textMeshPro.
        TextMeshProUGUI relay = UiPrefabs.Tmp("RelayMessage", canvas.transform);
        gd.relayMessageTM = Build.Add<RelayMessage>(relay.gameObject, ("m_textMeshPro", relay));

        // One mixer with two snapshots, "Paused" and "Unpaused", that both point back at it.
        // AudioMixController gets all three.
        var mixer = new AudioMixer { name = "MasterMixer" };
        gd.audioMixController = Build.Add<AudioMixController>(Build.Obj("AudioMixController", root.transform),
            ("masterMixer", mixer),
            ("paused", new AudioMixerSnapshot { name = "Paused", audioMixer = mixer }),
            ("unpaused", new AudioMixerSnapshot { name = "Unpaused", audioMixer = mixer }));

        GameObject sounds = Build.Obj("AudioManager", root.transform);
        var manager = Build.Add<AudioManager>(sounds, ("player", sounds.AddComponent<AudioSource>()));
        // Each name here is used twice: as the AudioManager field that Build.Set fills, and as the
        // clip to load. A new sound therefore needs a field with exactly the clip's name.
        foreach (string clip in new[] { "buttonClickSound", "metalButtonClickSound", "ButtonSelectSound", "towerBuildSound", "towerSellSound",
            "buzzerSound", "onSwitchSound", "offSwitchSound", "buyNewPowerSound", "notEnoughCreditSound", "rewardSound",
            "oneDiamondSound", "twoDiamondSound", "threeDiamondSound" })
            Build.Set(manager, clip, Build.Clip(clip));
    }

    static FBManager CreateFBManager()
    {
        // The leaderboard row prefab is made by a factory. Each row holds a Rank, a Name and a
        // Score label.
        GameObject row = Build.Prefab(() =>
        {
            GameObject r = Build.Obj("LeaderBoardRow");
            Build.Label("Rank", r.transform);
            Build.Label("Name", r.transform);
            Build.Label("Score", r.transform);
            return r;
        });
        GameObject go = Build.Obj("FBManager");
        // The leaderboard address comes from the LEADERBOARD_URL environment variable, with a
        // local default when it is unset.
        Build.Add<LeaderBoard>(go,
            ("leaderBoardURL", Environment.GetEnvironmentVariable("LEADERBOARD_URL") ?? "http://127.0.0.1:5080/leaderboard"),
            ("leaderBoardRowPrefab", row));
        return Build.Add<FBManager>(go);
    }

    static GameObject CreateStore(MainMenuCanvas menu)
    {
        // The store starts hidden at x 16, and the leaderboard canvas starts hidden at x -16, on
        // the opposite side of the menu.
        GameObject root = Build.Obj("StoreCanvas", null, 16, 0, active: false);
        root.AddComponent<Canvas>();
        Transform s = root.transform;
        var store = Build.Add<StoreCanvas>(root);
        Build.Label("StoreTitle", s, "Store");
        Build.Set(store, "diamondInfoText", Build.Label("DiamondInfoText", s));
        Build.Set(store, "descriptionLabel", UiPrefabs.Tmp("DescriptionLabel", s, "Use diamonds to unlock these powers"));
        foreach (var power in Powers) PowerButton(store, s, power.type, power.name, power.cost, power.description);

        // The unlock button gets its text label added separately. Its UnlockButton component is
        // stored on the store as unlockButtonScript.
        GameObject unlock = Build.Button("UnlockButton", s, store, "UnlockButtonClicked").gameObject;
        UiPrefabs.Tmp("UnlockButtonText", unlock.transform, "Unlock");
        Build.Set(store, "unlockButtonScript", unlock.AddComponent<UnlockButton>());
        Btn("StoreBackButton", s, "Back", menu, "OnStoreCanvasBackButtonClicked");
        return root;
    }

    static void PowerButton(StoreCanvas store, Transform parent, UnlockPowerButtonType type, string name, int cost, string description)
    {
        // Builds one store button from a Powers entry. Its cost label starts empty, and the
        // "selection" and "unlocked" children start inactive.
        Button button = Build.Button(name + "Button", parent);
        Transform b = button.transform;
        var power = Build.Add<UnlockPowerButton>(button.gameObject);
        power.unlockPowerButtonType = type;
        power.description = description;
        power.cost = cost;
        power.selectionImage = Build.Image(name + "Selection", b, active: false).gameObject;
        power.lockLabel = UiPrefabs.Tmp(name + "Lock", b, name + " locked").gameObject;
        power.costLabel = UiPrefabs.Tmp(name + "Cost", b).gameObject;
        power.unlockLabel = UiPrefabs.Tmp(name + "Unlocked", b, name + " unlocked", active: false).gameObject;
        power.disableImage = Build.Label(name + "Hidden", b, name + " hidden").gameObject;
        var anim = button.gameObject.AddComponent<Animator>();
        // The reveal clip lasts 0.5 seconds and sends HideDisableImage at 0.5 seconds, its very
        // end.
        anim.AddClip("PowerButton_Reveal", 0.5f, loop: false).MessageAt(0.5f, "HideDisableImage");
        // The listener is persistent and passes this button's UnlockPowerButton to
        // StoreCanvas.UnlockPowerButtonClicked, so the store can tell which power was chosen.
        button.onClick.AddPersistentListener(store, "UnlockPowerButtonClicked", power);
    }

    static void CreateLeaderBoardCanvas(MainMenuCanvas menu, FBManager fb)
    {
        GameObject root = Build.Obj("LeaderBoardCanvas", null, -16, 0, active: false);
        root.AddComponent<Canvas>();
        Transform l = root.transform;
        Build.Label("LeaderBoardTitle", l, "Leaderboard");
        menu.leaderBoardCanvas = root;
        menu.leaderBoardRowLayout = Build.Obj("RowLayout", l);
        // The "+2 diamonds" button starts hidden and calls HideLeaderBoardDiamond on the menu.
        menu.leaderBoardDiamond = Btn("LeaderBoardDiamond", l, "+2 diamonds", menu, "HideLeaderBoardDiamond", active: false);
        Btn("LeaderBoardBackButton", l, "Back", menu, "OnLeaderBoardCanvasBackButtonClicked");
        // These five buttons call FBManager methods directly by name, with no argument.
        Btn("InviteButton", l, "Invite", fb, "FacebookInvite");
        Btn("GameRequestButton", l, "Request", fb, "FacebookGameRequest");
        Btn("FriendsButton", l, "Friends", fb, "GetFriendsPlayingThisGame");
        Btn("AppEventButton", l, "Event", fb, "LogEvent");
        Btn("LogoutButton", l, "Logout", fb, "FacebookLogout");
    }
}
