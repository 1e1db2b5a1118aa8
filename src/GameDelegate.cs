/*
 * Acts as the persistent hub across scenes: the single surviving instance loads the saved progress
 * file in Awake, then Start resets the daily ad counter when the stored date differs from today.
 * After that it serves scene loading, toasts, level-clearance bookkeeping and rewarded ads to the
 * rest of the game. Ads flow from ShowRewardVideo through the Google Mobile Ads rewarded video,
 * then Unity Ads, then a Google interstitial. Each completed path increments diamondEarned and
 * dailyAdCap, saves, and raises OnRewardAction. Remote settings can later switch the primary ad
 * network and override the camera drag distance and per-level health adjustments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class GameDelegate : MonoBehaviour
{
    //Singleton
    public static GameDelegate instance = null;
    //Game Data
    public GameData gameData;
    /// <summary>
    /// True when the main camera's aspect lies strictly between 1.3 and 1.4; a 4:3 screen gives
    /// 1.333 and sets it, while 16:9 gives 1.778 and leaves it false.
    /// </summary>
    public bool isIpad43;
    /// <summary>
    /// Set in Awake on Android and iPhone players; NewLevelClearance grants 4 extra diamonds only
    /// when it is false.
    /// </summary>
    public bool isIosAndroid;
    /// <summary>
    /// Appended directly to Application.persistentDataPath, so the leading slash supplies the path
    /// separator.
    /// </summary>
    String GameDataFileName = "/GameData1.monkey";
    //Loading Scene
    public GameObject LoadingBlock;
    public GameObject dimBlack;
    private Animator animLoadingBlock;
    private LoadingBlock LoadingBlockScript;
    //Toast
    public GameObject DelegateCanvas;
    /// <summary>
    /// Holds toasts added through RegisterToast; because registering destroys the previous ones
    /// first, it normally holds at most one.
    /// </summary>
    public List<GameObject> activeToasts = new List<GameObject>();

    //Killed Texts
    public RelayMessage relayMessageTM;

    //Main Menu
    public AudioMixController audioMixController;

    //AdMob
    String currentAdCapDate;
    
    /// <summary>
    /// Number of ads allowed per calendar day, compared against gameData.dailyAdCap, which Start
    /// resets to 0 when the saved date differs from today.
    /// </summary>
    [SerializeField] private int maxDailyAdCap = 3;
      String appID = "YOUR_ADMOB_APP_ID";
      String adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
      String adUnitIdInterstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";
      private String unityAdsGameId = "YOUR_UNITY_ADS_GAME_ID";


    /// <summary>
    /// Guards against attaching the handlers twice to the shared RewardBasedVideoAd.Instance, which
    /// would run each handler, and grant each reward, more than once.
    /// </summary>
    private bool rewardBasedEventHandlersSet = false;
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;

    /// <summary>
    /// Chosen by HandleRemoteUpdate; until remote settings arrive, the inspector value stands.
    /// </summary>
    public AdsNetwork primaryAdsNetwork;

    private int defaultAdsNetworkValue = 0;

    public delegate void RewardAction();

    /// <summary>
    /// Raised after each completed ad, once the diamond and cap count have been saved.
    /// </summary>
    public static event RewardAction OnRewardAction;

    public static event RewardAction OnRewardNotAvailable;

    public delegate void LoadingDone();

    /// <summary>
    /// Raised by AsynLoadScene after the new scene has loaded and the loading block has started
    /// fading out.
    /// </summary>
    public static event LoadingDone OnLoadingDone;

    private float defaultDragCameraMinDistance = 0.1f;
    public float dragCameraMinDistance;

    /// <summary>
    /// Keys 1 to 6 are seeded with 0 in Awake; HandleRemoteUpdate replaces an entry only with a
    /// nonzero remote value.
    /// </summary>
    public Dictionary<int,int> playerHealthAdjustments = new Dictionary<int,int>();
    private int defaultPlayerHealthAdjustment1 = 0 ;
    private int defaultPlayerHealthAdjustment2 = 0 ;
    private int defaultPlayerHealthAdjustment3 = 0 ;
    private int defaultPlayerHealthAdjustment4 = 0 ;
    private int defaultPlayerHealthAdjustment5 = 0 ;
    private int defaultPlayerHealthAdjustment6 = 0 ;
    void Awake()
        {
            // Keeps only the first instance; a later duplicate destroys itself and returns before
            // touching saved data or the dictionaries.
            if (instance == null)
            {
                instance = this;
            }
            else if(instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            // Loading happens in Awake so gameData is filled before any Start method reads it,
            // including this class's own date check.
            LoadGameData();
            // Formatted the same way as gameData.lastAdCapDate, so Start can detect a new day with
            // plain string inequality.
            currentAdCapDate = DateTime.Now.ToString("yyyy-MM-dd");
            dragCameraMinDistance = defaultDragCameraMinDistance;      
            // Adding each key once works only because the duplicate-instance branch returned
            // above; a second Add of the same key to this dictionary would throw.
            playerHealthAdjustments.Add(1,defaultPlayerHealthAdjustment1);
            playerHealthAdjustments.Add(2,defaultPlayerHealthAdjustment2);
            playerHealthAdjustments.Add(3,defaultPlayerHealthAdjustment3);
            playerHealthAdjustments.Add(4,defaultPlayerHealthAdjustment4);
            playerHealthAdjustments.Add(5,defaultPlayerHealthAdjustment5);
            playerHealthAdjustments.Add(6,defaultPlayerHealthAdjustment6);

            if (Camera.main.aspect < 1.4 && Camera.main.aspect > 1.3)
            {
                isIpad43 = true;
            }

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                isIosAndroid = true;
            }
        }

    void Start()
    {
        LoadingBlockScript = LoadingBlock.GetComponent<LoadingBlock>();
        animLoadingBlock = LoadingBlock.GetComponent<Animator>();
        // Any difference resets the counter, not only a later day; for example, a saved count of 3
        // under an older date becomes 0 and is saved, so the limit of 3 applies afresh.
        if (currentAdCapDate != gameData.lastAdCapDate)
        {
            print("Reset The Daily Ad Cap");
            gameData.dailyAdCap = 0;
            gameData.lastAdCapDate = currentAdCapDate;
            SaveGameData();
        }
       
        // Remote values apply only when RemoteSettings raises Updated; before that, the defaults
        // set in Awake stand.
        RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The Google SDK is set up only on mobile players, so rewardBasedVideo stays null on
            // other platforms.
            MobileAds.Initialize(appID);
            this.rewardBasedVideo = RewardBasedVideoAd.Instance;
            if (!rewardBasedEventHandlersSet)
            {
                // Called when an ad request failed to load.
                rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
                // Called when the user should be rewarded for watching a video.
                rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
                // Called when the video is closed.
                rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
                // Called when the ad click caused the user to leave the application.
                rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

                rewardBasedEventHandlersSet = true;
            }
           
            // Starts loading the first rewarded video, so one may be ready by the time
            // ShowRewardVideo is called.
            RequestRewardBasedVideo();
        }
    }

    void HandleRemoteUpdate()
    {
        // A remote value of 0 selects Google and any other value selects Unity; for example, 2
        // selects Unity.
        int primaryAdsNetworkInt = RemoteSettings.GetInt("AdsNetwork", defaultAdsNetworkValue);
        Debug.Log("Primary Ads Network Remote Set: " + primaryAdsNetworkInt);

        if (primaryAdsNetworkInt == 0)
        {
            primaryAdsNetwork = AdsNetwork.Google;
        }
        else
        {
            primaryAdsNetwork = AdsNetwork.Unity;
        }

        dragCameraMinDistance = RemoteSettings.GetFloat("DefaultDragCameraMinDistance", defaultDragCameraMinDistance);

        int playerHealthAdjustmentLevel1 = RemoteSettings.GetInt("PlayerHealthAdjustment1", defaultPlayerHealthAdjustment1);
        // A remote value of 0 is skipped, so it cannot clear an adjustment set by an earlier
        // update; the same rule holds for levels 2 to 6 below.
        if(playerHealthAdjustmentLevel1 != 0)
        {
            AddOrUpdate(playerHealthAdjustments, 1, playerHealthAdjustmentLevel1);
        }
        int playerHealthAdjustmentLevel2 = RemoteSettings.GetInt("PlayerHealthAdjustment2", defaultPlayerHealthAdjustment2);
        if(playerHealthAdjustmentLevel2 != 0)
        {
            AddOrUpdate(playerHealthAdjustments, 2, playerHealthAdjustmentLevel2);
        }
        int playerHealthAdjustmentLevel3 = RemoteSettings.GetInt("PlayerHealthAdjustment3", defaultPlayerHealthAdjustment3);
        if(playerHealthAdjustmentLevel3 != 0)
        {
            AddOrUpdate(playerHealthAdjustments, 3, playerHealthAdjustmentLevel3);
        }
        int playerHealthAdjustmentLevel4 = RemoteSettings.GetInt("PlayerHealthAdjustment4", defaultPlayerHealthAdjustment4);
        if(playerHealthAdjustmentLevel4 != 0)
        {
            AddOrUpdate(playerHealthAdjustments, 4, playerHealthAdjustmentLevel4);
        }
        int playerHealthAdjustmentLevel5 = RemoteSettings.GetInt("PlayerHealthAdjustment5", defaultPlayerHealthAdjustment5);
        if(playerHealthAdjustmentLevel5 != 0)
        {
            AddOrUpdate(playerHealthAdjustments, 5, playerHealthAdjustmentLevel5);
        }
        int playerHealthAdjustmentLevel6 = RemoteSettings.GetInt("PlayerHealthAdjustment6", defaultPlayerHealthAdjustment6);
        if(playerHealthAdjustmentLevel6 != 0)
        {
            AddOrUpdate(playerHealthAdjustments, 6, playerHealthAdjustmentLevel6);
        }
    }

    void Update()
    {
        // Escape opens the exit toast only while time runs and no scene is loading; once that
        // toast sets the time scale to 0, further presses are ignored.
        if (Input.GetKeyDown(KeyCode.Escape) && Time.timeScale > 0f && !LoadingBlock.activeInHierarchy)
        {
            ShowGameExitToast();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // app is going to background.
            if (Time.timeScale >= 1f && GetActiveSceneName() != "Main" &&  !LoadingBlock.activeInHierarchy)
            {
                GameManager.instance.PauseCurrentLevel();
                print("app moved to background");
            }
        }
        else
        {
            // app is returning to foreground.
            print("app is foreground again");
        }
    }

    /// <summary>
    /// File.Create truncates any existing file, so each save replaces the whole file with a fresh
    /// serialization of gameData.
    /// </summary>
    public void SaveGameData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + GameDataFileName);
        bf.Serialize(file, this.gameData);
        file.Close();
    }

    private void LoadGameData()
    {
        // A missing file is treated as a first run: defaults are written into the current gameData
        // and saved at once, so the next launch takes the deserialize branch.
        if (!File.Exists(Application.persistentDataPath + GameDataFileName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + GameDataFileName);
            gameData.isFirstLoad = true;
            gameData.hasClearLevel1 = false;
            gameData.leaderBoardDiamondClaimed = false;
            gameData.soundToggle = true;
            gameData.MusicToggle = true;
            // Only level 1 starts unlocked; NewLevelClearance sets the entry for the following
            // level to true.
            gameData.levels.Add(1, true);
            gameData.levels.Add(2, false);
            gameData.levels.Add(3, false);
            gameData.levels.Add(4, false);
            gameData.levels.Add(5, false);
            gameData.levels.Add(6, false);
            gameData.unlockDockPower1 = true;
            gameData.unlockDockPower2 = false;
            gameData.unlockDockPower3 = false;
            gameData.unlockSummon = true;
            gameData.unlockHealing = false;
            gameData.unlockBerserk = false;
            gameData.unlockTeleport = false;
            gameData.unlockMonkeyTower = true;
            gameData.unlockSageTower = false;
            gameData.unlockEsseyTower = false;
            gameData.playerID = string.Empty;
            gameData.playerName = string.Empty;
            // Starting with today's date means Start's day comparison finds no change on the first
            // run.
            gameData.lastAdCapDate = DateTime.Now.ToString("yyyy-MM-dd");
            gameData.dailyAdCap = 0;
            gameData.diamondEarned = 0;
            bf.Serialize(file, this.gameData);
            file.Close();
        }
        else
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.OpenRead(Application.persistentDataPath + GameDataFileName);
            this.gameData = new GameData();
            // The deserialized object replaces gameData entirely, including any values set in the
            // inspector.
            this.gameData = (GameData)bf.Deserialize(file);
            file.Close();
        }

    }

    public void LoadLevel(int level)
    {
        // Scene names are Level plus the number; for example, 3 loads Level3.
        string LevelName = "Level" + level;
        StartCoroutine(AsynLoadScene(LevelName));
    }

    public void LoadLevelName(string levelName)
    {
        StartCoroutine(AsynLoadScene(levelName));
    }

    IEnumerator AsynLoadScene(string name)
    {
        // Shows the loading block and starts the fade-in, then yields a frame so they render
        // before the load begins.
        if (!LoadingBlock.activeSelf)
        {
            LoadingBlock.SetActive(true);
        }
        dimBlack.SetActive(true);
        animLoadingBlock.SetTrigger("FadeIn");
        LoadingBlockScript.ShowMonkey();
        LoadingBlockScript.ShowFireball(true);
        yield return null;
        AsyncOperation asyn = SceneManager.LoadSceneAsync(name);
        print("Asyn Loading Start");
        // Moves the loading graphic by the operation's progress each frame until the scene is
        // fully loaded and activated.
        while (!asyn.isDone)
        {
            LoadingBlockScript.MoveMonkeyBasedOnProgress(asyn.progress);
            yield return null;
        }
        yield return null;
        LoadingBlockScript.StopTheLoading();
        LoadingBlockScript.ShowFireball(false);
        dimBlack.SetActive(false);
        animLoadingBlock.SetTrigger("FadeOut");
        // OnLoadingDone is raised only a frame after the fade-out trigger, when the new scene is
        // already active.
        yield return null;
        OnLoadingDone();
        print("done");

        // Returning to Main makes sure the relay message object is active again.
        if(name == "Main")
        {
            if (!relayMessageTM.gameObject.activeSelf)
            {
                relayMessageTM.gameObject.SetActive(true);
            }
            // Restores the saved Facebook picture and share button
            FBManager.instance.ReloadFBImageAndButton();
        }
        yield return null;
    }

    /// <summary>
    /// With Google primary, a loaded video is shown if under the cap, otherwise a limit toast
    /// appears. An unloaded video starts an interstitial request and falls back to Unity Ads, which
    /// in turn falls back to that interstitial. With Unity primary, the Google video is never
    /// tried.
    /// </summary>
    public void ShowRewardVideo()
    {
        if (primaryAdsNetwork == AdsNetwork.Google)
        {
            if (rewardBasedVideo.IsLoaded())
            {
                if (gameData.dailyAdCap < maxDailyAdCap)
                {
                    rewardBasedVideo.Show();
                }
                else
                {
                    ShowToast("Maximum Daily Ads Reached", "You have reached your daily ads shown limit. Please try again tomorrow.");
                }
            }
            else
            {
                // The interstitial is requested here so the Unity fallback has one to show, but
                // ShowInterstitial shows it only if it has finished loading by then; otherwise an
                // error toast appears.
                RequestInterstitial();
                ShowUnityRewardedAd();
            }
        }
        else
        {
            ShowUnityRewardedAd();
        }
    }

    public void ShowUnityRewardedAd()
    {
        // The cap is checked here too because this method is also reached directly when Unity is
        // primary; for example, with a count of 3 and a cap of 3, only the limit toast appears.
        if (gameData.dailyAdCap < maxDailyAdCap)
        {
            if (!Advertisement.IsReady("rewardedVideo"))
            {
                Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
                ShowInterstitial();
                return;
            }

            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            ShowToast("Maximum Daily Ads Reached", "You have reached your daily ads shown limit. Please try again tomorrow.");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only Finished grants the reward and preloads the next Google video; Skipped gives
        // nothing, and Failed falls through to the interstitial.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                RequestRewardBasedVideo();
                gameData.diamondEarned += 1;
                gameData.dailyAdCap++;
                SaveGameData();
                OnRewardAction();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Unity ad failed to be shown.");
                ShowInterstitial();
                break;
            default:
                break;
        }
    }

    public void RequestRewardBasedVideo()
    {
        rewardBasedVideo.LoadAd(this.CreateAdRequest(), adUnitId);
    }

    private AdRequest CreateAdRequest()
    {
        // Shared by rewarded and interstitial requests, so the test device entry and the keyword
        // apply to both.
        return new AdRequest.Builder()
            .AddTestDevice("SIMULATOR")
            .AddKeyword("game")
            .Build();
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.LogError("The ad failed to be load.");
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("The ad started playing.");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print("User rewarded with: " + amount + " " + type);
        // Grants exactly one diamond regardless of args.Amount, which is only printed.
        gameData.diamondEarned += 1;
        gameData.dailyAdCap++;
        SaveGameData();
        OnRewardAction();
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Loads the next video after each close, so another one can be shown later.
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            ShowToast("Error", "The ad failed to be shown. Please try again later!");
        }
    }

    private void RequestInterstitial()
    {
        if (interstitial != null)
        {
            // Each call builds a fresh interstitial with its own handlers, destroying the previous
            // one first.
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitIdInterstitial);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(this.CreateAdRequest());
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
        RequestRewardBasedVideo();
        // Closing an interstitial counts as a completed ad: it grants a diamond, uses one slot of
        // the daily cap and raises OnRewardAction, just like a finished rewarded video.
        gameData.diamondEarned += 1;
        gameData.dailyAdCap++;
        SaveGameData();
        OnRewardAction();
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }


    public void RegisterToast(GameObject toast)
    {
        // Destroying earlier toasts first keeps a single toast on screen; the new one becomes the
        // only entry.
        DestroyPreviousToasts();
        activeToasts.Add(toast);
    }

    public void UnRegisterToast(GameObject toast)
    {
        activeToasts.Remove(toast);
    }

    public void DestroyPreviousToasts()
    {
        if (activeToasts.Count > 0)
        {
            foreach (GameObject toast in activeToasts)
            {
                // Destroy takes effect at the end of the frame; the list is cleared right away, so
                // UnRegisterToast later finds nothing for these objects.
                Destroy(toast);
            }
            activeToasts.Clear();
        }
    }
    public string GetActiveSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    public void ShowToast(String titleString, String descriptionString)
    {
        // Instantiates the UI/Toast prefab from Resources under DelegateCanvas, and registers it
        // before setting its text, so any earlier toast is already marked for destruction.
        var toast = Instantiate(Resources.Load("UI/Toast", typeof(GameObject)), DelegateCanvas.transform) as GameObject;
        RegisterToast(toast);
        Toast toastScript = toast.GetComponent<Toast>();
        toastScript.Title = titleString;
        toastScript.Description = descriptionString;
        AudioManager.instance.PlayBuzzSound();
    }

    private void ShowGameExitToast()
    {
        var toast = Instantiate(Resources.Load("UI/GameExitToast", typeof(GameObject)), DelegateCanvas.transform) as GameObject;
        RegisterToast(toast);
        AudioManager.instance.PlayBuzzSound();
    }

    public void NewLevelClearance(int levelNumber, int starEarned, int score)
    {
        // Stars count both as the level's stars and as its diamonds; for example, clearing level 2
        // with 3 stars on a non-mobile player adds 3 + 4 = 7 diamonds and unlocks level 3.
        AddOrUpdate(gameData.starPerLevel, levelNumber, starEarned);
        AddOrUpdate(gameData.diamondPerLevel, levelNumber, starEarned);
        AddOrUpdate(gameData.scorePerLevel, levelNumber, score);
        gameData.diamondEarned += starEarned;

        if (!isIosAndroid)
        {
            gameData.diamondEarned += 4;
        }

        // Clearing level 6 adds key 7, since AddOrUpdate inserts keys that are missing.
        AddOrUpdate(gameData.levels, levelNumber + 1, true);
        if (levelNumber == 1)
        {
            gameData.hasClearLevel1 = true;
        }
        SaveGameData();
    }

    private void AddOrUpdate(Dictionary<int, int> dic, int key, int newValue)
    {
        int val;
        // Either branch ends with the key mapped to newValue; an existing value is overwritten,
        // not combined.
        if (dic.TryGetValue(key, out val))
        {
            // yay, value exists!
            dic[key] = newValue;
        }
        else
        {
            dic.Add(key, newValue);
        }
    }

    private void AddOrUpdate(Dictionary<int, bool> dic, int key, bool newValue)
    {
        bool val;
        if (dic.TryGetValue(key, out val))
        {
            // yay, value exists!
            dic[key] = newValue;
        }
        else
        {
            dic.Add(key, newValue);
        }
    }

    public void EnableDebugMode(bool state)
    {
        // Looks for the FPS component on this object or a parent, and does nothing when none is
        // found.
        FPS fpsScript = GetComponentInParent<FPS>();
        if(fpsScript != null)
        {
            fpsScript.enabled = state;
        }
    }
    public static IEnumerator LoadNamedSceneAsync(string sceneName, Action<float> OnProgress, Action OnFailure, Action OnComplete)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        // Progress is rescaled so that 0.9, where Unity's load progress stops before activation,
        // maps to 1; for example, 0.45 is reported as 0.5. After the loop, the loaded scene is
        // made active.
        while (operation.progress / 0.9f < 1f)
        {
            OnProgress(operation.progress / 0.9f);
            yield return null;
        }
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }
}

public enum AdsNetwork
{
    Google,
    Unity
}
