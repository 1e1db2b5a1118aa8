/*
 * Runs the main menu by sliding a camera controller between the home view at the origin and four
 * fixed screens: credits below, stage select above, store to the right and leaderboard to the
 * left. Button handlers hide the menu buttons and raise a movement flag, then Update moves the
 * camera each frame until it arrives and shows that screen's panel. Return trips raise a flag that
 * restores the buttons and prefab animations on arrival. Settings and rewards are kept in
 * GameDelegate's game data and saved through SaveGameData, and a loading-done event from
 * GameDelegate clears the loading block and unpauses time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class MainMenuCanvas : MonoBehaviour {

    /// <summary>
    /// Set in Awake; a later copy destroys its own game object instead of replacing this one.
    /// </summary>
    public static MainMenuCanvas instance = null;

    public GameObject CameraController;
    /// <summary>
    /// Each movement flag stays true until Update sees the camera reach that flag's target, and
    /// then Update clears it.
    /// </summary>
    bool moveCameraToCreditScreen;
    /// <summary>
    /// The screen positions are assigned in Start rather than here.
    /// </summary>
    Vector3 creditScreen;
    Vector3 stageScreen;
    Vector3 storeScreen;
    Vector3 leaderBoardScreen;
    bool moveCameraToMainScreen;
    bool moveCameraToStageScreen;
    bool moveCameraToStoreCanvasScreen;
    bool moveCameraToLeaderBoardCanvasScreen;
    bool moveCameraBackFromSideCanvasToMainScreen;



    /// <summary>
    /// Units per second given to MoveTowards, and side screens use 1.5 times this. For example, at
    /// 4 the store move runs at 6 units per second, so the 16 units to the store take about 2.7
    /// seconds.
    /// </summary>
    public float cameraScrollSpeed = 4.0f;

    public GameObject startButton;
    public GameObject creditsButton;
    public GameObject backButton;
    public GameObject musicButton;
    public GameObject soundButton;
    public GameObject levelPanel;
    public GameObject fbButton;
    public Image fbProfileCanvasImage;
    public GameObject facebookRoundButton;
    public GameObject facebookShareButton;
    public GameObject storeButton;
    public GameObject storeCanvas;
    public GameObject leaderBoardButton;
    public GameObject leaderBoardCanvas;
    public GameObject leaderBoardRowLayout;
    public GameObject leaderBoardDiamond;
    public GameObject versionText;
    public MainMenuPrefabs mainMenuPrefabsAnims;

    [SerializeField] AudioSource player;

    void OnEnable()
    {
        // The handler is removed in OnDisable, so a menu destroyed by LoadLevel is no longer
        // called by the event.
        GameDelegate.OnLoadingDone += HideLoadingBlock;
    }

    void OnDisable()
    {
        GameDelegate.OnLoadingDone -= HideLoadingBlock;
    }
    public void HideLoadingBlock()
    {
        // Skips the block when it is missing or already inactive.
        if (GameDelegate.instance.LoadingBlock != null && GameDelegate.instance.LoadingBlock.activeInHierarchy)
        {
            GameDelegate.instance.LoadingBlock.SetActive(false);
        }
        // Time.deltaTime is zero while timeScale is zero, and the camera moves in Update would
        // then stand still.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1f;
        }
    }
    // Use this for initialization
    void Awake () {
		if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            // Destroy takes effect later, so the duplicate still runs the platform check below.
            Destroy(gameObject);
        }
        // On Android and iOS the leaderboard and share buttons keep their scene state. On other
        // platforms they are hidden, and showCanvasButtons repeats the same check so they stay
        // hidden.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        else
        {
            leaderBoardButton.SetActive(false);
            facebookShareButton.SetActive(false);
        }
    }

    private void Start()
    {
        // Credits is 9.4 units below the origin, stage select 9.6 above, store 16 to the right and
        // leaderboard 16 to the left.
        creditScreen = new Vector3(0, -9.4f, 0);
        stageScreen = new Vector3(0, 9.6f, 0);
        storeScreen = new Vector3(16, 0, 0);
        leaderBoardScreen = new Vector3(-16, 0, 0);
        
        // The reward diamond shows only after level 1 is cleared and until HideLeaderBoardDiamond
        // marks it claimed.
        if (GameDelegate.instance.gameData.hasClearLevel1 && !GameDelegate.instance.gameData.leaderBoardDiamondClaimed)
        {
            leaderBoardDiamond.SetActive(true);
        }

    }

    /// <summary>
    /// Every flag is checked on its own each frame, so two set at once would both pull the camera
    /// in the same frame.
    /// </summary>
    void Update()
    {
        if (moveCameraToCreditScreen)
        {
            CameraController.transform.position = Vector3.MoveTowards(CameraController.transform.position, creditScreen, Time.deltaTime * cameraScrollSpeed);
            // MoveTowards never overshoots and returns the target exactly once it is within reach,
            // so this comparison is met on the arrival frame.
            if(CameraController.transform.position.y <= creditScreen.y)
            {
                moveCameraToCreditScreen = false;
                backButton.SetActive(true);
            }
        }

        if (moveCameraToStageScreen)
        {
            CameraController.transform.position = Vector3.MoveTowards(CameraController.transform.position, stageScreen, Time.deltaTime * cameraScrollSpeed);
            if (CameraController.transform.position.y >= stageScreen.y)
            {
                moveCameraToStageScreen = false;
                // The level panel appears only after the scroll ends, and OnBackBtnClick hides it
                // again.
                levelPanel.SetActive(true);
                backButton.SetActive(true);
            }
        }

        if (moveCameraToMainScreen)
        {
            CameraController.transform.position = Vector3.MoveTowards(CameraController.transform.position, Vector3.zero, Time.deltaTime * cameraScrollSpeed);
            // The exact comparison with 0 relies on MoveTowards landing exactly on the origin.
            // Vertical returns test y here, and side returns test x below.
            if (CameraController.transform.position.y == 0)
            {
                moveCameraToMainScreen = false;
                showCanvasButtons();
                mainMenuPrefabsAnims.EnablePrefabsAnimation();
            }
        }

        if(moveCameraToStoreCanvasScreen)
        {
            CameraController.transform.position = Vector3.MoveTowards(CameraController.transform.position, storeScreen, Time.deltaTime * cameraScrollSpeed * 1.5f);
            // The store canvas stays hidden during the scroll and appears once x reaches 16.
            if(CameraController.transform.position.x >= storeScreen.x)
            {
                moveCameraToStoreCanvasScreen = false;
                storeCanvas.SetActive(true);
            }
        }

        if (moveCameraToLeaderBoardCanvasScreen)
        {
            CameraController.transform.position = Vector3.MoveTowards(CameraController.transform.position, leaderBoardScreen, Time.deltaTime * cameraScrollSpeed * 1.5f);
            // Leftward target, so arrival is x falling to -16 or below.
            if (CameraController.transform.position.x <= leaderBoardScreen.x)
            {
                moveCameraToLeaderBoardCanvasScreen = false;
                leaderBoardCanvas.SetActive(true);
            }
        }

        if (moveCameraBackFromSideCanvasToMainScreen)
        {
            CameraController.transform.position = Vector3.MoveTowards(CameraController.transform.position, Vector3.zero, Time.deltaTime * cameraScrollSpeed * 1.5f);
            // Only x is tested, which fits the side screens because they lie on y = 0.
            if (CameraController.transform.position.x == 0)
            {
                moveCameraBackFromSideCanvasToMainScreen = false;
                showCanvasButtons();
                mainMenuPrefabsAnims.EnablePrefabsAnimation();
            }
        }
    }

    #region UI Interactions

    public void OnCreditsBtnClick()
    {
        mainMenuPrefabsAnims.DisablePrefabsAnimation();
        moveCameraToCreditScreen = true;
        hideCanvasButtons();
        AudioManager.instance.PlayMetalButtonClick();
    }

    public void OnBackBtnClick()
    {
        // Hidden at once so it can't be pressed again during the return.
        backButton.SetActive(false);
        moveCameraToMainScreen = true;
        // A positive y means the camera is on or near the stage screen, and only that screen has
        // the level panel. From credits, where y is negative, there is nothing to hide.
        if (CameraController.transform.position.y > 0)
            levelPanel.SetActive(false);
        AudioManager.instance.PlayMetalButtonClick();
    }

    public void LoadURL(string url)
    {
        Application.OpenURL(url);
        AudioManager.instance.PlayButtonSelectSound();
    }
    public void OnMusicBtnClick()
    {
        // The saved music setting is handed to the button's ToggleState, and the game data is
        // saved right after.
        ToggleButton tb = musicButton.GetComponent<ToggleButton>();
        tb.ToggleState(GameDelegate.instance.gameData.MusicToggle);
        GameDelegate.instance.SaveGameData();

    }

    public void OnSoundBtnClick()
    {
        // Same pattern as music, using the sound setting and its own toggle component.
        ToggleSoundButton tb = soundButton.GetComponent<ToggleSoundButton>();
        tb.ToggleState(GameDelegate.instance.gameData.soundToggle);

        GameDelegate.instance.SaveGameData();
    }

    public void OnStartBtnClick()
    {
        mainMenuPrefabsAnims.DisablePrefabsAnimation();
        moveCameraToStageScreen = true;
        hideCanvasButtons();
        AudioManager.instance.PlayMetalButtonClick();
    }

    public void LoadLevel(int level)
    {
        // Stops the menu audio source and puts the camera controller back at the origin directly,
        // skipping the scroll, before GameDelegate loads the level. This menu object is then
        // destroyed.
        player.Stop();
        CameraController.transform.position = Vector3.zero;
        GameDelegate.instance.LoadLevel(level);
        AudioManager.instance.PlayButtonSelectSound();
        Destroy(gameObject);

    }

    public void OnRevealStoreCanvasButtonClicked()
    {
        mainMenuPrefabsAnims.DisablePrefabsAnimation();
        moveCameraToStoreCanvasScreen = true;
        hideCanvasButtons();
        AudioManager.instance.PlayButtonSelectSound();
    }

    public void OnStoreCanvasBackButtonClicked()
    {
        // The store canvas is hidden at once. The buttons return in Update when x reaches 0.
        moveCameraBackFromSideCanvasToMainScreen = true;
        storeCanvas.SetActive(false);
        AudioManager.instance.PlayButtonSelectSound();
    }

    public void OnLeaderBoardButtonClicked()
    {
        // Two gates apply: level 1 must be cleared, so there is a score to post, and Facebook must
        // be initialized. Failing either one shows a toast instead of moving the camera.
        if (GameDelegate.instance.gameData.hasClearLevel1)
        {
            if (FBManager.instance.FBIsInitialized)
            {
                mainMenuPrefabsAnims.DisablePrefabsAnimation();
                moveCameraToLeaderBoardCanvasScreen = true;
                hideCanvasButtons();
                // hideCanvasButtons just hid the relay message, and it is turned back on for the
                // leaderboard screen.
                GameDelegate.instance.relayMessageTM.gameObject.SetActive(true);
                AudioManager.instance.PlayButtonSelectSound();
                // An empty player ID means no login yet, so a login is requested instead of a
                // score update.
                if (GameDelegate.instance.gameData.playerID.Length > 0)
                {
                   FBManager.instance.UpdateScoreAndShowLeaderBoard();
                } else
                {
                   FBManager.instance.LogInWithReadPermissions();
                }
            } else
            {
                // The toast prefab is loaded from Resources as a child of the delegate canvas and
                // registered with GameDelegate.
                GameObject toast = Instantiate(Resources.Load("UI/Toast", typeof(GameObject)), GameDelegate.instance.DelegateCanvas.transform) as GameObject;
                GameDelegate.instance.RegisterToast(toast);
                Toast toastScript = toast.GetComponent<Toast>();
                toastScript.Title = "Can't Connect to Faceboook";
                toastScript.Description = "Problem connecting to Facebook. Please try again later!";
            }
            
        } else
        {
            GameObject toast = Instantiate(Resources.Load("UI/Toast", typeof(GameObject)), GameDelegate.instance.DelegateCanvas.transform) as GameObject;
            GameDelegate.instance.RegisterToast(toast);
            Toast toastScript = toast.GetComponent<Toast>();
            toastScript.Title = "No Score";
            toastScript.Description = "There is no score to post. Please play and win level 1 first!";
        }
    }

    public void OnLeaderBoardCanvasBackButtonClicked()
    {
        moveCameraBackFromSideCanvasToMainScreen = true;
        // Mirrors the store back button, sharing the same return flag.
        leaderBoardCanvas.SetActive(false);
        AudioManager.instance.PlayButtonSelectSound();
    }
    

    public void OnFacebookShareButtonClicked()
    {
        // Does nothing at all while Facebook is not initialized.
        if (FBManager.instance.FBIsInitialized)
        {
            FBManager.instance.ShareLink();
        }
    }

    #endregion
    void hideCanvasButtons()
    {
        // Also hides the version text and relay message, so a side screen shows nothing from the
        // home menu.
        startButton.SetActive(false);
        creditsButton.SetActive(false);
        musicButton.SetActive(false);
        soundButton.SetActive(false);
        fbButton.SetActive(false);
        storeButton.SetActive(false);
        leaderBoardButton.SetActive(false);
        GameDelegate.instance.relayMessageTM.gameObject.SetActive(false);
        facebookRoundButton.SetActive(false);
        facebookShareButton.SetActive(false);
        versionText.SetActive(false);
    }

    void showCanvasButtons()
    {
        startButton.SetActive(true);
        creditsButton.SetActive(true);
        musicButton.SetActive(true);
        soundButton.SetActive(true);
        fbButton.SetActive(true);
        storeButton.SetActive(true);
        versionText.SetActive(true);
        GameDelegate.instance.relayMessageTM.gameObject.SetActive(true);
        // The leaderboard and Facebook buttons return only on mobile. The round profile button
        // needs a non-empty player name, and the share button needs Facebook initialized.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            leaderBoardButton.SetActive(true);
            if (GameDelegate.instance.gameData.playerName.Length > 0)
            {
                facebookRoundButton.SetActive(true);
            }
            if (FBManager.instance.FBIsInitialized)
            {
                facebookShareButton.SetActive(true);
            }
        }
    }


    #region LEADERBOARD DIAMOND DEALS
    public void HideLeaderBoardDiamond()
    {
        // The claimed flag is set before saving, so Start won't show the diamond again on later
        // loads and the 2 diamonds are given once.
        GameDelegate.instance.gameData.leaderBoardDiamondClaimed = true;
        GameDelegate.instance.gameData.diamondEarned += 2;
        GameDelegate.instance.SaveGameData();
        leaderBoardDiamond.SetActive(false);
        AudioManager.instance.PlayRewardSound();
    }
    #endregion

}
