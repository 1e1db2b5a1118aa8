/*
 * Opens the configured url and plays a click sound when this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sponsor : MonoBehaviour {

	public string url;
	// Use this for initialization
	void Start () {
	
	}

	void OnMouseUp() {
		Application.OpenURL(url);
		AudioManager.instance.PlayButtonSelectSound();
	}
}
