/*
 * Casts the god powers chosen from the dock. selectedPower keeps one GodPowerBtn as the active
 * choice, both in a local field and in GameManager.activeGodPowerButton, and on desktop shows its
 * drag sprite following the mouse. Update waits for a click that was neither a drag nor started
 * over UI, raycasts at the click point against the ground layers and, on a hit, runs the power for
 * the chosen type, which charges power-up points and restarts the button's cooldown. A miss shows
 * the xground marker instead. Fireballs and arrows arrive in timed waves of five projectiles taken
 * from object pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GodPowerManager : MonoBehaviour {

    // References of the god power icon buttons immediately above the dock bar
    private Animator[] anims;

    /// <summary>
    /// The button currently chosen for casting; null when nothing is selected.
    /// </summary>
    private GodPowerBtn godPowerBtnScript;
    private GodProType godPowerProType;
    private SpriteRenderer spriteRenderer;

    // Cached references
    [SerializeField]
    private Animator powerUpAnim;
    [SerializeField]
    private GameObject xground;
    private Xground xgroundScript;

    // animation or projectile spawn
    private Vector3 spawnPoint = new Vector3(-8.47f, 5.98f, 0);

    int groundLayerMask;
    [SerializeField]
    private ObjectPoolScript arrowRainsPoolObjectScript;
    [SerializeField]
    private ObjectPoolScript fireBallPoolObjectScript;
    [SerializeField]
    private ObjectPoolScript LightningSpherePoolObjectScript;


    public float shootingSpeed = 5f;
    public float AcceleratedShootingSpeed = 3f;

    // Dragging Logic
    private Vector3 Origin;
    private bool isDragging = false;
    bool isNotOverUI;
    private Camera mainCamera;

    [SerializeField]
    private AudioSource audioPlayer;


    [SerializeField]
    AudioClip fireballRainSound;

    [SerializeField]
    AudioClip fireballImpactSound;

    [SerializeField]
    AudioClip arrowRainSound;
    [SerializeField]
    AudioClip lightningSphereSound;

	// Use this for initialization
	void Start () {

        spriteRenderer = GetComponent<SpriteRenderer>();
        xgroundScript = xground.GetComponent<Xground>();
        // Bits 8 and 9 are set (value 768), so the cast raycast only reports colliders on layers 8
        // and 9.
        groundLayerMask = 1 << 8 | 1 << 9;
        mainCamera = Camera.main;

	}
    public void selectedPower(GodPowerBtn godPowerBtnSelected){

        // Clicks on a button still on cooldown are ignored entirely.
        if (!godPowerBtnSelected.IsDisable) {

            isNotOverUI = false;
            GameManager.instance.HideAllPanels();
            AudioManager.instance.PlayButtonSelectSound();
            // if there is no on clicked
            if (GameManager.instance.activeGodPowerButton == null) {

                godPowerBtnScript = godPowerBtnSelected;
                godPowerProType = godPowerBtnScript.GodProjectileType;
                enableDragSprite(godPowerBtnScript.DragSprite);
                godPowerBtnScript.ButtonState = ButtonStates.pressed;
                GameManager.instance.activeGodPowerButton = godPowerBtnSelected;

            } else {

                // Clicking the type that is already active cancels the selection; the reset acts
                // on godPowerBtnScript, the button stored by the earlier selection.
                if (GameManager.instance.activeGodPowerButton.GodProjectileType == godPowerBtnSelected.GodProjectileType) {

                    godPowerBtnScript.ButtonState = ButtonStates.normal;
                    godPowerBtnScript = null;
                    disableDragSprite();
                    GameManager.instance.activeGodPowerButton = null;

                } else {
                    
                    // A different type replaces the selection: the new button becomes pressed and
                    // takes over both the local field and the GameManager slot.
                    godPowerBtnScript = godPowerBtnSelected;
                    godPowerProType = godPowerBtnScript.GodProjectileType;
                    enableDragSprite(godPowerBtnScript.DragSprite);
                    godPowerBtnScript.ButtonState = ButtonStates.pressed;
                    GameManager.instance.activeGodPowerButton = godPowerBtnSelected;

                }
            }

        }

    }

    public void followMouse() {
        // Works only on desktop and only while the drag sprite is shown; on mobile the sprite is
        // never enabled.
        if (spriteRenderer.enabled && !Application.isMobilePlatform) {
            Vector2 mousePosFar = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = mousePosFar;
        }
    }

    /// <summary>
    /// On mobile both drag-sprite methods do nothing.
    /// </summary>
    public void enableDragSprite(Sprite sprite){
        if (!Application.isMobilePlatform) {
            transform.position = spawnPoint;
            spriteRenderer.enabled = true;
            spriteRenderer.sprite = sprite;
        }
    }

    public void disableDragSprite(){
        if (!Application.isMobilePlatform) {
            spriteRenderer.enabled = false;
            transform.position = spawnPoint;
        }
    }

	// Update is called once per frame
	void Update () {


        if(godPowerBtnScript != null){

            // Input is handled only while the chosen button is off cooldown and still pressed.
            if (!godPowerBtnScript.IsDisable && godPowerBtnScript.ButtonState == ButtonStates.pressed){

                //   For testing on desktop

                // Detects when MOUSE is pressed
                if (Input.GetMouseButtonDown(0)){

                    // Whether the press began over a UI element decides, at release, whether the
                    // click may cast.
                    if (EventSystem.current.IsPointerOverGameObject()) {
                        isNotOverUI = false;
                    } else {
                        isNotOverUI = true;
                    }

                    Origin = mainCamera.ScreenToWorldPoint(Input.mousePosition);

                    isDragging = false;

                }

                // Detection if MOUSE is being dragged
                if (Input.GetMouseButton(0) && Vector2.Distance(Origin, mainCamera.ScreenToWorldPoint(Input.mousePosition)) > GameDelegate.instance.dragCameraMinDistance) {
                    // Once the pointer moves farther than dragCameraMinDistance from the press
                    // point, the release no longer counts as a cast click.
                    isDragging = true;
                }

                if (Input.GetMouseButtonUp(0) && !isDragging && isNotOverUI) {

                    Vector2 mousePosFar = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                    // A zero direction makes the raycast test only the colliders under the click
                    // point on the ground layers.
                    RaycastHit2D hit = Physics2D.Raycast(mousePosFar, Vector2.zero, Mathf.Infinity, groundLayerMask);
                  
                    if(hit.collider != null) {

                        // At most one branch runs, since all three compare against one stored
                        // type.
                        if(godPowerProType.Equals(GodProType.fireballs)){
                            executeFireBalls(hit);
                        }

                        if(godPowerProType.Equals(GodProType.arrowrains)){
                            rainDownTheBulletArrows(hit);
                        }
                          
                        if(godPowerProType.Equals(GodProType.lightningsphere)){
                            igniteLightning(hit);
                        }

                        // The selection is cleared after any hit, even when the power was refused
                        // for lack of points, so the player must pick the button again.
                        disableDragSprite();
                        godPowerBtnScript.ButtonState = ButtonStates.normal;

                        // Reset indicator to NULL - where you clicked no on is pressed
                        GameManager.instance.activeGodPowerButton = null;

                        isNotOverUI = false;

                    } else {

                        // A click on no ground collider moves the xground marker there and leaves
                        // the power selected.
                        xground.transform.position = new Vector3(mousePosFar.x, mousePosFar.y, 0f);
                        xground.SetActive(true);
                        xgroundScript.BubbleUp();

                    }

                }

                // Runs on every frame of an active selection so the drag sprite tracks the cursor.
                followMouse();

            }

        }

	}

    private void igniteLightning (RaycastHit2D hit) {

        // Needs strictly more points than the price; fireballs accept an equal amount.
        if (GameManager.instance.CurrentPowerUp > godPowerBtnScript.GodPowerBtnBuildPrice) {

            Vector3 hitPosition = new Vector3(hit.point.x, hit.point.y, 0);

            GameObject godPowerGameObject = LightningSpherePoolObjectScript.GetPooledObject();
            godPowerGameObject.transform.position = hitPosition;

            // Points are taken and the cooldown restarted before the effect plays.
            GameManager.instance.SubstractPowerUp(godPowerBtnScript.GodPowerBtnBuildPrice);
            godPowerBtnScript.FillerTime = true;

            audioPlayer.PlayOneShot(lightningSphereSound, 0.5f);
            LightningSpherePoolObjectScript.ReturnToPool(godPowerGameObject, 1f);

        } else {

            // Without enough points the power-up display plays its Buzz animation and a buzz
            // sound, and the cooldown is left as it was.
            powerUpAnim.SetTrigger("Buzz");
            AudioManager.instance.PlayBuzzSound();

        }
    }

    private void rainDownTheBulletArrows(RaycastHit2D hit){

        if (GameManager.instance.CurrentPowerUp > godPowerBtnScript.GodPowerBtnBuildPrice) {

            Debug.Log("Execute God Bullet Arrows Power! ");
            GameManager.instance.SubstractPowerUp(godPowerBtnScript.GodPowerBtnBuildPrice);
            godPowerBtnScript.FillerTime = true;

            Vector2 hitPosition = hit.point;

            // Five arrows, each launched 0.5 s after the previous one.
            StartCoroutine(RainDownTheArrows(hitPosition, 5));

        } else {

            powerUpAnim.SetTrigger("Buzz");
            AudioManager.instance.PlayBuzzSound();

        }

	}

    IEnumerator RainDownTheArrows (Vector2 hitPosition, int times) {

        int count = 0;
        while (count < times) {

            // create a random radius for arrow rains
            float rand = Random.Range (-0.5f, 0.5f);

            // The same offset goes to x and y, so the arrows spread along a diagonal; rand = 0.3
            // aims at (hit.x + 0.3, hit.y + 0.3) from spawnPoint plus (0.3, 0.3).
            Vector3 endPosition = new Vector3 (hitPosition.x + rand, hitPosition.y + rand, 0);
            Vector3 startPostion = new Vector3 (spawnPoint.x + rand, spawnPoint.y + rand, spawnPoint.z);

            GameObject godPowerGameObject = arrowRainsPoolObjectScript.GetPooledObject ();
            godPowerGameObject.transform.position = startPostion;

            IBullet bullet = godPowerGameObject.GetComponent<IBullet> ();
            // The arrow's own IBullet carries it to endPosition; the manager does not track it
            // afterwards.
            bullet.Fire (endPosition);

            audioPlayer.PlayOneShot (arrowRainSound);

            // The wait also follows the last arrow, so the coroutine ends 2.5 s after it starts.
            yield return new WaitForSeconds (0.5f);
            count++;
        }

    }

	// executes fire balls projectiles
	private void executeFireBalls(RaycastHit2D hit){

        // Equal points are enough here, unlike the other two powers.
        if (GameManager.instance.CurrentPowerUp >= godPowerBtnScript.GodPowerBtnBuildPrice){

            GameManager.instance.SubstractPowerUp(godPowerBtnScript.GodPowerBtnBuildPrice);
            godPowerBtnScript.FillerTime = true;

            Vector3 hitPosition = hit.point;

            StartCoroutine(rainDownTheFireBalls(hitPosition, 5));

        } else {

            powerUpAnim.SetTrigger("Buzz");
            AudioManager.instance.PlayBuzzSound();

        }

	}

    IEnumerator rainDownTheFireBalls(Vector3 hitPosition, int times){

        int count = 0;
        while (count < times) {

            GameObject godPowerGameObject = fireBallPoolObjectScript.GetPooledObject();

            // One offset per fireball: the target moves by rand on both axes and the start by
            // another rand on x, at spawn height plus rand; with rand = 0.2 the ball drops from
            // (hit.x + 0.4, 6.18) to (hit.x + 0.2, hit.y + 0.2).
            float rand = Random.Range(-0.5f, 0.5f);

            Vector3 meteoHitPosition = new Vector3(hitPosition.x + rand, hitPosition.y + rand, hitPosition.z);
            Vector3 startPostion = new Vector3(meteoHitPosition.x + rand, spawnPoint.y + rand, meteoHitPosition.z);

            godPowerGameObject.transform.position = startPostion;

            // Each fireball is moved by its own coroutine, so up to five can be in flight
            // together.
            StartCoroutine(movePowerProjection(godPowerGameObject, meteoHitPosition));

            audioPlayer.PlayOneShot(fireballRainSound);

            yield return new WaitForSeconds(0.5f);
            count++;
        }
        
    }

    IEnumerator movePowerProjection(GameObject godPowerGameObject, Vector3 destination){

        // Unity's null check ends the loop if the object is destroyed mid-flight; MoveTowards
        // lands exactly on the target, so the distance does reach zero.
        while (godPowerGameObject!= null && Vector3.Distance(godPowerGameObject.transform.position, destination) > Mathf.Epsilon ) {

            // Each frame the ball moves (shootingSpeed + AcceleratedShootingSpeed) times
            // fixedDeltaTime, 8 × 0.02 = 0.16 units with the defaults and a fixedDeltaTime of
            // 0.02, whatever the frame time; the 2D step sets z to 0.
            godPowerGameObject.transform.position = Vector2.MoveTowards( godPowerGameObject.transform.position, destination, (shootingSpeed + AcceleratedShootingSpeed)* Time.fixedDeltaTime);
            yield return null;

        }
        if(godPowerGameObject != null){
    		
			Animator animator = godPowerGameObject.GetComponent<Animator>();

			// On arrival the explode trigger fires and the impact sound plays at 0.4 volume before
			// the ball goes back to the pool.
			animator.SetTrigger("explode");
			audioPlayer.PlayOneShot(fireballImpactSound, 0.4f);
			fireBallPoolObjectScript.ReturnToPool(godPowerGameObject);

        }
    }

}
