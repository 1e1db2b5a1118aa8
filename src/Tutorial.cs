/*
 * Pauses the game by setting the time scale to zero at start. HideSelf restores time, enables
 * camera dragging, audio, build sites and the game canvas, starts the game, then destroys the
 * tutorial canvas and this object.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    [SerializeField] private DragCamera dragCamera;
    [SerializeField] private GameObject BuitSites;
    [SerializeField] private GameObject TutorialCanvas;
    [SerializeField] private GameObject GameCanvas;
    [SerializeField] private GameObject audioTrackController;

	// Use this for initialization
	void Start () {
        Time.timeScale = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void HideSelf(){
        Time.timeScale = 1f;
        dragCamera.enabled = true;
        audioTrackController.SetActive(true);
        BuitSites.SetActive(true);
        GameCanvas.SetActive(true);
        GameManager.instance.StartTheGame();
        AudioManager.instance.PlayMetalButtonClick();
        Destroy(TutorialCanvas);

        Destroy(transform.gameObject);
    }
}
