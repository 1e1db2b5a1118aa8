// The UI prefabs that the scripts load through Resources ("UI/..."): dialogs and toasts.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Register pairs each "UI/..." Resources path with a builder method; each builder returns a root
/// object with its children and its dialog script attached.
/// </summary>
public static class UiPrefabs
{
    public static void Register()
    {
        StandIn.RegisterResource("UI/WinDialog", Build.Prefab(WinDialogPrefab));
        // The loss and pause dialogs share one builder. The prefix names every object
        // (LossHomeButton, PauseHomeButton), and the last argument keeps the close button inactive
        // on the loss dialog.
        StandIn.RegisterResource("UI/LossDialog", Build.Prefab(() => PauseDialogPrefab("Loss", "Defeat", false)));
        StandIn.RegisterResource("UI/PauseDialog", Build.Prefab(() => PauseDialogPrefab("Pause", "Paused", true)));
        StandIn.RegisterResource("UI/EndingDialog", Build.Prefab(EndingDialogPrefab));
        StandIn.RegisterResource("UI/Toast", Build.Prefab(ToastPrefab));
        StandIn.RegisterResource("UI/GameExitToast", Build.Prefab(GameExitToastPrefab));
        // With canWatch true this toast gets both a Cancel and a Watch button; UI/RewardNAToast
        // reuses the same builder with only an OK button.
        StandIn.RegisterResource("UI/RewardToast", Build.Prefab(() => RewardToastPrefab("RewardToast", "Reward", "Not Enough Diamonds", "Watch a video to earn a diamond?", true)));
        StandIn.RegisterResource("UI/RewardNAToast", Build.Prefab(RewardNAToastPrefab));
    }

    /// <summary>A UI button with its caption as a Text child of the same name, so `show` prints NAME: caption.</summary>
    public static Button Button(string name, Transform parent, string caption, Object target = null, string method = null, object argument = null, bool active = true)
    {
        // The label is a child of the button and shares its name, so the button WinHomeButton
        // carries a label WinHomeButton that reads Home.
        Button button = Build.Button(name, parent, target, method, argument, active);
        Build.Label(name, button.transform, caption);
        return button;
    }

    public static TextMeshProUGUI Tmp(string name, Transform parent, string text = "", bool active = true)
    {
        var tmp = Build.Obj(name, parent, active: active).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    static GameObject Star(Transform parent, int n)
    {
        // Stars start inactive, so a dialog shows no star unless something activates it. n runs 1
        // to 3, giving Star1 to Star3, each with a "*" label.
        GameObject star = Build.Obj("Star" + n, parent, active: false);
        star.AddComponent<Image>();
        Build.Label("Star" + n + "Label", star.transform, "*");
        return star;
    }

    static GameObject WinDialogPrefab()
    {
        GameObject root = Build.Obj("WinDialog");
        Build.Label("WinTitle", root.transform, "Victory!");
        // The string in each pair is the WinDialog field that the object is handed under. The
        // title label is not in the list, so its text stays fixed.
        Build.Add<WinDialog>(root,
            ("diamondLabel", Build.Label("DiamondLabel", root.transform)),
            ("scoreLabel", Build.Label("ScoreLabel", root.transform)),
            ("star1", Star(root.transform, 1)), ("star2", Star(root.transform, 2)), ("star3", Star(root.transform, 3)),
            ("homeButton", Button("WinHomeButton", root.transform, "Home")),
            ("nextButton", Button("WinNextButton", root.transform, "Next")));
        return root;
    }

    /// <summary>The pause dialog; the loss dialog is the same dialog without its close button.</summary>
    static GameObject PauseDialogPrefab(string prefix, string title, bool canClose)
    {
        // With the prefix "Pause" this builds PauseDialog, holding PauseTitle, PauseHomeButton,
        // PauseRetryButton, PauseCloseButton, PauseMusicButton and PauseSoundButton.
        GameObject root = Build.Obj(prefix + "Dialog");
        Build.Label(prefix + "Title", root.transform, title);
        // The close button is built even when canClose is false, only inactive, so the loss
        // dialog's closeButton is still filled.
        Build.Add<PauseDialog>(root,
            ("homeButton", Button(prefix + "HomeButton", root.transform, "Home")),
            ("retryButton", Button(prefix + "RetryButton", root.transform, "Retry")),
            ("closeButton", Button(prefix + "CloseButton", root.transform, "Close", active: canClose)),
            ("musicButton", Switch(prefix + "MusicButton", root.transform, "Music", SoundTypeButton.music)),
            ("soundButton", Switch(prefix + "SoundButton", root.transform, "Sound", SoundTypeButton.sound)));
        return root;
    }

    static Button Switch(string name, Transform parent, string caption, SoundTypeButton type)
    {
        Button button = Button(name, parent, caption);
        // The switch reuses the button's own Image, and its sprites are named from the caption, so
        // "Music" gives MusicOn and MusicOff.
        Build.Add<OnOffButton>(button.gameObject, ("buttonType", type), ("image", button.GetComponent<Image>()),
            ("onSprite", Build.Sprite(caption + "On")), ("offSprite", Build.Sprite(caption + "Off")));
        return button;
    }

    static GameObject EndingDialogPrefab()
    {
        GameObject root = Build.Obj("EndingDialog");
        Build.Label("EndingTitle", root.transform, "The End");
        Build.Add<EndingDialog>(root,
            ("star1", Star(root.transform, 1)), ("star2", Star(root.transform, 2)), ("star3", Star(root.transform, 3)),
            ("nextButton", Button("EndingNextButton", root.transform, "Next")));
        return root;
    }

    static GameObject ToastPrefab()
    {
        GameObject root = Build.Obj("Toast");
        // Unlike the exit and reward toasts, the title and description here start empty and are
        // handed to the Toast script.
        Build.Add<Toast>(root,
            ("titleTM", Tmp("ToastTitle", root.transform)),
            ("descriptionTM", Tmp("ToastDescription", root.transform)),
            ("doneButtonScript", Button("ToastDoneButton", root.transform, "Done")));
        return root;
    }

    static GameObject GameExitToastPrefab()
    {
        GameObject root = Build.Obj("GameExitToast");
        // These two texts are fixed and are not passed to GameExitToast, which gets only the two
        // buttons.
        Tmp("ExitTitle", root.transform, "Quit Game");
        Tmp("ExitDescription", root.transform, "Do you want to quit the game?");
        Build.Add<GameExitToast>(root,
            ("cancelButtonScript", Button("ExitCancelButton", root.transform, "Cancel")),
            ("confirmButtonScript", Button("ExitConfirmButton", root.transform, "Quit")));
        return root;
    }

    static GameObject RewardToastPrefab(string name, string prefix, string title, string description, bool canWatch)
    {
        GameObject root = Build.Obj(name);
        Tmp(prefix + "Title", root.transform, title);
        Tmp(prefix + "Description", root.transform, description);
        // With canWatch false the cancel caption becomes OK and watchButtonScript is given null,
        // so no Watch button exists.
        Build.Add<RewardToast>(root,
            ("cancelButtonScript", Button(prefix + "CancelButton", root.transform, canWatch ? "Cancel" : "OK")),
            ("watchButtonScript", canWatch ? Button(prefix + "WatchButton", root.transform, "Watch") : null));
        return root;
    }

    /// <summary>The reward-not-available toast: a bare toast that fades in, with only a close button.</summary>
    static GameObject RewardNAToastPrefab()
    {
        // The prefix RewardNA names the description object RewardNADescription, which the next
        // line finds by name; if the two names disagree, Find returns null and GetComponent
        // throws.
        GameObject root = RewardToastPrefab("RewardNAToast", "RewardNA", "No Video", "No reward video is available right now. Please try again later!", false);
        // The root now carries both RewardToast and BareToast, and BareToast's descriptionTM is
        // the same text object that the reward toast built.
        Build.Add<BareToast>(root, ("descriptionTM", root.transform.Find("RewardNADescription").GetComponent<TextMeshProUGUI>()));
        var anim = root.AddComponent<Animator>();
        anim.defaultState = "BareToast_FadeIn";
        anim.AddClip("BareToast_FadeIn", 0.3f, loop: false);
        // Both clips last 0.3 s. The fade-out sends HideSelf at 0.3 s, its last moment, and the
        // fade-in plays first as the default state.
        anim.AddClip("BareToast_FadeOut", 0.3f, loop: false).MessageAt(0.3f, "HideSelf");
        return root;
    }
}
