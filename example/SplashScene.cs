// The "Splash" scene: the launcher, its music, and the prologue that types its dialogue.
using TMPro.Examples;
using UnityEngine;

public static class SplashScene
{
    /// <summary>
    /// Create is handed over as the builder for the scene named "Splash".
    /// </summary>
    public static void Register() { StandIn.RegisterScene("Splash", Create); }

    static void Create()
    {
        GameObject camera = Build.Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject canvas = Build.Obj("SplashCanvas");
        canvas.AddComponent<UnityEngine.UI.Canvas>();
        Build.Image("SplashImage", canvas.transform);

        GameObject launcher = Build.Obj("SplashLauncher");
        var music = launcher.AddComponent<AudioSource>();
        music.clip = Build.Clip("PrologueMusic");
        // The prologue music does not start on awake. SplashLauncher receives it as its player.
        music.playOnAwake = false;
        var splash = Build.Add<SplashLauncher>(launcher, ("player", music));

        // The prologue starts inactive and holds the typing sound, the hidden loading text, the
        // dialog and the skip button.
        GameObject prologue = Build.Obj("Prologue", canvas.transform, active: false);
        GameObject keyboard = Build.Obj("KeyboardSound", prologue.transform);
        var typing = keyboard.AddComponent<AudioSource>();
        typing.clip = Build.Clip("Typing");
        GameObject loading = UiPrefabs.Tmp("LoadingText", prologue.transform, "Loading...", active: false).gameObject;
        GameObject dialog = UiPrefabs.Tmp("PrologueDialog", prologue.transform).gameObject;
        // The dialog script gets the launcher, the loading text and the keyboard sound object,
        // which is the object itself rather than its AudioSource.
        Build.Add<PrologueDialogScript>(dialog, ("splashLauncherScript", splash), ("loadingTM", loading), ("keyboardSound", keyboard));
        GameObject skip = UiPrefabs.Button("SkipButton", prologue.transform, "Skip", splash, "SkipButtonClicked").gameObject;

        // The launcher keeps references to the prologue and to its dialog, loading text and skip
        // button.
        splash.prologue = prologue;
        splash.prologueDialog = dialog;
        splash.loadTM = loading;
        splash.skipButton = skip;
    }
}
