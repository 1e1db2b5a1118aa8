// The game's start: plays Unity's part. It registers the scenes and the UI prefabs, loads
// "Splash", runs frames at 50 a second and takes a player's typed commands from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host drives the game one frame at a time from typed commands. Start must run before Frame or
/// Execute.
/// </summary>
public static class Host
{
    /// <summary>
    /// Makes RemoteSettings.ForceUpdate run only once per Start. Start clears it again.
    /// </summary>
    static bool remoteSettingsApplied;

    /// <summary>
    /// Runs commands until input ends, a line reads "quit", or the game sets
    /// Application.quitRequested. PlayerPrefs are saved once on the way out.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Execute(line, Console.Out);
            if (Application.quitRequested) break;
        }
        PlayerPrefs.Save();
    }

    /// <summary>Sets the device up, registers the scenes and loads the first one.</summary>
    public static void Start(string[] args)
    {
        StandIn.Reset();
        remoteSettingsApplied = false;
        // The value after --platform is parsed by name into RuntimePlatform. An unknown name
        // throws ArgumentException out of Start.
        int i = Array.IndexOf(args, "--platform");
        if (i >= 0 && i + 1 < args.Length) StandIn.Platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
        int s = Array.IndexOf(args, "--screen");
        // --screen takes "WxH", so "1920x1080" calls SetScreen(1920, 1080). A value without an "x"
        // throws IndexOutOfRangeException.
        if (s >= 0 && s + 1 < args.Length) { string[] wh = args[s + 1].Split('x'); StandIn.SetScreen(int.Parse(wh[0]), int.Parse(wh[1])); }
        int f = Array.IndexOf(args, "--fail-ads");
        // --fail-ads makes rewarded and Unity ads fail. Interstitials fail as well unless the next
        // argument is "rewarded", so "--fail-ads rewarded" leaves interstitials working.
        GoogleMobileAds.Api.MobileAds.FailRewarded = UnityEngine.Advertisements.Advertisement.FailAds = f >= 0;
        GoogleMobileAds.Api.MobileAds.FailInterstitials = f >= 0 && (f + 1 >= args.Length || args[f + 1] != "rewarded");
        // Setting GAME_SEED makes UnityEngine.Random repeat from run to run. A value that is not
        // an integer throws.
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
        // The UI prefabs are registered before the scenes whose builders use them, and "Splash" is
        // loaded only after every scene is registered.
        UiPrefabs.Register();
        SplashScene.Register();
        MainScene.Register();
        LevelScene.Register();
        StandIn.LoadScene("Splash");
    }

    /// <summary>One frame; remote settings arrive once the game delegate has started (and listens), as a fetch at start does.</summary>
    public static void Frame()
    {
        StandIn.Step();
        // The update is forced on the first frame where GameDelegate.instance exists and level
        // time has moved past zero.
        if (!remoteSettingsApplied && GameDelegate.instance != null && Time.timeSinceLevelLoad > 0)
        {
            remoteSettingsApplied = true;
            RemoteSettings.ForceUpdate();
        }
    }

    public static void Wait(float seconds)
    {
        // Rounds to whole frames. If FrameTime is 0.02, "wait 1" runs 50 frames, while "wait 0.01"
        // rounds 0.5 to 0 under Math.Round's default and runs none.
        int frames = (int)Math.Round(seconds / StandIn.FrameTime);
        for (int i = 0; i < frames; i++) Frame();
    }

    static Vector3 Screen(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

    /// <summary>
    /// A press frame, then a release frame, both at the screen point of the same world position.
    /// </summary>
    static void Click(float x, float y)
    {
        StandIn.SetMouse(Screen(x, y), true);
        Frame();
        StandIn.SetMouse(Screen(x, y), false);
        Frame();
    }

    /// <summary>
    /// Press, ten evenly spaced moves, then release: twelve frames in all.
    /// </summary>
    static void Drag(float x1, float y1, float x2, float y2)
    {
        // Screen points are taken at the press, so the camera's own movement does not feed back.
        Vector3 from = Screen(x1, y1), to = Screen(x2, y2);
        StandIn.SetMouse(from, true);
        Frame();
        for (int i = 1; i <= 10; i++)
        {
            StandIn.SetMouse(Vector3.Lerp(from, to, i / 10f), true);
            Frame();
        }
        StandIn.SetMouse(to, false);
        Frame();
    }

    /// <summary>Clicks the UI button on the active object of that name.</summary>
    static bool Press(string name)
    {
        StandIn.RunStarts();   // the player takes input only after pending Start calls
        // Takes the first active object with this name that has a Button. Inactive copies with the
        // same name are skipped.
        Button button = StandIn.Objects().Where(g => g.name == name && g.activeInHierarchy)
            .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) return false;
        // The pointer is flagged as over UI only for the click and its frame, then cleared again.
        StandIn.SetPointerOverUI(true);
        button.Click();
        Frame();
        StandIn.SetPointerOverUI(false);
        return true;
    }

    static void Show(TextWriter output)
    {
        output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        output.WriteLine("timeScale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        Camera camera = Camera.main;
        if (camera != null) output.WriteLine("camera: " + (Vector2)camera.transform.position + " size " + camera.orthographicSize.ToString(CultureInfo.InvariantCulture));
        // ToList takes a snapshot of the active objects before writing anything out.
        foreach (GameObject go in StandIn.Objects().Where(g => g.activeInHierarchy).ToList())
        {
            Text text = go.GetComponent<Text>();
            // Prints each active object's non-empty Text, TextMeshPro or TextMesh text under the
            // object's name.
            if (text != null && text.enabled && text.text != "") output.WriteLine(go.name + ": " + text.text);
            TMP_Text tmp = go.GetComponent<TMP_Text>();
            if (tmp != null && tmp.enabled && tmp.VisibleText != "") output.WriteLine(go.name + ": " + tmp.VisibleText);
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null && mesh.text != "") output.WriteLine(go.name + ": " + mesh.text);
        }
        foreach (string label in GUI.labels) output.WriteLine("GUI: " + label);
    }

    public static void Execute(string line, TextWriter output)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // Numbers are parsed with the invariant culture, so "2.5" means two and a half whatever
        // the system locale.
        Func<int, float> num = k => float.Parse(w[k], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "wait": Wait(num(1)); break;
                case "click": Click(num(1), num(2)); break;
                case "drag": Drag(num(1), num(2), num(3), num(4)); break;
                case "press": if (!Press(w[1])) output.WriteLine("no active button " + w[1]); break;
                case "key": StandIn.PressKey(Enum.Parse<KeyCode>(w[1])); Frame(); break;
                case "background": StandIn.Broadcast("OnApplicationPause", true); Frame(); break;
                case "foreground": StandIn.Broadcast("OnApplicationPause", false); Frame(); break;
                case "show": Show(output); break;
                default: output.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception ex) when (ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentException)
        {
            output.WriteLine("bad command: " + line);
        }
    }
}
