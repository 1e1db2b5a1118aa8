// The splash, main menu, store, ads, Facebook/leaderboard, remote settings, camera, debug and toast
// jobs (J1-J3, J5, J18-J24 of JOBS.md), played through the host as a player would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game from first launch through the splash, the main menu and the screens outside a
/// level. Play.Start returns a save directory, and passing it to a later Play.Start(dir) carries
/// saved settings and progress over to that launch. Do and Log fail the test when the host reports
/// a press on a button that isn't active, and Show returns the labelled screen text that the tests
/// search. Arguments to Play.Start pick the platform, the screen size or failing ads. Environment
/// variables point the game at a leaderboard server or a remote settings file, and each test
/// restores them in a finally block. StartLeaderboardServer launches that server as a separate
/// dotnet process for the first J20 test.
/// </summary>
public class MenuJobTests
{
    /// <summary>
    /// Arguments to Play.Start that run as Android; the ad, leaderboard and remote-settings tests
    /// use them.
    /// </summary>
    static readonly string[] Android = { "--platform", "Android" };

    /// <summary>Runs host commands; every pressed button must have been there.</summary>
    static void Do(params string[] commands)
    {
        // Play.Run reports a missing button as text rather than throwing, so this check turns such
        // a press into a test failure.
        Assert.DoesNotContain("no active button", Play.Run(commands));
    }

    static string Show() { return Play.Run("show"); }

    /// <summary>What the game and its stand-ins log while the commands run.</summary>
    static string Log(params string[] commands)
    {
        string log = Play.Log(commands);
        Assert.DoesNotContain("no active button", log);
        return log;
    }

    /// <summary>
    /// Not cached: each read goes through GameDelegate.instance, so after a restart it follows
    /// whatever instance is current.
    /// </summary>
    static GameData Data { get { return GameDelegate.instance.gameData; } }

    static float Mixer(string name)
    {
        float level;
        // GetFloat returns false when the mixer has no parameter of that name; asserting it stops
        // a wrong name from reading as 0.
        Assert.True(GameDelegate.instance.audioMixController.masterMixer.GetFloat(name, out level));
        return level;
    }

    static string Sprite(string name) { return Play.Get<Image>(name).sprite.name; }

    static Vector3 Pos(string name) { return Play.Find(name).transform.position; }

    static string Relay { get { return Play.Get<TMP_Text>("RelayMessage").text; } }

    /// <summary>
    /// Four seconds cover the camera pan to the store, which J2 finds in place after 3.5 s.
    /// </summary>
    static readonly string[] ToStore = { "press StoreButton", "wait 4" };
    /// <summary>In the store on a phone: a locked power too dear for the diamonds, the reward toast, watch.</summary>
    static readonly string[] WatchAd = { "press TeleportButton", "press UnlockButton", "press RewardWatchButton" };

    [Fact]
    public void J1_FirstLaunchTypesPrologueThenMain_SkipLoadsMainAtOnce_LaterLaunchesGoStraightToMain()
    {
        string dir = Play.Start();
        Assert.True(Play.Get<AudioSource>("SplashLauncher").isPlaying);
        Play.Run("wait 1");
        // Substring(16) drops the 16-character "PrologueDialog: " prefix, leaving the text typed
        // so far.
        string typed = Show().Split('\n').Single(l => l.StartsWith("PrologueDialog: ")).Substring(16).TrimEnd();
        string full = Play.Get<TMP_Text>("PrologueDialog").text;
        // After 1 s the dialog must be partly typed: more than 3 characters, less than a quarter
        // of the full text, and a prefix of it.
        Assert.True(typed.Length > 3 && typed.Length < full.Length / 4 && full.StartsWith(typed), typed);
        // The splash is still showing at 40 s and has reached Main by 52 s.
        Play.Run("wait 40");
        Assert.Equal("Splash", Play.Scene);
        Play.Run("wait 12");
        Assert.Equal("Main", Play.Scene);

        Play.Start(dir);    // the saved MusicToggle (1 by default) plays the splash music
        Assert.True(Play.Get<AudioSource>("SplashLauncher").isPlaying);
        Play.Run("wait 0.3");
        Assert.Equal("Main", Play.Scene);

        // A fresh directory again, so this is a first launch with the prologue; after Skip, the
        // game reaches Main within half a second.
        Play.Start();
        Do("wait 0.2", "press SkipButton");
        Assert.Contains("LoadingText: Loading...", Show());
        Assert.False(Play.Find("PrologueDialog").activeSelf);
        Play.Run("wait 0.5");
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void J2_MenuButtonsPanToTheirScreens_BackReturns_LinksOpen()
    {
        Play.Start();
        Play.ToMain();
        Do("press StartButton", "wait 3");
        // Each menu screen is a fixed camera position: the level panel above at y 9.6, the credits
        // below at -9.4 and the store to the right at x 16.
        Assert.Equal(new Vector3(0, 9.6f, 0), Pos("CameraController"));
        Assert.True(Play.Find("LevelPanel").activeInHierarchy && Play.Find("BackButton").activeInHierarchy);
        Assert.False(Play.Find("StartButton").activeSelf);
        Do("press BackButton", "wait 3");
        Assert.Equal(Vector3.zero, Pos("CameraController"));
        Assert.False(Play.Find("LevelPanel").activeSelf);
        Assert.Contains("StartButton: Start", Show());

        Do("press CreditsButton", "wait 3");
        Assert.Equal(new Vector3(0, -9.4f, 0), Pos("CameraController"));
        // A world-space click at (-4, -11) on the credits screen opens a link; the test reads
        // Application.lastOpenedURL to check it.
        Do("click -4 -11");
        Assert.Equal("https://sponsor-one.example/", Application.lastOpenedURL);
        Do("press WebsiteButton");
        Assert.Equal("https://northwind.example/", Application.lastOpenedURL);
        Do("press BackButton", "wait 3", "press FacebookButton");
        Assert.Equal("https://facebook.example/northwind", Application.lastOpenedURL);

        Do("press StoreButton", "wait 3.5");
        Assert.Equal(new Vector3(16, 0, 0), Pos("CameraController"));
        Assert.True(Play.Find("StoreCanvas").activeSelf);
        Do("press StoreBackButton", "wait 3");
        Assert.Equal(Vector3.zero, Pos("CameraController"));
        Assert.False(Play.Find("StoreCanvas").activeSelf);
        Assert.Contains("CreditsButton: Credits", Show());
    }

    [Fact]
    public void J3_MusicAndSoundSwitches_SetMixerAndSave_KeptAtNextStart_AndInPauseDialog()
    {
        string dir = Play.Start();
        Play.ToMain();
        Do("press MusicButton", "press SoundButton");
        Assert.Equal("MusicOff", Sprite("MusicButton"));
        Assert.Equal("SoundOff", Sprite("SoundButton"));
        // -80 dB is the mixer's floor, used for a channel that is switched off; the 0 dB seen
        // after switching back on is full level.
        Assert.Equal(-80f, Mixer("MusicVolume"));
        Assert.Equal(-80f, Mixer("SFXVolume"));

        // The same directory, so the switches must survive a restart.
        Play.Start(dir);
        Assert.False(Play.Get<AudioSource>("SplashLauncher").isPlaying);    // MusicToggle 0 in PlayerPrefs
        Play.Run("wait 0.5");
        Assert.False(Data.MusicToggle || Data.soundToggle);
        Assert.Equal("MusicOff", Sprite("MusicButton"));
        Assert.Equal("SoundOff", Sprite("SoundButton"));
        Assert.Equal(-80f, Mixer("MusicVolume"));
        Assert.Equal(-80f, Mixer("SFXVolume"));

        // The pause dialog's buttons mirror the saved off state, and toggling them sets the same
        // GameData, mixer and PlayerPrefs values as the menu switches do.
        Do("press StartButton", "wait 3", "press Level2Button", "wait 1", "press PauseButton");
        Assert.Equal("MusicOff", Sprite("PauseMusicButton"));
        Do("press PauseMusicButton", "press PauseSoundButton");
        Assert.Equal("MusicOn", Sprite("PauseMusicButton"));
        Assert.Equal("SoundOn", Sprite("PauseSoundButton"));
        Assert.True(Data.MusicToggle && Data.soundToggle);
        Assert.Equal(0f, Mixer("MusicVolume"));
        Assert.Equal(0f, Mixer("SFXVolume"));
        Assert.Equal(1, PlayerPrefs.GetInt("MusicToggle"));
    }

    [Fact]
    public void J5_LevelButtonShowsLoadingBlock_MonkeyFollowsProgress_LevelLoads_BlockHiddenAndTimeRestored()
    {
        Play.Start();
        Play.ToMain();
        // Escape on the level panel brings up the exit toast, so loading starts with timeScale at
        // 0.
        Do("press StartButton", "wait 3", "key Escape", "wait 1.5");    // the exit toast freezes time
        Assert.Equal(0f, Time.timeScale);
        Do("press Level2Button");
        Assert.Contains("LoadingBlockText: Loading...", Show());
        Transform monkey = Play.Find("LoadingMonkey").transform;
        var xs = new List<float>();
        // Samples the monkey's x once per frame while the loading block shows, up to 50 samples.
        while (Play.Find("LoadingBlock").activeSelf && xs.Count < 50)
        {
            xs.Add(monkey.position.x);
            Host.Frame();
        }
        Assert.Equal("Level2", Play.Scene);
        Assert.False(Play.Find("LoadingBlock").activeSelf);
        // Loading restores time scale 1 even though it began at 0.
        Assert.Equal(1f, Time.timeScale);
        // The monkey starts at -4 and ends at 4 to three places, stops inside the middle on at
        // least five frames, and never moves back.
        Assert.Equal(-4f, xs[0], 3);
        Assert.Equal(4f, xs.Last(), 3);
        Assert.True(xs.Count(x => x > -3.5f && x < 3.5f) >= 5, string.Join(" ", xs));
        Assert.Equal(xs.OrderBy(x => x), xs);
    }

    [Fact]
    public void J18_StoreRevealsByLevels_UnlocksWithDiamondsAndSaves_ShortfallToast()
    {
        string dir = Play.Start();
        Play.ToMain();
        // Set directly before the store opens, so the shown count and the unlock cost can be
        // checked against 15.
        Data.diamondEarned = 15;
        Do(ToStore);
        string show = Show();
        Assert.Contains("DiamondInfoText: 15", show);
        Assert.Contains("LightningSphereHidden: LightningSphere hidden", show);   // level 2 not open
        Assert.DoesNotContain("ArrowRainsHidden", show);
        Assert.Contains("ArrowRainsLock: ArrowRains locked", show);

        Do("press ArrowRainsButton");
        show = Show();
        // The cost of 10 is shown once ArrowRains is selected; unlocking it leaves 15 - 10 = 5
        // diamonds.
        Assert.Contains("ArrowRainsCost: 10", show);
        Assert.DoesNotContain("ArrowRainsLock", show);
        Assert.Contains("DescriptionLabel: Arrow Rain: arrows fall", show);
        Assert.Equal(new Color(1f, 0.8196079f, 0.1058824f), Play.Get<TMP_Text>("UnlockButtonText").color);
        Do("press UnlockButton");
        Assert.True(Data.unlockDockPower2);
        Assert.Equal(5, Data.diamondEarned);
        show = Show();
        Assert.Contains("ArrowRainsUnlocked: ArrowRains unlocked", show);
        Assert.Contains("DiamondInfoText: 5", show);

        // With 5 diamonds, unlocking Teleport fails with a toast and leaves unlockTeleport false.
        Do("press TeleportButton", "press UnlockButton");
        show = Show();
        Assert.Contains("ToastTitle: Not Enough Diamond", show);
        Assert.Contains("ToastDescription: You will need 5 ", show);
        Assert.False(Data.unlockTeleport);
        // LightningSphere stays hidden until level 2 opens, so selecting it only explains how to
        // reach it.
        Do("press LightningSphereButton");
        Assert.Contains("DescriptionLabel: Win the next level to access this power", Show());
        Assert.True(Play.Find("LightningSphereSelection").activeSelf);
        // Unlocking an already unlocked power resets the description and spends nothing.
        Do("press ArrowRainsButton", "press UnlockButton");
        Assert.Contains("DescriptionLabel: Select one of the above buttons", Show());
        Assert.Equal(5, Data.diamondEarned);

        // After a restart the unlock and the balance of 5 are still there, loaded from the save.
        Play.Start(dir);
        Play.Run("wait 0.5");
        Assert.True(Data.unlockDockPower2);
        Assert.Equal(5, Data.diamondEarned);
    }

    [Fact]
    public void J19_RewardVideoAddsDiamondUpToDailyCap_FailedAdsFallBackToInterstitialOrToast()
    {
        Play.Start(null, Android);
        Play.ToMain();
        Do(ToStore);
        GameDelegate.instance.HandleRewardBasedVideoClosed(null, EventArgs.Empty);   // closed before its end: no reward
        Assert.Equal(0, Data.diamondEarned);
        Assert.Equal(0, Data.dailyAdCap);
        // Each of three watches adds one diamond and one to dailyAdCap; the fourth watch hits the
        // cap of 3, shows a toast and adds nothing.
        for (int i = 1; i <= 3; i++)
        {
            Do(WatchAd);
            Assert.Equal(i, Data.diamondEarned);
            Assert.Equal(i, Data.dailyAdCap);
        }
        Assert.Contains("DiamondInfoText: 3", Show());
        Do(WatchAd);
        Assert.Contains("ToastTitle: Maximum Daily Ads Reached", Show());
        Assert.Equal(3, Data.diamondEarned);

        // --fail-ads with no further argument: no ad plays, an Error toast shows and no diamond is
        // given.
        Play.Start(null, "--platform", "Android", "--fail-ads");
        Play.ToMain();
        Do(ToStore);
        Do(WatchAd);
        Assert.Contains("ToastTitle: Error", Show());
        Assert.Equal(0, Data.diamondEarned);
        Play.Start(null, "--platform", "Android", "--fail-ads", "rewarded");   // the interstitial plays
        Play.ToMain();
        Do(ToStore);
        Do(WatchAd);
        Assert.Equal(1, Data.diamondEarned);
        Assert.Equal(1, Data.dailyAdCap);
    }

    static int FreePort()
    {
        // Binding port 0 lets the OS choose a free loopback port; the listener stops at once, so
        // the port is free for the server, or left with nothing listening in the second J20 test.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Starts the leaderboard stand-in server (stubs/LeaderboardServer) on a free port.</summary>
    static Process StartLeaderboardServer(out int port)
    {
        // Trailing separators are trimmed so that GetDirectoryName steps up one folder instead of
        // only dropping the slash.
        string root = AppContext.BaseDirectory.TrimEnd('/', '\\');
        string configuration = Path.GetFileName(Path.GetDirectoryName(root));   // bin/<Configuration>/net10.0
        while (!File.Exists(Path.Combine(root, "Game.slnx"))) root = Path.GetDirectoryName(root);
        port = FreePort();
        // DOTNET_HOST_PATH, when set, names the dotnet executable to use; otherwise plain dotnet
        // is run.
        var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        // ArgumentList passes each argument as it is, so paths with spaces need no quoting; the
        // "--" separates the dotnet run options from the port handed to the server.
        foreach (string arg in new[] { "run", "--project", Path.Combine(root, "stubs", "LeaderboardServer"), "-c", configuration, "--", port.ToString() })
            start.ArgumentList.Add(arg);
        Process server = Process.Start(start);
        // Reads output lines until one contains "listening"; if output ends first, the server
        // exited without becoming ready.
        var ready = System.Threading.Tasks.Task.Run(() =>
        {
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null)
                if (line.Contains("listening")) return true;
            return false;
        });
        // Allows two minutes for building and starting the server; on a timeout or an early exit,
        // the whole process tree is killed before the test fails.
        if (!ready.Wait(TimeSpan.FromMinutes(2)) || !ready.Result)
        {
            server.Kill(true);
            throw new Exception("the leaderboard server did not start");
        }
        return server;
    }

    [Fact]
    public void J20_LeaderboardLogsInPostsScoreShowsRanks_DiamondOnce_FacebookCalls_WelcomeBack()
    {
        // The old value is kept for the finally block, because environment variables are
        // process-wide.
        string url = Environment.GetEnvironmentVariable("LEADERBOARD_URL");
        int port;
        Process server = StartLeaderboardServer(out port);
        try
        {
            Environment.SetEnvironmentVariable("LEADERBOARD_URL", "http://127.0.0.1:" + port + "/leaderboard");
            string dir = Play.Start(null, Android);
            Play.ToMain();
            Data.hasClearLevel1 = true;     // as winning level 1 leaves it
            Data.scorePerLevel[1] = 300;
            // 300 + 211 makes the 511 that is posted: the total over all levels.
            Data.scorePerLevel[2] = 211;
            GameDelegate.instance.SaveGameData();
            // A restart loads the saved flag and scores; before any login, the share button is
            // hidden.
            Play.Start(dir, Android);
            Play.Run("wait 0.5");
            Assert.False(Play.Find("FacebookShareButton").activeSelf);

            string log = Log("press LeaderBoardButton", "wait 0.3");
            Assert.Equal(Facebook.Unity.LocalPlayer.Id, Data.playerID);
            Assert.Equal(Facebook.Unity.LocalPlayer.Name, Data.playerName);
            // The profile picture is saved in the save directory, named after the player id.
            Assert.True(File.Exists(Path.Combine(dir, Data.playerID + ".png")));
            Assert.Contains("Posting Score: 511", log);
            Assert.Equal("Your Rank: 1 (Score: 511)", Relay);
            Play.Run("wait 3");
            // The leaderboard screen is to the left, at x -16.
            Assert.Equal(new Vector3(-16, 0, 0), Pos("CameraController"));
            string show = Show();
            Assert.Contains("Rank: 1", show);
            Assert.Contains("Name: " + Data.playerName, show);
            Assert.Contains("Score: 511", show);

            // Claiming the leaderboard diamond raises the count to 2 and hides the button.
            Do("press LeaderBoardDiamond");
            Assert.Equal(2, Data.diamondEarned);
            Assert.False(Play.Find("LeaderBoardDiamond").activeSelf);

            Play.Start(dir, Android);   // the login is kept: no new login, friends still answer
            log = Log("wait 0.5", "press LeaderBoardButton", "wait 4", "press InviteButton", "press GameRequestButton", "press FriendsButton", "press AppEventButton");
            Assert.DoesNotContain("logged in", log);
            Assert.Contains("[Facebook] app invite", log);
            Assert.Contains("[Facebook] app request", log);
            Assert.Contains("[Facebook] Graph GET /me/friends -> {", log);
            Assert.Contains("[Facebook] app event fb_mobile_tutorial_completion", log);
            Do("press LeaderBoardBackButton", "wait 4");
            // Once logged in, the menu's share button is active and shares the app's link.
            log = Log("press FacebookShareButton");
            Assert.Contains("shared http://pelvenor.example/app/elrarex/", log);
            // Logout ends the Facebook session, but the saved name still brings the welcome on the
            // next start.
            Do("press LeaderBoardButton", "wait 4", "press LogoutButton");
            Assert.False(Facebook.Unity.FB.IsLoggedIn);

            Play.Start(dir, Android);
            Play.Run("wait 0.3");
            Assert.Equal("Welcome Back, " + Data.playerName + "!", Relay);
            Assert.True(Play.Get<Image>("FBProfileImage").enabled);
            Assert.True(Play.Find("FacebookShareButton").activeSelf);
            Assert.False(Play.Find("LeaderBoardDiamond").activeSelf);    // claimed once
            Assert.Equal(2, Data.diamondEarned);
        }
        finally
        {
            // The server is killed and the variable restored whether or not the test passed.
            server.Kill(true);
            server.WaitForExit();
            Environment.SetEnvironmentVariable("LEADERBOARD_URL", url);
        }
    }

    [Fact]
    public void J20_LeaderboardWithoutClearedLevelOrServer_ShowsNoScoreAndCantConnectToasts()
    {
        string url = Environment.GetEnvironmentVariable("LEADERBOARD_URL");
        try
        {
            // A free port with no listener, so the leaderboard request can't connect.
            Environment.SetEnvironmentVariable("LEADERBOARD_URL", "http://127.0.0.1:" + FreePort() + "/leaderboard");
            Play.Start(null, Android);
            Play.ToMain();
            // hasClearLevel1 is false on a fresh save, so there is no score to post, and the
            // camera stays on the menu.
            Do("press LeaderBoardButton");
            Assert.Contains("ToastTitle: No Score", Show());
            Assert.Equal(Vector3.zero, Pos("CameraController"));
            Do("press ToastDoneButton");

            Data.hasClearLevel1 = true;
            Facebook.Unity.LocalPlayer.Name = null;   // a profile without a name: the saved one is kept
            Do("press LeaderBoardButton", "wait 0.2");
            Assert.Contains("ToastTitle: Can't Connect to Leaderboard", Show());
            Assert.Equal("Can't Connect to Leaderboard", Relay);
            Assert.Equal(Facebook.Unity.LocalPlayer.Id, Data.playerID);
            Assert.Equal("", Data.playerName);
        }
        finally
        {
            // Restores the static profile name for later tests, from FB_PLAYER_NAME or else
            // "Player".
            Facebook.Unity.LocalPlayer.Name = Environment.GetEnvironmentVariable("FB_PLAYER_NAME") ?? "Player";
            Environment.SetEnvironmentVariable("LEADERBOARD_URL", url);
        }
    }

    [Fact]
    public void J21_RemoteSettingsChooseAdsNetwork_DragThreshold_AndKingsHealth()
    {
        string old = Environment.GetEnvironmentVariable("REMOTE_SETTINGS");
        string settings = Path.GetTempFileName();
        // AdsNetwork 1 is expected to pay the reward through Unity Ads rather than Google Mobile
        // Ads, the drag threshold becomes 0.5, and PlayerHealthAdjustment2 of -100 appears in
        // level 2 as king health 200.
        File.WriteAllText(settings, "{\"AdsNetwork\":1,\"DefaultDragCameraMinDistance\":0.5,\"PlayerHealthAdjustment2\":-100}");
        try
        {
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS", settings);
            Play.Start(null, Android);
            Play.ToMain();
            string log = Log(ToStore.Concat(WatchAd).ToArray());
            Assert.Contains("[UnityAds] rewardedVideo: Finished", log);
            Assert.DoesNotContain("[GoogleMobileAds] rewarded video played", log);
            Assert.Equal(1, Data.diamondEarned);

            Do("press StoreBackButton", "wait 3", "press StartButton", "wait 3", "press Level2Button", "wait 1");
            Assert.Contains("Health: 20", Show());
            Assert.Equal(200, Play.Get<Tower>("KingTower").healthPoints);
            Do("drag 0 0 -0.4 0");      // past the default 0.1, within the remote 0.5
            Assert.Equal(0f, Pos("Main Camera").x);
            // A drag of 1 passes the 0.5 threshold; dragging left moves the camera to the right.
            Do("drag 0 0 -1 0");
            Assert.True(Pos("Main Camera").x > 0.5f);
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTE_SETTINGS", old);
        }
    }

    [Fact]
    public void J22_DraggingPansLevelCameraWithinClampsPastThreshold_4by3ScreenGetsItsCameraSize()
    {
        // A 4:3 screen, expected to get orthographic size 5.3.
        Play.Start(null, "--screen", "1024x768");
        Play.ToMain();
        Assert.Equal(5.3f, Play.Get<Camera>("Main Camera").orthographicSize);
        Do("press StartButton", "wait 3", "press Level2Button", "wait 1");
        Do("drag 0 0 -4 -3");
        Assert.Equal(2f, Pos("Main Camera").x, 3);      // clamped at x 2, y 1
        Assert.Equal(1f, Pos("Main Camera").y, 3);
        // A drag of 0.05 stays under the default threshold of 0.1, so the camera doesn't move.
        Do("drag 0 0 0.05 0");
        Assert.Equal(2f, Pos("Main Camera").x, 3);
        // The camera moves against the drag: (3, 3) from (2, 1) ends at (-1, -1), which is the
        // lower clamp on both axes.
        Do("drag 0 0 3 3");
        Assert.Equal(-1f, Pos("Main Camera").x, 2);
        Assert.Equal(-1f, Pos("Main Camera").y, 2);
    }

    [Fact]
    public void J23_DebugCornerTaps_SevenShowFps_ThirtyAddFiveDiamonds_ThirtyOneHideIt()
    {
        Play.Start();
        Play.ToMain();
        // A world point near the top-left corner; tap counts add up across the calls below.
        string tap = "click -8 4.4";
        Do(Enumerable.Repeat(tap, 7).ToArray());
        Play.Run("wait 0.1");
        Assert.Matches(@"GUI: \d+ fps", Show());
        // Taps 8 to 29 add nothing, the 30th gives 5 diamonds, and the 31st hides the fps display.
        Do(Enumerable.Repeat(tap, 22).ToArray());
        Assert.Equal(0, Data.diamondEarned);
        Do(tap);
        Assert.Equal(5, Data.diamondEarned);
        Assert.Contains("GUI: ", Show());
        Do(tap, "wait 0.1");
        Assert.DoesNotContain("GUI: ", Show());
        Assert.Equal(5, Data.diamondEarned);
    }

    [Fact]
    public void J24_ToastReplacesTheOldAndDoneClosesIt_RelayMessageTypesThenStudioName()
    {
        string dir = Play.Start();
        Play.ToMain();
        // The saved id and name make the next start greet the player by name.
        Data.playerID = "42";
        Data.playerName = "Dara";
        GameDelegate.instance.SaveGameData();
        Play.Start(dir);
        Play.Run("wait 0.4");
        // Substring(14) drops the 14-character "RelayMessage: " prefix.
        string typed = Show().Split('\n').Single(l => l.StartsWith("RelayMessage: ")).Substring(14).TrimEnd();
        // At 0.4 s the welcome must be partly typed, a prefix shorter than the whole greeting.
        Assert.True(typed.Length > 0 && typed.Length < "Welcome Back, Dara!".Length && "Welcome Back, Dara!".StartsWith(typed), typed);
        Play.Run("wait 0.8");
        Assert.Contains("RelayMessage: Welcome Back, Dara!", Show());
        Play.Run("wait 1.5");
        Assert.Contains("RelayMessage: ©Northwind Interactive", Show());
        // Setting the text starts a typing run; a second set 0.5 s later must replace it, so after
        // 0.8 s only the second message shows.
        GameDelegate.instance.relayMessageTM.text = "Hi";
        Play.Run("wait 0.5");
        GameDelegate.instance.relayMessageTM.text = "Getting profile picture";   // the first one's typing is dropped
        Play.Run("wait 0.8");
        Assert.Equal("Getting profile picture", Relay);

        Do(ToStore);
        // Unlock is pressed twice with too few diamonds: the second toast replaces the first,
        // leaving one ToastTitle object and one entry in activeToasts.
        Do("press TeleportButton", "press UnlockButton", "press UnlockButton");
        Assert.Single(StandIn.Objects(), g => g.name == "ToastTitle");
        Assert.Contains("ToastTitle: Not Enough Diamond", Show());
        Assert.Single(GameDelegate.instance.activeToasts);
        Do("press ToastDoneButton");
        // Done removes the toast's objects and clears activeToasts.
        Assert.DoesNotContain(StandIn.Objects(), g => g.name == "ToastTitle");
        Assert.Empty(GameDelegate.instance.activeToasts);
    }
}
