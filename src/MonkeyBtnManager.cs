/*
 * Coordinates placing and controlling the single summoned hero through pointer input and power
 * buttons. Selecting a MonkeyBtn arms canSpawn. Update then turns a click that is not a drag,
 * starts off UI and lands on ground layer 9 into an instantiated hero named "Hanuman". After that,
 * power buttons call Summon, Healing, Berserk and Teleport, and each starts its own button
 * cooldown through FillerTime. Teleport arms canTeleport so the next valid click moves the hero.
 * Death and revival pass through RechargeHanuman and ReviveHanuman, which tie the hero's Monkey
 * script, the summon button's cooldown and the powers panel animation together.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;

using DG.Tweening;

public class MonkeyBtnManager : Singleton<MonkeyBtnManager>
{
    private MonkeyBtn monkeyBtnScript;
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Where the drag sprite is parked whenever it is shown or hidden.
    /// </summary>
    private Vector3 spawnPoint = new Vector3(-8.47f, 5.98f, 0);

    private GameObject hanuman;
    [HideInInspector]
    public Monkey hanumanScript;
    /// <summary>
    /// Input modes polled each frame by Update.
    /// </summary>
    private bool canTeleport = false;
    private bool canSpawn = false;

    // Berserk Action
    private bool trackBerserkTime = false;
    private float berserkTime = 0;

    // Healing Action
    [SerializeField]
    private GameObject healingPortalPrefab;

    /// <summary>
    /// The hero's HealingPortalPosition child, looked up when the hero is placed. Healing places
    /// its portal there.
    /// </summary>
    private Transform healingPortalPostion;

    // Summon Action
    [SerializeField]
    private GameObject minionPrefab;

    //HanumanPowers
    [SerializeField]
    private GameObject hanumanPowers;

    private HanumanPowerBtn hanumanPowerBtnScript;

    /// <summary>
    /// Null-checked by SetTeleportAvailability before use.
    /// </summary>
    public HanumanPowerBtn teleportBtnScript;
    private Animator hanumanPowersAnim;

    //Xground
    [SerializeField]
    private GameObject xground;

    private Xground xgroundScript;

    [SerializeField]
    private GameObject dustFX;

    [SerializeField]
    private GameObject[] iceBurst;

    /// <summary>
    /// Selects layer 9 only. Raycasts use it so that only ground colliders accept a placement or
    /// teleport.
    /// </summary>
    private int groundLayerMask;

    /// <summary>
    /// Origin, isDragging and isNotOverUI together tell a click from a drag. A press records Origin
    /// and whether it began over UI, moving past GameDelegate's dragCameraMinDistance marks a drag,
    /// and a release acts only for a press that did not drag and began off UI.
    /// </summary>
    private Vector3 Origin;
    private bool isDragging = false;
    private bool isNotOverUI = false;
    private Camera mainCamera;

    [SerializeField]
    AudioSource audioPlayer;

    [SerializeField]
    AudioClip summoningSound;

    [SerializeField]
    AudioClip teleportSound;

    [SerializeField]
    AudioClip healingSound;

    [SerializeField]
    AudioClip berserkSound;

    [SerializeField]
    AudioClip dizzySound;

    [SerializeField]
    AudioClip reviveSound;

    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        hanumanPowersAnim = hanumanPowers.GetComponent<Animator>();
        xgroundScript = xground.GetComponent<Xground>();
        groundLayerMask = 1 << 9;

        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (canSpawn)
        {
            SpawnUsingMouse();
        }
        if (canTeleport)
        {
            // Teleport input is ignored while the summon button's countdown runs, which includes
            // the recharge after the hero dies.
            if (!monkeyBtnScript.IsDisable)
            {
                TeleportUsingMouse();
            }
        }
        // When berserkTime runs out, the hero's flag is cleared and Monkey.Update turns its
        // Berserk state back into Idle.
        if (trackBerserkTime)
        {
            berserkTime -= Time.deltaTime;
            if (berserkTime < 0)
            {
                hanumanScript.IsBerserk = false;
                trackBerserkTime = false;
            }
        }
    }

    public void selectedMonkey(MonkeyBtn monkeySelected)
    {
        // Works only while no hero exists. Pressing a button in its normal state arms spawning and
        // shows the drag sprite; pressing it again cancels through DisableCanSpawn. The select
        // sound plays in both cases.
        if (!monkeySelected.IsDisable)
        {
            isNotOverUI = false;
            if (hanuman == null)
            {
                if (monkeySelected.ButtonState == ButtonStates.normal)
                {
                    GameManager.instance.HideAllPanels();
                    GameManager.instance.activeGodPowerButton = null;
                    monkeySelected.ButtonState = ButtonStates.pressed;
                    monkeyBtnScript = monkeySelected;
                    canSpawn = true;

                    if (Application.platform != RuntimePlatform.IPhonePlayer || Application.platform != RuntimePlatform.Android)
                    {
                        enableDragSprite(monkeyBtnScript.DragSprite);
                    }
                }
                else
                {
                    GameManager.instance.HideAllPanels();
                    GameManager.instance.activeGodPowerButton = null;
                    hanuman = null;
                    DisableCanSpawn();
                }
                AudioManager.instance.PlayButtonSelectSound();
            }
        }
    }

    private void showDustFX(Vector2 hitPoint)
    {
        dustFX.transform.position = hitPoint;
        dustFX.SetActive(true);
        StartCoroutine("hideDustFXAfterSecond");
    }

    /// <summary>
    /// Returns the summon button to normal and shows its unfill overlay, expands the powers panel,
    /// and creates the hero. The instance is named "Hanuman" because Monkey checks that name for
    /// its hero-only behaviour.
    /// </summary>
    private void placeHanuman(Vector2 hitPoint)
    {
        monkeyBtnScript.ButtonState = ButtonStates.normal;
        monkeyBtnScript.IsDisable = true;
        hanumanPowersAnim.SetTrigger("Expand");
        showDustFX(hitPoint);
        hanuman = Instantiate(monkeyBtnScript.MonkeyObject);
        hanuman.transform.position = hitPoint;
        hanumanScript = hanuman.GetComponent<Monkey>();
        hanuman.name = "Hanuman";
        healingPortalPostion = hanuman.transform.Find("HealingPortalPosition");
        audioPlayer.PlayOneShot(summoningSound);
    }

    private void moveHanuman(Vector2 hitPoint)
    {
        // Starts a 30-second teleport cooldown, moves the hero instantly, and leaves teleport
        // mode.
        hanumanPowerBtnScript.FillerTime = 30;
        monkeyBtnScript.ButtonState = ButtonStates.normal;
        showDustFX(hitPoint);
        hanuman.transform.position = hitPoint;
        canTeleport = false;
        hanumanPowerBtnScript.ButtonState = ButtonStates.normal;
        audioPlayer.PlayOneShot(teleportSound, 0.3f);
    }

    private void SpawnUsingMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Make sure where mouse start is not in Menu
            if (EventSystem.current.IsPointerOverGameObject())
            {
                isNotOverUI = false;
            }
            else
            {
                isNotOverUI = true;
            }

            // start Drag from down to notice when to drag the map or select
            Origin = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            isDragging = false;
        }
        if (Input.GetMouseButton(0) && Vector2.Distance(Origin, mainCamera.ScreenToWorldPoint(Input.mousePosition)) > GameDelegate.instance.dragCameraMinDistance)
        {
            isDragging = true;
        }

        if (Input.GetMouseButtonUp(0) && !isDragging && isNotOverUI)
        {
            Vector2 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction makes the raycast hit only colliders that contain the point itself.
            RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero, float.PositiveInfinity, groundLayerMask);
            if (hit.collider != null)
            {
                placeHanuman(hit.point);
                canSpawn = false;
                // Hide picture of monkey in drag mode.
                disableDragSprite();
                isNotOverUI = false;
            }
            else
            {
                // A miss shows the xground marker at the click instead. Spawning stays armed for
                // another try.
                xground.transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
                xground.SetActive(true);
                xgroundScript.BubbleUp();
            }
        }

        // Keeps the drag sprite under the pointer for every frame of spawn mode.
        followMouse();
    }

    private void TeleportUsingMouse()
    {
        // Clicks are accepted only while the hero has no MainTarget. Once it has one and starts
        // walking, teleport mode is cancelled.
        if (hanumanScript.MainTarget == null || hanumanScript.MainTarget == string.Empty)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Make sure where mouse start is not in Menu
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    isNotOverUI = false;
                }
                else
                {
                    isNotOverUI = true;
                }

                // start Drag from down to notice when to drag the map or select
                Origin = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                isDragging = false;
            }
            if (Input.GetMouseButton(0) && Vector2.Distance(Origin, mainCamera.ScreenToWorldPoint(Input.mousePosition)) > GameDelegate.instance.dragCameraMinDistance)
            {
                isDragging = true;
            }

            if (Input.GetMouseButtonUp(0) && !isDragging && isNotOverUI)
            {
                Vector2 mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero, float.PositiveInfinity, groundLayerMask);
                if (hit.collider != null)
                {
                    moveHanuman(hit.point);
                    isNotOverUI = false;
                }
                else
                {
                    xground.transform.position = new Vector3(mousePosition.x, mousePosition.y, 0);
                    xground.SetActive(true);
                    xgroundScript.BubbleUp();
                }
            }
        }
        else
        {
            if (hanumanScript.animState == AnimState.Walk)
            {
                DisableCanTeleport();
            }
        }
    }

    public void followMouse()
    {
        // Moves only while the sprite is enabled, and enableDragSprite enables it only on
        // non-mobile platforms.
        if (spriteRenderer.enabled)
        {
            Vector2 position = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = position;
        }
    }

    public void enableDragSprite(Sprite sprite)
    {
        if (!Application.isMobilePlatform)
        {
            transform.position = spawnPoint;
            spriteRenderer.enabled = true;
            spriteRenderer.sprite = sprite;
        }
    }

    public void disableDragSprite()
    {
        if (!Application.isMobilePlatform)
        {
            spriteRenderer.enabled = false;
            transform.position = spawnPoint;
        }
    }

    public void DisableCanSpawn()
    {
        // Guarded by canSpawn, so repeated calls do nothing once spawning is off.
        if (canSpawn)
        {
            disableDragSprite();
            monkeyBtnScript.ButtonState = ButtonStates.normal;
            canSpawn = false;
        }
    }

    public void DisableCanTeleport()
    {
        if (canTeleport)
        {
            canTeleport = false;
            hanumanPowerBtnScript.ButtonState = ButtonStates.normal;
        }
    }

    public void SetTeleportAvailability(bool state)
    {
        // Sets whether the Teleport button is available
        if (teleportBtnScript != null)
        {
            // Nothing changes while the teleport button is disabled. Otherwise the requested state
            // is copied into IsAvailable.
            if (!teleportBtnScript.IsDisable)
            {
                if (!state)
                {
                    teleportBtnScript.IsAvailable = false;
                }
                else
                {
                    teleportBtnScript.IsAvailable = true;
                }
            }
        }
    }

    IEnumerator hideDustFXAfterSecond()
    {
        // Hides the dust effect half a second after showDustFX turns it on.
        yield return new WaitForSeconds(0.5f);
        dustFX.SetActive(false);
        yield return null;
    }

    public void RechargeHanuman()
    {
        // Called when the hero dies. A 10-second cooldown on the summon button ends in
        // MonkeyBtn.Update calling ReviveHanuman.
        monkeyBtnScript.FillerTime = 10;
        hanumanPowersAnim.SetTrigger("Shrink");
        audioPlayer.PlayOneShot(dizzySound);
    }

    public void ReviveHanuman()
    {
        // Restores the hero and re-expands the powers panel that RechargeHanuman shrank.
        hanumanScript.ReviveHanuman();
        hanumanPowersAnim.SetTrigger("Expand");
        audioPlayer.PlayOneShot(reviveSound);
    }

    // Summon Action
    public void Summon(HanumanPowerBtn hanumanPowerScript)
    {
        if (!hanumanPowerScript.IsDisable)
        {
            GameManager.instance.HideAllPanels();
            GameManager.instance.activeGodPowerButton = null;
            // Starts a 60-second cooldown before the minions appear.
            hanumanPowerScript.FillerTime = 60;
            StartCoroutine(SummonMinions());
        }
    }

    /// <summary>
    /// Creates two minions one second apart, each 0.2–0.4 to the hero's right. The first is 0.4
    /// above the hero and the second 0.3 below, each marked by its own iceBurst effect, so iceBurst
    /// needs at least two entries. The hero's position is read again after the wait, so a teleport
    /// in between is followed. The integer Random.Range excludes its upper bound, so names run from
    /// Monkey100 to Monkey109 and the two minions can share one.
    /// </summary>
    IEnumerator SummonMinions()
    {
        audioPlayer.PlayOneShot(summoningSound);

        // Summon first minion
        GameObject minion1 = Instantiate(minionPrefab);
        float r1 = Random.Range(0.2f, 0.4f);
        Vector3 minionPosition1 = new Vector3(hanuman.transform.position.x + r1, hanuman.transform.position.y + 0.4f, hanuman.transform.position.z);
        iceBurst[0].transform.position = minionPosition1;
        iceBurst[0].SetActive(true);
        minion1.transform.position = minionPosition1;

        minion1.name = "Monkey" + Random.Range(100, 110);

        yield return new WaitForSeconds(1);

        audioPlayer.PlayOneShot(summoningSound);

        // Summon second minion
        GameObject minion2 = Instantiate(minionPrefab);
        float r2 = Random.Range(0.2f, 0.4f);
        Vector3 minionPosition2 = new Vector3(hanuman.transform.position.x + r2, hanuman.transform.position.y - 0.3f, hanuman.transform.position.z);
        iceBurst[1].transform.position = minionPosition2;
        iceBurst[1].SetActive(true);
        minion2.transform.position = minionPosition2;

        minion2.name = "Monkey" + Random.Range(100, 110);

        yield return null;
    }

    // Healing Action
    public void Healing(HanumanPowerBtn hanumanPowerScript)
    {
        if (!hanumanPowerScript.IsDisable)
        {
            GameManager.instance.HideAllPanels();
            GameManager.instance.activeGodPowerButton = null;
            hanumanPowerScript.FillerTime = 90;
            // Parenting the portal to the hero makes it move with the hero. It is placed at
            // HealingPortalPosition and destroyed after 10 seconds.
            GameObject healingPortalObj = Instantiate(healingPortalPrefab, hanuman.transform);
            healingPortalObj.transform.position = healingPortalPostion.position;
            Destroy(healingPortalObj, 10);

            audioPlayer.PlayOneShot(healingSound);
        }
    }

    // Berserk Action
    public void Berserk(HanumanPowerBtn hanumanPowerScript)
    {
        if (!hanumanPowerScript.IsDisable)
        {
            GameManager.instance.HideAllPanels();
            GameManager.instance.activeGodPowerButton = null;
            // A 120-second cooldown buys 10 seconds of berserk, which Update counts down.
            hanumanPowerScript.FillerTime = 120;
            hanumanScript.IsBerserk = true;
            berserkTime = 10;
            trackBerserkTime = true;

            audioPlayer.PlayOneShot(berserkSound);
        }
    }

    // Teleport Action
    public void Teleport(HanumanPowerBtn hanumanPowerScript)
    {
        if (!hanumanPowerScript.IsDisable)
        {
            // Teleport can be armed only while the hero is Idle. The first press remembers the
            // button so moveHanuman and DisableCanTeleport can reset it. A second press while
            // armed only hides panels and leaves teleport armed.
            if (hanumanScript.animState == AnimState.Idle)
            {
                isNotOverUI = false;
                if (!canTeleport)
                {
                    GameManager.instance.HideAllPanels();
                    GameManager.instance.activeGodPowerButton = null;
                    canTeleport = true;
                    hanumanPowerBtnScript = hanumanPowerScript;
                    hanumanPowerScript.ButtonState = ButtonStates.pressed;
                }
                else
                {
                    GameManager.instance.HideAllPanels();
                    GameManager.instance.activeGodPowerButton = null;
                }

                AudioManager.instance.PlayButtonSelectSound();
            }
        }
    }
}
