/*
 * Decides what follows the splash screen. One frame after Start, it loads the Main scene
 * asynchronously on later launches, or shows the prologue on the first launch and records that
 * launch in PlayerPrefs. Later, the prologue dialog or the skip button loads Main.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SplashLauncher : MonoBehaviour
{
    private static string notFirstLoad = "notfirstload";
    private static string musicToggle = "MusicToggle";

    private int secondLoad;
    public GameObject prologue;
    public GameObject prologueDialog;
    public GameObject loadTM;
    public GameObject skipButton;
    private float timer;
    public AudioSource player;

    [HideInInspector]
    public bool isSkipPressed = false;
    void Awake()
    {
        if (PlayerPrefs.HasKey(notFirstLoad))
        {
            secondLoad = PlayerPrefs.GetInt(notFirstLoad);
        }

        // secondLoad stays 0 when the key is absent, so the audio always plays on a first launch.
        // Later launches play it only when the MusicToggle preference is 1.
        if (secondLoad != 1 || (PlayerPrefs.HasKey(musicToggle) && PlayerPrefs.GetInt(musicToggle) == 1)) {
            player.Play();
        }
    }

    // Use this for initialization
    IEnumerator Start()
    {
        yield return null;

        FinishLauncherAnimatation();

    }

    // Next game state after showing splash image. 
    public void FinishLauncherAnimatation()
    {
        if (secondLoad == 1)
        {
            LoadLevelName("Main");
        }
        else {
            prologue.SetActive(true);
            secondLoad = 1;
            PlayerPrefs.SetInt(notFirstLoad, secondLoad);
            PlayerPrefs.Save();
        }
    }

    // Loads the game level by name
    public void LoadLevel(int level)
    {
        string levelStr = "Level" + level;
        StartCoroutine(AsynLoadScene(levelStr));
    }

    public void LoadLevelName(string levelName)
    {
        StartCoroutine(AsynLoadScene(levelName));
    }

    IEnumerator AsynLoadScene(string name)
    {
        AsyncOperation asyn = SceneManager.LoadSceneAsync(name);

        // Polls once per frame until the scene load reports done.
        while (!asyn.isDone)
        {
            yield return null;
        }
        Debug.Log("is done");
    }
	

	public void SkipButtonClicked()
    {
		// isSkipPressed tells the prologue dialog not to start its own load of Main.
		isSkipPressed = true;
        prologueDialog.SetActive(false);
		loadTM.SetActive(true);
        LoadLevelName("Main");
        skipButton.SetActive(false);
    }
}
