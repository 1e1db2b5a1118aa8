/*
 * Runs the scripted story around a match. On start the camera pans right to x=16, and two seconds
 * after it arrives the first dialog opens. Dialog actions come in through
 * RespondToTeleTypeActions, which can return the camera to the origin and start play, send the
 * fleeing boss walking, or show the ending menu. Update watches the king cart, and once it is near
 * the dummy boss the real boss spawns and the camera pans back. StopTheGame undoes the gameplay
 * setup and opens the third dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Director : MonoBehaviour
{
    /// <summary>
    /// Singleton that other scripts reach as Director.instance; it is assigned in Awake.
    /// </summary>
    public static Director instance = null;

    //AUDIO CLIPS
    [Header("AUDIO CLIPS")]
    public AudioClip keyboardClip;
    AudioSource audioPlayer;

    //CAMERA
    Camera mainCamera;
    DragCamera dragCameraScript;
    bool moveCameraToDemonPosition;
    bool moveCameraToZeroPosition;
    bool moveCameraToCenterStage;
    [Header("CAMER")]
    [SerializeField] float cameraSpeed = 1;

    bool stopTheGame;

    //KING TOWER
    [Header("KING TOWER")]
    public KingHorseCart kingHorseCart;
    Transform kingHorseCartTF;
    public Transform DummyFinalBossTF;
    bool hasReamReachedReap;

    //SEDA LOYAL PRINCESS
    [Header("SEDA")]
    public GameObject sedaPrincess;

    [Header("ENVIRONMENT")]
    public GameObject forest;

    [Header("DUMMYFLEEBOSS")]
    public DummyFinalBossFlee dummyFleeBoss;
    public GameObject dummyGuards;

    //DOCK POWER ICONS
    [Header("DOCKPOWERICONS")]
    public GameObject[] dockIcons;
    public GameObject hanumanDock;
    public GameObject hanumanPowerDock;

    //DIALOGS
    [Header("DIALOUGE")]
    public GameObject[] dialogs;

    //CREDIT ROLL
    [Header("CREDIT ROLL CANVAS")]
    public GameObject creditRollCanvas;


    /// <summary>
    /// The first Director is kept, and any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
        }else if (instance != this) {
            Destroy(this.gameObject);
        }

        audioPlayer = GetComponent<AudioSource>();
    }

    /// <summary>
    /// AudioTrackController.instance and a main camera carrying DragCamera must already exist.
    /// Setting the flag here starts the opening pan in FixedUpdate.
    /// </summary>
    void Start() {
        AudioTrackController.instance.Stop();
        mainCamera = Camera.main;
        dragCameraScript = mainCamera.GetComponent<DragCamera>();
        kingHorseCartTF = kingHorseCart.transform;
        moveCameraToDemonPosition = true;
    }

    public bool MoveCameraToZeroPosition{
        get{
            return moveCameraToZeroPosition;
        }
        set{
            moveCameraToZeroPosition = value;

            // Only setting true runs the setup; setting false just clears the flag.
            if (moveCameraToZeroPosition) {
                mainCamera.transform.position = new Vector3(0, 0, -10);
                dragCameraScript.enabled = true;
                // Passes the current power-up value less 0.2, so 1.0 is passed as 0.8.
                GameManager.instance.SubstractPowerUp(GameManager.instance.CurrentPowerUp - 0.2f);
                GameManager.instance.StartTheGame();

                foreach (GameObject dock in dockIcons) {
                    dock.SetActive(true);
                }

                AudioTrackController.instance.Play();

           
                kingHorseCart.Speed = 0.2f;
            }
        }
    }

    void StartTheDialogue() {
        dialogs[0].SetActive(true);
    }

    void FixedUpdate(){
        if(moveCameraToDemonPosition){
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, new Vector3(16, 0, -10), Time.deltaTime * cameraSpeed);
            if (!stopTheGame) {
                // The exact comparison works because MoveTowards returns the target itself once
                // the remaining distance fits in one step. After StopTheGame this block is
                // skipped, so the flag stays set and the camera keeps being held at x=16 without
                // reopening dialog 0.
                if (mainCamera.transform.position.x == 16) {
                    moveCameraToDemonPosition = false;

                    Invoke("StartTheDialogue", 2);
                }
            }

        }


        if (moveCameraToCenterStage) {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, new Vector3(16, 0, -10), Time.deltaTime * cameraSpeed);
            if (mainCamera.transform.position.x == 16) {
                moveCameraToCenterStage = false;
                // Limits dragging to x between 14.5 and 17, around the boss area at 16.
                dragCameraScript.leftClampX = 14.5f;
                dragCameraScript.rightClampX = 17;
                dragCameraScript.enabled = true;

                Destroy(forest);
            }
        }
    }

    void Update() {
        if(!hasReamReachedReap){
            // This check runs only until it first fires. The 2D distance ignores z.
            if (Vector2.Distance(kingHorseCartTF.position, DummyFinalBossTF.position) <= 10) {
                hasReamReachedReap = true;
                hanumanDock.SetActive(true);
                hanumanPowerDock.SetActive(true);
                GameManager.instance.spawnFinalBoss();
                Destroy(DummyFinalBossTF.gameObject);
                moveCameraToCenterStage = true;
                // Dragging stays off during the pan so player input can't fight it. FixedUpdate
                // turns it back on when the camera arrives.
                dragCameraScript.enabled = false;
            }
        }
    }

    public void StopTheGame(){
        stopTheGame = true;
        moveCameraToDemonPosition = true;
        dragCameraScript.enabled = false;

        sedaPrincess.SetActive(false);
        dummyGuards.SetActive(false);

        foreach (GameObject dock in dockIcons) {
            print(dock.name);
            dock.SetActive(false);
        }

        hanumanDock.SetActive(false);
        hanumanPowerDock.SetActive(false);

        // dialogs must hold at least four entries, because indexes 0 to 3 are used.
        dialogs[2].SetActive(true);
        kingHorseCart.SetAnimationToIdle();


        dummyFleeBoss.gameObject.SetActive(true);
    }

    /// <summary>
    /// Codes 1 to 4 map to story steps, and any other value does nothing.
    /// </summary>
    public void RespondToTeleTypeActions(int action){
        switch(action){
            case 1:
                dialogs[1].SetActive(true);
                break;
            
            case 2:
                MoveCameraToZeroPosition = true;
                break;

            case 3:
                dialogs[3].SetActive(true);
                dummyFleeBoss.Speed = 0.2f;
                break;

            case 4:
                GameManager.instance.ShowEndingMenu();
                break;

        }
    }

    public void ShowCreditRoll(){
        AudioTrackController.instance.Stop();
        creditRollCanvas.SetActive(true);
    }


    public void PlayKeyBoardSound(){
        audioPlayer.PlayOneShot(keyboardClip);
    }


   


}
