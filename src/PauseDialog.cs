/*
 * Wires the pause dialog's five buttons in Awake. Home and retry ask the GameManager to leave or
 * restart and then destroy the dialog. Close resumes the level and only hides the dialog, so the
 * same object can be shown again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseDialog : MonoBehaviour {
	public Button homeButton;
	public Button retryButton;
	public Button closeButton;

	public Button musicButton;
	public Button soundButton;
	// Use this for initialization
	void Awake ()
    {
		homeButton.onClick.AddListener(HomeButtonClicked);
		retryButton.onClick.AddListener(RetryButtonClicked);
		closeButton.onClick.AddListener(CloseButtonClicked);
        musicButton.onClick.AddListener(OnMusicBtnClick);
        soundButton.onClick.AddListener(OnSoundBtnClick);
	}

    void HomeButtonClicked()
    {
		GameManager.instance.ReturnHome();
		Destroy(gameObject);
	}
    void RetryButtonClicked()
    {
		GameManager.instance.RetryCurrentLevel();
		Destroy(gameObject);
	}
    void CloseButtonClicked()
    {
		GameManager.instance.ResumeCurrentLevel();
		gameObject.SetActive(false);
	}

    // Click music button
    public void OnMusicBtnClick()
    {
		// Passing the currently saved value makes ToggleState invert it, and the new value is
		// saved right away. The sound button below works the same way.
		OnOffButton onOffButton = musicButton.gameObject.GetComponent<OnOffButton>();
        bool toggle = GameDelegate.instance.gameData.MusicToggle;
        onOffButton.ToggleState(toggle);

        GameDelegate.instance.SaveGameData();
		
	}

    // click sound button
    public void OnSoundBtnClick()
    {
        OnOffButton onOffButton = soundButton.gameObject.GetComponent<OnOffButton>();
        bool toggle = GameDelegate.instance.gameData.soundToggle;
        onOffButton.ToggleState(toggle);

        GameDelegate.instance.SaveGameData();
	}
}
