/*
 * Closes a reward prompt. Cancel just closes it, while watch also asks the GameDelegate to show a
 * reward video. Both play a click sound, unregister the toast and then destroy it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RewardToast : MonoBehaviour {
	[SerializeField] private Button cancelButtonScript;
	[SerializeField] private Button watchButtonScript;
	void Awake () {
		cancelButtonScript.onClick.AddListener(DestroyRewardToast);
		
		// The watch button is optional; without one, only cancel is wired.
		if(watchButtonScript != null ){
			watchButtonScript.onClick.AddListener(WatchButtonClicked);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void DestroyRewardToast(){
		AudioManager.instance.PlayButtonSelectSound();
		
		GameDelegate.instance.UnRegisterToast(transform.gameObject);
		Destroy(transform.gameObject);
		
	}
	
	void WatchButtonClicked(){
		AudioManager.instance.PlayButtonSelectSound();
		GameDelegate.instance.ShowRewardVideo();
		GameDelegate.instance.UnRegisterToast(transform.gameObject);
		Destroy(transform.gameObject);
		
	}
}
