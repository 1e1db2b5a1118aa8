/*
 * Connects the game to the Facebook SDK. It initializes the SDK, logs the player in and reads
 * their profile. It then posts their summed score to the leaderboard and caches their profile
 * picture as a PNG for the main menu. Login runs as a chain of callbacks, each started by the one
 * before: LogInWithReadPermissions, AuthCallback, callApiToGetName, displayReceivedName,
 * callApiToGetPicture, DisplayPhoto. Profile fields are kept on this object for the score post.
 * The player ID and name are also copied into GameDelegate's saved game data, and a non-empty
 * saved ID later decides whether a returning player is greeted and their cached picture loaded.
 */
using Facebook.MiniJSON;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class FBManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first FBManager to wake; other scripts reach the manager through it.
    /// </summary>
    public static FBManager instance = null;

    /// <summary>
    /// True once the SDK is ready for this object; Start skips all its setup when it is already
    /// true, and ReloadFBImageAndButton does nothing while it is false.
    /// </summary>
    public bool FBIsInitialized;
    [HideInInspector]
    public string playerName;
    [HideInInspector]
    public string playerID;
    [HideInInspector]
    public string email;
    [HideInInspector]
    public string device;
    [HideInInspector]
    public string age;
    [HideInInspector]
    public string gender;

    [HideInInspector]
    public Sprite playerSprite;

    /// <summary>
    /// Assigned only in Start, so UpdateScoreAndShowLeaderBoard depends on Start having run while
    /// FBIsInitialized was still false.
    /// </summary>
    LeaderBoard leaderBoardScript;

    private void Awake()
    {
        // A later copy destroys its whole GameObject, so the first manager's fields and SDK
        // callbacks remain the only ones in use.
        if (instance == null)
        {
            //if not, set instance to this
            instance = this;
        }
        else if (instance != this)
        {
            //If instance already exists and it's not this:
            //Destroy this, this enforces our singleton pattern so there can only be one instance of FBManager.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (!FBIsInitialized)
        {
            // GetComponentInParent looks on this GameObject first and then up through its parents.
            leaderBoardScript = GetComponentInParent<LeaderBoard>();

            // When the SDK already reports itself initialized, FB.Init is not called again, and
            // the activation and greeting that InitCallback would do are done here directly.
            if (!FB.IsInitialized)
            {
                print("Initialize FB SDK");
                // Initialize the Facebook SDK
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                print("Already initialized, signal an app activation App Event");
                FB.ActivateApp();
                
                FBIsInitialized = true;

                // A non-empty saved player ID means the player has logged in before, so they are
                // greeted and their cached picture is shown.
                if(GameDelegate.instance.gameData.playerID.Length > 0)
                {
                    //check if player name is string or number
                    bool isString = System.Text.RegularExpressions.Regex.IsMatch(GameDelegate.instance.gameData.playerName, "[a-zA-Z]");
                    // The pattern matches when the name holds at least one ASCII letter anywhere:
                    // "Ann2" gives "Welcome Back, Ann2!", while "12345" or an empty name gets the
                    // generic greeting.
                    if (isString)
                    {
                        GameDelegate.instance.relayMessageTM.text = "Welcome Back, " + GameDelegate.instance.gameData.playerName + "!";
                    }
                    else
                    {
                        GameDelegate.instance.relayMessageTM.text = "Welcome Back, Monkey!";
                    }

                    LoadTextureFromPNG();

                    MainMenuCanvas.instance.facebookShareButton.SetActive(true);
                }
            }
        }      
    }

    /// <summary>
    /// Called by the SDK when FB.Init finishes; unlike the matching branch in Start, it greets the
    /// player only when the active scene is "Main".
    /// </summary>
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            
            print("Facebook SDK Initialize");
            FBIsInitialized = true;

            if (GameDelegate.instance.GetActiveSceneName().Equals("Main")) {

                if (GameDelegate.instance.gameData.playerID.Length > 0)
                {
                    //check if player name is string or number
                    bool isString = System.Text.RegularExpressions.Regex.IsMatch(GameDelegate.instance.gameData.playerName, "[a-zA-Z]");
                    if (isString)
                    {
                        GameDelegate.instance.relayMessageTM.text = "Welcome Back, " + GameDelegate.instance.gameData.playerName + "!";
                    }
                    else
                    {
                        GameDelegate.instance.relayMessageTM.text = "Welcome Back, Monkey!";
                    }

                    LoadTextureFromPNG();
                    MainMenuCanvas.instance.facebookShareButton.SetActive(true);
                }
            }
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
            // The failure is shown to the player through the same relay text used for every other
            // status update.
            GameDelegate.instance.relayMessageTM.text = "Failed to Initialize the Facebook SDK";
            FBIsInitialized = false;
        }
    }

    /// <summary>
    /// Passed to FB.Init; the SDK calls it when its own interface covers or uncovers the game.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            print("Pause the game - we will need to hide");
            // A time scale of zero stops scaled time, and it also hides the FPS label, which draws
            // only while the scale is above zero.
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            print("Resume the game - we're getting focus again");
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Posts the sum of all per-level scores, so a scorePerLevel of {1: 300, 2: 450} posts 750.
    /// Age, gender, email and device come from the last profile read by displayReceivedName and are
    /// still unset if none has run since startup.
    /// </summary>
    public void UpdateScoreAndShowLeaderBoard() {
        int totalScore = 0;
        foreach (KeyValuePair<int, int> entry in GameDelegate.instance.gameData.scorePerLevel)
        {
            totalScore += entry.Value;
        }

        //call leaderboard public function
        print("Posting Score: " + totalScore);
        GameDelegate.instance.relayMessageTM.text = "Posting Score...";
        leaderBoardScript.UpdateScore(GameDelegate.instance.gameData.playerID, GameDelegate.instance.gameData.playerName, this.age, this.gender, this.email, this.device, totalScore);
    }

    public void LogInWithReadPermissions()
    {
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        GameDelegate.instance.relayMessageTM.text = "Getting facebook permission";
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    public void FacebookLogout()
    {
        FB.LogOut();
    }

    /// <summary>
    /// Success is judged by FB.IsLoggedIn rather than by the result object, so any outcome that
    /// leaves the SDK logged out is reported as a cancelled login.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            GameDelegate.instance.relayMessageTM.text = "Logged in to Facebook";
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;

            // Store current access token's User ID
            this.playerID = aToken.UserId;
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
            // Continues the login chain; the profile reply is handled in displayReceivedName.
            callApiToGetName();
        }
        else
        {
            Debug.Log("User cancelled login");
            GameDelegate.instance.relayMessageTM.text = "User cancelled login";
        }
    }

    void callApiToGetName()
    {
        // Requests exactly the fields that displayReceivedName looks for by key.
        FB.API("me?fields=name,email,devices,age_range,gender", HttpMethod.GET, displayReceivedName);
    }
    void displayReceivedName(IGraphResult result)
    {
        // A failed request has no dictionary, and a profile may have no name: the saved name stays.
        var userData = (Dictionary<string, object>)result.ResultDictionary ?? new Dictionary<string, object>();
        this.playerName = userData.ContainsKey("name") ? userData["name"].ToString() : GameDelegate.instance.gameData.playerName;

        // Each known key is handled on its own, so a field missing from the reply leaves its
        // previous value on this object.
        foreach (KeyValuePair<string, System.Object> entry in userData)
        {
            if (entry.Key.Equals("email"))
            {
                print("email");
                this.email = entry.Value.ToString();
                print(this.email);
            }
            if (entry.Key.Equals("gender"))
            {
                this.gender = entry.Value.ToString();

                // Only the exact strings "male" and "female" map to a known gender; any other
                // value, including different casing, is reported as unknown.
                if (this.gender == "male")
                {
                    //0 -> male, 1 -> female 
                    Analytics.SetUserGender(Gender.Male);
                }
                else if (this.gender == "female")
                {
                    Analytics.SetUserGender(Gender.Female);
                }
                else {
                    Analytics.SetUserGender(Gender.Unknown);
                }
               
                print(this.gender);
            }
            if (entry.Key.Equals("devices"))
            {
                List<object> devicesList = (List<object>)entry.Value;
                print("devices count" + devicesList.Count);
                // The device string is rebuilt from scratch and hardware names are joined with no
                // separator, so entries "A" and "B" give "AB"; entries without "hardware" are
                // skipped.
                this.device = string.Empty;
                foreach (object element in devicesList)
                {
                    var elementData = (Dictionary<string, object>)element;
                    if (elementData.ContainsKey("hardware"))
                    {
                        this.device += elementData["hardware"];
                        print(this.device);
                    }
                }
            }
            if (entry.Key.Equals("age_range"))
            {
                // Only the lower bound of the age range is kept.
                this.age = ((Dictionary<string, object>)entry.Value)["min"].ToString();
                if (this.age != null)
                {
                    int currentYear = 2017;
                    // TryParse always writes its out argument, so the initial value is replaced by
                    // the year read from the system clock.
                    if (int.TryParse(DateTime.Now.ToString("yyyy"), out currentYear)) { 
                        int minAge = 0;
                        if (int.TryParse(this.age, out minAge)) { 
                            // The birth year is estimated as the current year minus the minimum
                            // age, so a minimum of 21 gives a year 21 before the current one.
                            int birthYear = currentYear - minAge;
                            Analytics.SetUserBirthYear(birthYear);
                        }
                    }
                }
                
                print(this.age);
            }
        }
        // The ID and name go into the saved data before the score post and the picture request,
        // because UpdateScore reads them from there and the PNG file path is built from the saved
        // player ID.
        GameDelegate.instance.gameData.playerName = this.playerName;
        GameDelegate.instance.gameData.playerID = this.playerID;
        GameDelegate.instance.SaveGameData();
        UpdateScoreAndShowLeaderBoard();

        GameDelegate.instance.relayMessageTM.text = "Getting profile picture";
        callApiToGetPicture();
    }
    void callApiToGetPicture()
    {
        // The 128 by 128 size asked for here is the rectangle DisplayPhoto cuts its sprite from.
        FB.API("me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayPhoto);
    }
    void DisplayPhoto(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error))
        {
            // Uses a fixed 128 by 128 rectangle from the texture's corner and a bottom-left pivot,
            // unlike the centred pivot in getProfilePicture and LoadTextureFromPNG.
            playerSprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
            if (playerSprite)
            {
                // Cached so that LoadTextureFromPNG can show the picture on later launches without
                // a request.
                SaveTextureToPNG(result.Texture);
                MainMenuCanvas.instance.fbProfileCanvasImage.sprite = playerSprite;

                if (!MainMenuCanvas.instance.fbProfileCanvasImage.enabled)
                {
                    MainMenuCanvas.instance.fbProfileCanvasImage.enabled = true;
                }
            }
        }
        else
        {
            if (result.Error != null) { 
                Debug.Log("fail to get graph profile photo " + result.Error);
            }
            
        }
    }

    /// <summary>
    /// A coroutine, so it must be started with StartCoroutine; after the download it does the same
    /// display and caching steps as DisplayPhoto, but for the large picture at its full size.
    /// </summary>
    public IEnumerator getProfilePicture()
    {
        var stringToDownload = System.Uri.EscapeUriString("https://graph.facebook.com/" + this.playerID + "/picture?type=large");
        print(stringToDownload);
        WWW www = new WWW(stringToDownload);
        yield return www;
        // Centred pivot and 32 pixels per unit, matching LoadTextureFromPNG.
        playerSprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 32);
        SaveTextureToPNG(www.texture);

        MainMenuCanvas.instance.fbProfileCanvasImage.sprite = playerSprite;

        if (!MainMenuCanvas.instance.fbProfileCanvasImage.enabled)
        {
            MainMenuCanvas.instance.fbProfileCanvasImage.enabled = true;
        }
    }

    public void SaveTextureToPNG(Texture2D texture)
    {
        // One file per player ID in the persistent data folder; LoadTextureFromPNG builds the same
        // path.
        string path = Application.persistentDataPath + "/" + GameDelegate.instance.gameData.playerID + ".png";
        // An existing file is never overwritten, so the first picture saved for an ID is the one
        // loaded afterwards.
        if (!System.IO.File.Exists(path))
        {
            System.IO.File.WriteAllBytes(path, texture.EncodeToPNG());
            print("Save User Profile to Disk");
        }  
    }

    /// <summary>
    /// Does nothing when no cached file exists for the saved player ID.
    /// </summary>
    public void LoadTextureFromPNG() {
        Texture2D SpriteTexture = null;
        byte[] FileData;
        string path = Application.persistentDataPath + "/" + GameDelegate.instance.gameData.playerID + ".png";
        if (System.IO.File.Exists(path))
        {
            FileData = System.IO.File.ReadAllBytes(path);
            // The 2 by 2 size is only a starting value that LoadImage replaces.
            SpriteTexture = new Texture2D(2, 2);
            SpriteTexture.LoadImage(FileData); //..this will auto-resize the texture dimensions.
            playerSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0.5f, 0.5f), 32);
            MainMenuCanvas.instance.fbProfileCanvasImage.sprite = playerSprite;

            if (!MainMenuCanvas.instance.fbProfileCanvasImage.enabled)
            {
                MainMenuCanvas.instance.fbProfileCanvasImage.enabled = true;
            }
        }
    }

    public void ShareLink()
    {
        GameDelegate.instance.relayMessageTM.text = "Sharing app to friends";
        FB.ShareLink(
            new Uri("http://pelvenor.example/app/elrarex/"), 
            string.Empty,
            string.Empty,
            null,
            ShareCallback);
    }

    private void ShareCallback(IShareResult result)
    {
        // A cancelled share also takes this branch, where Error may be empty.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
        else
        {
            // Share succeeded without postID
            Debug.Log("ShareLink success!");
        }
    }

    /// <summary>
    /// Logs a tutorial-completion app event with fixed parameter values; nothing in it depends on
    /// game state.
    /// </summary>
    public void LogEvent()
    {
        var tutorialParams = new Dictionary<string, object>();
        tutorialParams["fb_content_id"] = "tutorial_step_1";
        tutorialParams["fb_description"] = "First step in the tutorial, clicking the first button!";
        tutorialParams["fb_success"] = "1";

        FB.LogAppEvent("fb_mobile_tutorial_completion", parameters: tutorialParams);
    }

    public void FacebookGameRequest()
    {
        // Only the message and the title are given; every other argument is null or empty.
        FB.AppRequest("Hey! Come and play this awesome game!", null, null, null, null,
          string.Empty, "Monkey Game Invite", null);
    }

    public void FacebookInvite()
    {
        FB.Mobile.AppInvite(new Uri("https://play.google.com/store/apps/details?id=com.melrotec.byteaway"));
    }

    public void GetFriendsPlayingThisGame()
    {
        string query = "/me/friends";
        FB.API(query, HttpMethod.GET, result =>
        {
            // The raw reply is parsed with MiniJSON, and each entry of its "data" list is read as
            // a dictionary with a "name" key.
            var dictionary = (Dictionary<string, object>)Json.Deserialize(result.RawResult);

            var friendsList = (List<object>)dictionary["data"];
            var friendLabelText = string.Empty;
            foreach (var dict in friendsList)
                friendLabelText += ((Dictionary<string, object>)dict)["name"];
        });
    }

    /// <summary>
    /// Repeats the returning-player steps of Start and InitCallback, picture and share button,
    /// without the greeting; it needs the SDK ready and a saved player ID.
    /// </summary>
    public void ReloadFBImageAndButton()
    {
        if (FBIsInitialized)
        {
            if (GameDelegate.instance.gameData.playerID.Length > 0)
            {
                LoadTextureFromPNG();
                MainMenuCanvas.instance.facebookShareButton.SetActive(true);
            }
        }
    }
}
