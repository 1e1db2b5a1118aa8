/*
 * Runs one level: in Start it turns the serialized paths into wayPoints, a list per path of
 * pathway Transform arrays, then spawns enemies wave by wave through a repeating Invoke of spawn,
 * followed by a boss phase. Every spawned enemy joins EnemyList through RegisterEnemy, and
 * UnRegisterEnemy drives progress: removing the wave's marked last enemy starts the next wave or
 * the boss phase, and removing the boss scores the level and ends it. currentGameStatus selects
 * what ShowMenu does for win, defeat, end, pause and resume. It also fills the power-up gauge each
 * frame, keeps HUD labels current and records stars, score and diamonds through GameDelegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ELRAREX;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Analytics;

/// <summary>
/// Game manager.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GameManager : MonoBehaviour
{
    #region Singleton ++
    /// <summary>
    /// Set by Awake to the first GameManager; any later one destroys its own GameObject, so other
    /// scripts and Start reach the level through this field.
    /// </summary>
    public static GameManager instance = null;
    public int CurrentWave
    {
        get
        {
            return currentWave;
        }
        set
        {
            currentWave = value;
            // Refreshes the label on every assignment, for example "WAVE: 2/5"; Start assigns
            // currentWave to this property to show the starting label.
            currentWaveLabel.text = "WAVE: " + currentWave + "/" + totalWaves;
        }
    }

    public int DiamondEarned
    {
        get
        {
            return diamondEarned;
        }

    }
    public int ScoreEarned
    {
        get
        {
            return scoreEarned;
        }
    }
    public int StarEarned
    {
        get
        {
            return starEarned;
        }
    }
    public int PlayerHealth
    {
        get
        {
            return playerHealth;
        }
        set
        {
            playerHealth = value;
            playerHealthLabel.text = "" + playerHealth;
        }
    }
    public int EnemyKilled
    {
        get
        {
            return enemyKilled;
        }
        set
        {
            // Adds the assigned value to the count rather than replacing it, so UpdateEnemyKilled
            // assigns 1 to record one kill.
            enemyKilled += value;
            enemyKilledLabel.text = "" + enemyKilled;
        }
    }
    public float CurrentPowerUp
    {
        get
        {
            return currentPowerUp;
        }
    }
    #endregion


    #region Stage Info
    /// <summary>
    /// currentLevel chooses behaviour throughout: level 1 starts hidden and unstarted, level 6 is
    /// the final-boss level, and levels up to 5 end with a regular boss.
    /// </summary>
    [Header("STAGE INFO")]
    public int currentLevel;
    [HideInInspector]
    public GameStatus currentGameStatus;
    [Tooltip("total enemies must equal total waves")]
    public int totalWaves;
    private int diamondEarned;
    private int scoreEarned;
    private int starEarned;
    /// <summary>
    /// Wave numbers count from 1, while enemyListCounter indexes the same wave from 0.
    /// </summary>
    private int currentWave = 1;
    #endregion

    #region Enemy Spawning

    [Header("ENEMY")]
    [HideInInspector]
    public List<Enemy> EnemyList = new List<Enemy>();
    /// <summary>
    /// When EnemyList already holds this many, spawn skips its tick, so the wave's enemies are
    /// delayed rather than dropped.
    /// </summary>
    public int maxEnemiesOnScreen;
    /// <summary>
    /// Indexed by enemyListCounter, the wave number minus one, alongside the enemies prefab array;
    /// a wave whose count is 1 names its enemy MiniBoss.
    /// </summary>
    public int[] totalEnemiesPerWave;
    [Tooltip("total enemies must equal total waves")]
    public GameObject[] enemies;

    public GameObject enemyBossPrefab;
    /// <summary>
    /// Minions still to spawn in the boss phase; set to the prefab array length in Start and
    /// counted down, so prefabs are used from last to first.
    /// </summary>
    private int enemyBossMinioinPrefabNumber;
    public GameObject[] enemyBossMinioinPrefab;
    private GameObject boss;

    private int enemyListCounter;
    /// <summary>
    /// The final enemy spawned in the current wave; the wave ends when this enemy is unregistered,
    /// whether or not others are still alive.
    /// </summary>
    private Enemy lastEnemy;
    private Enemy bossEnemy;
    private bool timeToSpawnBoss;
    private int totalEnemiesShown;
    private const float spawnDelayBetweenWave = 7f;
    private const float spawnDelay = 1f;
    /// <summary>
    /// Once true, spawn does nothing even if its repeating Invoke still fires.
    /// </summary>
    private bool stopSpawning;

    #region FinalBoss ++
    [Header("FINAL BOSS ONLY")]
    public GameObject[] enemyBossMinions;
    /// <summary>
    /// Filled in Start only on level 6, with the two minion waypoint arrays below.
    /// </summary>
    public List<Transform[]> finalBossMinionWayPoints = new List<Transform[]>();
    public Transform[] finalBossWayPoints;
    public Transform[] finalBossMinionWayPoints1;
    public Transform[] finalBossMinionWayPoints2;
    /// <summary>
    /// Last value returned by GenerateRandomNumber, kept so the next call can avoid repeating it.
    /// </summary>
    private int lastRandomNumber;
    #endregion

    //Paths
    private int pathsCounter;
    private int pathsLenght;
    private int wayPointCounter;
    /// <summary>
    /// wayPoints[path][pathway] is the Transform array an enemy walks; Start builds it from paths
    /// in the same order.
    /// </summary>
    public List<List<Transform[]>> wayPoints = new List<List<Transform[]>>();
    [Header("PATH")]
    [Tooltip("number of spawnbuttons must equal paths")]
    [SerializeField]
    private List<Path> paths = new List<Path>();
    [Header("SPAWN BUTTON")]
    [Tooltip("number of spawnbuttons must equal paths")]
    [SerializeField]
    private SpawnButton[] spawnButtonScripts;
    #endregion

    #region Prefabs ++


    [Header("CANVAS")]
    [SerializeField]
    private GodPowerManager godPowerManager;
    [SerializeField]
    private Canvas canVas;
    [SerializeField]
    private GameObject dimBlack;
    public Tower kingTowerScript;
    [HideInInspector]
    public GodPowerBtn activeGodPowerButton;

    private GameObject winDialog;
    private GameObject lossDialog;
    private GameObject pauseDialog;

    [HideInInspector]
    public List<GameObject> activePanels = new List<GameObject>();

    public Text playerHealthLabel;
    public Text enemyKilledLabel;
    public Text currentWaveLabel;

    private int playerHealth;
    private int enemyKilled;

    public Image powerUpBlockImage;
    /// <summary>
    /// Gauge value mirrored into powerUpBlockImage.fillAmount; Update and AddUpPowerUp keep it at
    /// most 1, and the filler speed is in units per scaled second.
    /// </summary>
    private float currentPowerUp = 0.1f;
    private float powerUpFillerSpeed = 0.006f;

    [SerializeField]
    private TextMeshProUGUI speedUpTextTM;

    private Camera mainCamera;
    private DragCamera mainCameraDragScript;
    private Vector3 mainCameraInitialPosition;

    [Header("FX")]
    [SerializeField]
    private GameObject confetiCanon;
    [SerializeField]
    private GameObject iceBurst;
    [Header("SoundFX")]
    AudioSource audioPlayer;
    [SerializeField]
    AudioClip startGameSound;
    [SerializeField]
    AudioClip bossSpawnSound;
    [SerializeField]
    AudioClip summoningSound;
    [SerializeField]
    int maxDiamondEarnedPerLevel = 3;

    #endregion

    #region Neccesary Methods ++
    /// <summary>
    /// Keeps a single instance, hides the game canvas on level 1 and caches the AudioSource that
    /// RequireComponent guarantees.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        if (currentLevel == 1)
        {
            print("Hide Game Canvas");
            canVas.gameObject.SetActive(false);
        }

        audioPlayer = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // HideLoadingBlock runs whenever GameDelegate raises OnLoadingDone; OnDisable removes the
        // handler so a disabled manager is not called.
        GameDelegate.OnLoadingDone += HideLoadingBlock;
    }

    private void OnDisable()
    {
        GameDelegate.OnLoadingDone -= HideLoadingBlock;
    }

    public void HideLoadingBlock()
    {
        if (GameDelegate.instance.LoadingBlock != null && GameDelegate.instance.LoadingBlock.activeInHierarchy)
        {
            GameDelegate.instance.LoadingBlock.SetActive(false);
        }

        // Loading can leave the game frozen, so time is restarted here; any other nonzero speed,
        // such as 1.7, is left as it is.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }

    void Start()
    {
        // Faster gauge on later levels: level 3 gives 0.006 + 0.003 = 0.009 per second, so filling
        // from 0.1 to 1 takes 100 seconds.
        powerUpFillerSpeed += 0.001f * currentLevel;
        print("powerUpFillerSpeed: " + powerUpFillerSpeed);

        mainCamera = Camera.main;
        mainCameraDragScript = mainCamera.GetComponent<DragCamera>();
        mainCameraInitialPosition = mainCamera.transform.position;

        // Each Path contributes one row holding the TransformList of each of its pathways.
        for (int i = 0; i < paths.Count; i++)
        {
            List<Transform[]> rowWayPoints = new List<Transform[]>();
            for (int j = 0; j < paths[i].PathwayList.Length; j++)
            {
                rowWayPoints.Add(paths[i].PathwayList[j].TransformList);
            }
            wayPoints.Add(rowWayPoints);
        }

        pathsLenght = paths.Count;
        CurrentWave = currentWave;

        if (enemyBossMinioinPrefab != null)
        {
            enemyBossMinioinPrefabNumber = enemyBossMinioinPrefab.Length;
        }

        int healthAdjustment = 0;

        // The label shows health divided by 10 with integer division, adding this level's health
        // adjustment from GameDelegate when one exists; for example 255 shows 25.
        if (GameDelegate.instance.playerHealthAdjustments.TryGetValue(instance.currentLevel, out healthAdjustment))
        {
            playerHealthLabel.text = "" + Mathf.RoundToInt((kingTowerScript.currentTowerLevel.Health + healthAdjustment) / 10);
        }
        else
        {
            playerHealthLabel.text = "" + Mathf.RoundToInt(kingTowerScript.currentTowerLevel.Health / 10);
        }

        // Levels 1 and 6 are not started here and begin only when StartTheGame is called; every
        // other level starts at once and shows the canvas.
        if (currentLevel != 1 && currentLevel != 6)
        {
            StartTheGame();
            canVas.gameObject.SetActive(true);
        }

        if (currentLevel == 6)
        {
            finalBossMinionWayPoints.Add(finalBossMinionWayPoints1);
            finalBossMinionWayPoints.Add(finalBossMinionWayPoints2);
        }

    }

    public void StartTheGame()
    {
        // On level 1, subtracting the gauge's own value empties it to 0.
        if (currentLevel == 1)
        {
            SubstractPowerUp(currentPowerUp);
        }
        // pathsCounter selects the spawn button of the path the current wave uses.
        spawnButtonScripts[pathsCounter].gameObject.SetActive(true);
        spawnButtonScripts[pathsCounter].FillerTime = spawnDelayBetweenWave;

        // The method name string must match spawn exactly. The first delay matches the spawn
        // button's filler time.
        InvokeRepeating("spawn", spawnDelayBetweenWave, spawnDelay);
        audioPlayer.PlayOneShot(startGameSound);
    }

    void Update()
    {
        // The gauge grows with Time.deltaTime, so it stops while paused and runs faster at 1.7
        // speed; once the fill reaches 1 both values are clamped to 1 and growth stops until power
        // is spent.
        if (powerUpBlockImage.fillAmount < 1)
        {
            currentPowerUp += powerUpFillerSpeed * Time.deltaTime;

            powerUpBlockImage.fillAmount = currentPowerUp;

            if (powerUpBlockImage.fillAmount > 1)
            {
                powerUpBlockImage.fillAmount = 1;
                currentPowerUp = 1;
            }
        }

    }

    void LateUpdate()
    {
        // Destroyed enemies compare equal to null in Unity; walking backwards lets removals happen
        // without skipping the next element.
        for (int i = EnemyList.Count - 1; i >= 0; i--)
        {
            if (EnemyList[i] == null)
                EnemyList.Remove(EnemyList[i]);
        }
    }
    #endregion

    #region Enemy Spawning ++
    private void spawn()
    {
        // Called once per second by InvokeRepeating; each call spawns at most one enemy of the
        // current wave on the current path, and does nothing once the wave's count is reached, the
        // screen cap is hit or spawning is stopped.
        if (!stopSpawning)
        {
            if (totalEnemiesShown < totalEnemiesPerWave[enemyListCounter])
            {
                if (EnemyList.Count < maxEnemiesOnScreen)
                {
                    GameObject instEnemy = Instantiate(enemies[enemyListCounter]);
                    // Enemies appear at the pathway's second Transform and are then given the
                    // whole array to walk.
                    instEnemy.transform.position = wayPoints[pathsCounter][wayPointCounter][1].position;

                    Enemy enemyScript = instEnemy.GetComponent<Enemy>();
                    enemyScript.WayPoints = wayPoints[pathsCounter][wayPointCounter];

                    // Successive enemies cycle through the path's pathways: with three,
                    // wayPointCounter goes 0, 1, 2, 0.
                    wayPointCounter++;
                    if (wayPointCounter >= wayPoints[pathsCounter].Count)
                    {
                        wayPointCounter = 0;
                    }

                    if (totalEnemiesPerWave[enemyListCounter] == 1)
                    {
                        instEnemy.name = "MiniBoss";
                    }
                    else
                    {
                        instEnemy.name = "Enemy" + UnityEngine.Random.Range(0, 100);
                    }

                    RegisterEnemy(instEnemy.GetComponent<Enemy>());

                    totalEnemiesShown++;

                    // True when this spawn reaches the wave's count, for example the fifth of
                    // five, marking it as the enemy whose removal ends the wave.
                    if (totalEnemiesShown + 1 > totalEnemiesPerWave[enemyListCounter])
                    {
                        lastEnemy = instEnemy.GetComponent<Enemy>();
                    }
                }
            }
        }
    }

    private void spawnBoss()
    {
        // Runs from the Invoke in UnRegisterEnemy; the null check keeps it from creating a second
        // boss.
        if (boss == null)
        {
            boss = Instantiate(enemyBossPrefab);
            // Random.Range with ints excludes the maximum, so this picks 0 to Count minus 2 on the
            // first path; with three pathways it yields 0 or 1, and with one pathway 0.
            int pathRandom = UnityEngine.Random.Range(1, wayPoints[0].Count) - 1;
            boss.transform.position = wayPoints[0][pathRandom][1].position;
            boss.name = "Boss";
            bossEnemy = boss.GetComponent<Enemy>();
            bossEnemy.WayPoints = wayPoints[0][pathRandom];
            RegisterEnemy(boss.GetComponent<Enemy>());
        }
    }

    private void spawnBossMinion()
    {
        // Each call places one minion on the last path; when none remain it cancels its own
        // repeating Invoke.
        if (enemyBossMinioinPrefabNumber > 0)
        {
            GameObject instEnemy = Instantiate(enemyBossMinioinPrefab[enemyBossMinioinPrefabNumber - 1]);
            instEnemy.transform.position = wayPoints[pathsLenght - 1][wayPointCounter][1].position;
            Enemy enemyScript = instEnemy.GetComponent<Enemy>();
            enemyScript.WayPoints = wayPoints[pathsLenght - 1][wayPointCounter];

            wayPointCounter++;
            if (wayPointCounter >= wayPoints[pathsLenght - 1].Count)
            {
                wayPointCounter = 0;
            }

            instEnemy.name = "Enemy" + UnityEngine.Random.Range(0, 100);
            RegisterEnemy(instEnemy.GetComponent<Enemy>());

            enemyBossMinioinPrefabNumber--;
        }
        else
        {
            CancelInvoke("spawnBossMinion");
        }
    }

    public void spawnFinalBoss()
    {
        // Raises the music pitch to 1.2 and places the boss at the start of finalBossWayPoints;
        // guarded like spawnBoss against a second boss.
        if (boss == null)
        {
            audioPlayer.PlayOneShot(bossSpawnSound);
            AudioTrackController.instance.SetAudioSourcePitch(1.2f);

            boss = Instantiate(enemyBossPrefab);
            boss.transform.position = finalBossWayPoints[0].position;
            bossEnemy = boss.GetComponent<Enemy>();
            bossEnemy.WayPoints = finalBossWayPoints;

            RegisterEnemy(boss.GetComponent<Enemy>());
        }
    }

    public void spawnFinalBossMinion()
    {
        audioPlayer.PlayOneShot(summoningSound);

        // GenerateRandomNumber avoids picking the same minion type twice in a row when there are
        // at least two types.
        int enemyType = GenerateRandomNumber(0, enemyBossMinions.Length);
        GameObject instEnemy = Instantiate(enemyBossMinions[enemyType]);
        // Chooses one of the minion waypoint arrays; on level 6 that is index 0 or 1 because the
        // maximum is excluded.
        int waypointNumber = UnityEngine.Random.Range(0, finalBossMinionWayPoints.Count);
        instEnemy.transform.position = finalBossMinionWayPoints[waypointNumber][0].position;
        instEnemy.name = "MiniBoss";
        // The shared iceBurst effect is moved to the new minion and switched on.
        iceBurst.transform.position = instEnemy.transform.position;
        iceBurst.SetActive(true);

        Enemy enemyScript = instEnemy.GetComponent<Enemy>();
        enemyScript.WayPoints = finalBossMinionWayPoints[waypointNumber];
        RegisterEnemy(instEnemy.GetComponent<Enemy>());
    }

    /// <summary>
    /// Adds an enemy to the list of active enemies.
    /// </summary>
    /// <param name="enemy"></param>
    public void RegisterEnemy(Enemy enemy)
    {
        EnemyList.Add(enemy);
    }

    /// <summary>
    /// Removes an enemy and advances the wave or level when needed.
    /// </summary>
    /// <param name="enemy"></param>
    public void UnRegisterEnemy(Enemy enemy)
    {
        EnemyList.Remove(enemy);
        // Only the marked last enemy of a wave moves the level on; removing any other enemy just
        // shrinks EnemyList.
        if (lastEnemy != null && lastEnemy.Equals(enemy))
        {
            if (currentWave < totalWaves)
            {
                // Stops the current spawn loop and resets the wave counters before the next wave's
                // loop begins after spawnDelayBetweenWave.
                CancelInvoke("spawn");
                totalEnemiesShown = 0;
                lastEnemy = null;
                wayPointCounter = 0;

                currentWave++;
                CurrentWave = currentWave;

                enemyListCounter++;

                // Waves rotate over paths: with three paths the counter goes 0, 1, 2, 0; with one
                // path every wave uses path 0.
                if (pathsLenght > 1)
                {
                    pathsCounter++;
                    if (pathsCounter >= pathsLenght)
                    {
                        pathsCounter = 0;
                    }
                }

                spawnButtonScripts[pathsCounter].FillerTime = 3.5f;
                InvokeRepeating("spawn", spawnDelayBetweenWave, spawnDelay);
            }
            else if (currentLevel <= 5 && boss == null)
            {
                stopSpawning = true;
                CancelInvoke("spawn");
                spawnButtonScripts[pathsCounter].FillerTime = 3.5f;

                audioPlayer.PlayOneShot(bossSpawnSound);
                AudioTrackController.instance.SetAudioSourcePitch(1.2f);

                if (enemyBossMinioinPrefabNumber > 0)
                {
                    wayPointCounter = 0;
                    InvokeRepeating("spawnBossMinion", 0.2f, 1f);
                }

                Invoke("spawnBoss", 7f);
            }
        }

        // Killing the boss wins: levels up to 5 score the level and show the win menu after 1.5
        // seconds, while the final level clears every enemy and hands the ending to Director.
        if (bossEnemy != null && bossEnemy.Equals(enemy))
        {
            if (currentLevel <= 5)
            {
                Debug.Log("Last Boss Killed");
                DeActivateMainCharacters();
                confetiCanon.transform.position = mainCamera.transform.position;

                CalculateBonus();
                currentGameStatus = GameStatus.win;
                Invoke("ShowMenu", 1.5f);
            }
            else
            {
                Debug.Log("Final Boss Killed");

                Destroy(boss, 0.5f);
                DestroyAllEnemies();
                stopSpawning = true;
                CancelInvoke("spawn");

                CalculateBonus();

                Director.instance.StopTheGame();
            }
        }
    }

    /// <summary>
    /// Disables each enemy, triggers its Die animation and destroys it after 2 seconds, then
    /// empties the list; it expects an Animator on or above every enemy.
    /// </summary>
    public void DestroyAllEnemies()
    {
        foreach (Enemy eachEnemy in EnemyList)
        {
            eachEnemy.enabled = false;
            var animator = eachEnemy.gameObject.GetComponentInParent<Animator>();
            animator.SetTrigger("Die");
            Destroy(eachEnemy.gameObject, 2f);
        }

        EnemyList.Clear();
    }
    #endregion

    #region PlayerStats ++
    public void RegisterPanel(GameObject panel)
    {
        activePanels.Add(panel);
    }

    public void UnRegisterPanel(GameObject panel)
    {
        activePanels.Remove(panel);
    }

    /// <summary>
    /// Closes every registered panel, returns a pressed build ground to normal, clears the list and
    /// deselects active buttons even when no panel was open.
    /// </summary>
    public void HideAllPanels()
    {
        if (activePanels.Count > 0)
        {
            foreach (GameObject eachPanel in activePanels)
            {
                BuildGround buildGround = eachPanel.GetComponentInParent<BuildGround>();
                if (buildGround.BuiltSiteState == BuiltSiteStates.pressed)
                {
                    buildGround.BuiltSiteState = BuiltSiteStates.normal;
                }
                eachPanel.SetActive(false);
            }
            activePanels.Clear();
        }
        DeselectActiveButtons();

    }

    public void DeselectActiveButtons()
    {
        if (activeGodPowerButton != null)
        {
            activeGodPowerButton.ButtonState = ButtonStates.normal;
            godPowerManager.disableDragSprite();
        }

        Singleton<MonkeyBtnManager>.Instance.DisableCanSpawn();
        Singleton<MonkeyBtnManager>.Instance.DisableCanTeleport();
    }

    public void SubstractPowerUp(float sub)
    {
        // The fill image shows the reduced value at once.
        currentPowerUp -= sub;
        powerUpBlockImage.fillAmount = currentPowerUp;

    }

    public void AddUpPowerUp(float add)
    {
        // Only half of the amount is added: adding 0.4 raises the gauge by 0.2, clamped to 1.
        currentPowerUp += add / 2;

        powerUpBlockImage.fillAmount = currentPowerUp;
        if (powerUpBlockImage.fillAmount > 1)
        {
            powerUpBlockImage.fillAmount = 1;
            currentPowerUp = 1;
        }
    }

    public void UpdateEnemyKilled()
    {
        EnemyKilled = 1;
    }

    private void CalculateBonus()
    {
        print("CalculateBonus");
        int kingTowerHealthRemaining = kingTowerScript.healthPoints;
        int kingTowerHealthMax = kingTowerScript.currentTowerLevel.Health;

        // Stars compare remaining with maximum tower health: with a maximum of 300, 300 or more
        // gives 3, 101 to 299 gives 2, 1 to 100 gives 1, and 0 or less gives 0.
        if (kingTowerHealthRemaining >= kingTowerHealthMax)
        {
            starEarned = 3;
        }
        else if (kingTowerHealthRemaining > (kingTowerHealthMax / 3) && kingTowerHealthRemaining < kingTowerHealthMax)
        {
            starEarned = 2;
        }
        else if (kingTowerHealthRemaining <= (kingTowerHealthMax / 3) && kingTowerHealthRemaining > 0)
        {
            starEarned = 1;
        }
        else
        {
            starEarned = 0;
        }

        Debug.Log("kingTowerHealthRemaining: " + kingTowerHealthRemaining);
        Debug.Log("kingTowerHealthMax: " + kingTowerHealthMax);
        Debug.Log("Star Earned: " + starEarned);

        int scorePerLevel;
        float timePlayed = Time.timeSinceLevelLoad;
        print("timePlayed: " + timePlayed);
        // Score is health times stars plus 0.1, minus seconds played: 150 health, 2 stars and 60
        // seconds give 150 times 2.1 minus 60 = 255; a negative result drops the time penalty.
        float score = kingTowerHealthRemaining * (starEarned + 0.1f) - timePlayed;
        if (score < 0)
        {
            score = kingTowerHealthRemaining * (starEarned + 0.1f);
        }

        scoreEarned = Mathf.RoundToInt(score);

        print("total score: " + scoreEarned);

        // The stored best score is replaced only when the new score is higher; a level with no
        // stored score leaves the table unchanged here.
        if (GameDelegate.instance.gameData.scorePerLevel.TryGetValue(currentLevel, out scorePerLevel))
        {
            print("previous score: " + scorePerLevel);
            if (scorePerLevel < scoreEarned)
            {
                GameDelegate.instance.gameData.scorePerLevel[currentLevel] = scoreEarned;
            }
            else
            {
                print("keep previous score");
            }
        }

        int diamondPerLevel;
        // A replayed level pays diamonds only when its star record improves, capped so the level's
        // total never passes maxDiamondEarnedPerLevel: with a cap of 3, 1 stored diamond and 3 new
        // stars, 3 + 1 >= 3, so 2 are paid and the stored total becomes 3. The starPerLevel
        // indexer needs an entry for the level.
        if (GameDelegate.instance.gameData.diamondPerLevel.TryGetValue(currentLevel, out diamondPerLevel))
        {
            Debug.Log("Diamond Receipt: " + diamondPerLevel);
            if (diamondPerLevel <= maxDiamondEarnedPerLevel)
            {
                if (starEarned > GameDelegate.instance.gameData.starPerLevel[currentLevel])
                {
                    if (starEarned + diamondPerLevel >= maxDiamondEarnedPerLevel)
                    {
                        diamondEarned = maxDiamondEarnedPerLevel - diamondPerLevel;
                    }
                    else
                    {
                        diamondEarned = starEarned;
                    }

                    GameDelegate.instance.gameData.starPerLevel[currentLevel] = StarEarned;
                    Debug.Log("Diamond Receipt Earned" + diamondEarned);
                    GameDelegate.instance.gameData.diamondEarned += diamondEarned;
                    GameDelegate.instance.gameData.diamondPerLevel[currentLevel] = (diamondPerLevel + diamondEarned);

                    if (!GameDelegate.instance.isIosAndroid)
                    {
                        GameDelegate.instance.gameData.diamondEarned += diamondEarned;
                    }
                }
                else
                {
                    Debug.Log("Diamond Receipt Earned 0");
                    diamondEarned = 0;
                }
            }
            else
            {
                Debug.Log("Diamond Receipt Earned 0");
                diamondEarned = 0;
            }

            GameDelegate.instance.SaveGameData();
        }
        else
        {
            // A level with no diamond record is a first clearance: diamonds equal stars and
            // GameDelegate records the level.
            diamondEarned = starEarned;
            GameDelegate.instance.NewLevelClearance(currentLevel, starEarned, ScoreEarned);
        }
    }

    public void ShowEndingMenu()
    {
        currentGameStatus = GameStatus.end;
        Invoke("ShowMenu", 1.5f);
    }

    public void ShowMenu()
    {

        // Shows the dim overlay, then acts on currentGameStatus; the win and defeat branches run
        // only once because the created dialog is kept, and resume hides the overlay again.
        dimBlack.SetActive(true);

        switch (currentGameStatus)
        {

            case GameStatus.end:
                SendGameEndEvent();
                confetiCanon.transform.position = mainCamera.transform.position;
                confetiCanon.SetActive(true);

                Instantiate(Resources.Load("UI/EndingDialog", typeof(GameObject)), canVas.transform);
                AudioTrackController.instance.PlayWinTrack();
                PlayStarEarnedSound(starEarned);
                break;

            case GameStatus.win:
                if (winDialog == null)
                {
                    SendGameWinEvent();
                    // WaitForSeconds counts scaled time, so the freeze lands 5 game seconds after
                    // the dialog, sooner in real time at 1.7 speed.
                    StartCoroutine(slowlyFreezeTheTime(5f));

                    confetiCanon.SetActive(true);
                    winDialog = Instantiate(Resources.Load("UI/WinDialog", typeof(GameObject)), canVas.transform) as GameObject;
                    AudioTrackController.instance.PlayWinTrack();
                    PlayStarEarnedSound(starEarned);
                }
                break;

            case GameStatus.defeat:
                if (lossDialog == null)
                {
                    SendGameDefeatEvent();
                    StartCoroutine(slowlyFreezeTheTime(5f));

                    lossDialog = Instantiate(Resources.Load("UI/LossDialog", typeof(GameObject)), canVas.transform) as GameObject;
                    AudioTrackController.instance.PlayLossTracks();
                }
                break;

            case GameStatus.pause:

                // Pause freezes at once and reuses the dialog created on the first pause,
                // reactivating it if hidden.
                freezeTheGame();

                if (pauseDialog == null)
                {
                    pauseDialog = Instantiate(Resources.Load("UI/PauseDialog", typeof(GameObject)), canVas.transform) as GameObject;
                }
                else
                {
                    if (!pauseDialog.activeInHierarchy)
                        pauseDialog.SetActive(true);
                }
                break;

            case GameStatus.resume:
                unfreezeTheGame();
                dimBlack.SetActive(false);
                break;

            default:
                break;
        }
    }

    public void UpdatePlayerHealthLabel(int healthPoints)
    {
        // Integer division happens before rounding: 95 points show 9, and negative health shows 0.
        int newHealthValue = Mathf.RoundToInt(healthPoints / 10);
        if (newHealthValue < 0)
        {
            newHealthValue = 0;
        }
        playerHealthLabel.text = "" + newHealthValue;
    }

    public void GameOver()
    {
        if (bossEnemy != null)
        {
            bossEnemy.enabled = false;
        }
        currentGameStatus = GameStatus.defeat;
        ShowMenu();
    }

    public void ReturnHome()
    {
        unfreezeTheGame();

        canVas.gameObject.SetActive(false);
        // The camera returns to its size for the screen type before the Main scene loads.
        if (GameDelegate.instance.isIpad43)
        {
            mainCamera.orthographicSize = 5.3f;
        }
        else
        {
            mainCamera.orthographicSize = 5f;
        }
        resetMainCameraToInitialPosition();
        AudioManager.instance.PlayButtonSelectSound();

        GameDelegate.instance.LoadLevelName("Main");
    }

    public void LoadNextLevel()
    {
        unfreezeTheGame();

        canVas.gameObject.SetActive(false);
        resetMainCameraToInitialPosition();
        AudioManager.instance.PlayButtonSelectSound();

        GameDelegate.instance.LoadLevel(currentLevel + 1);
    }

    public void RetryCurrentLevel()
    {
        unfreezeTheGame();

        canVas.gameObject.SetActive(false);
        resetMainCameraToInitialPosition();
        AudioManager.instance.PlayButtonSelectSound();
        GameDelegate.instance.LoadLevel(currentLevel);

    }

    public void PauseCurrentLevel()
    {
        if (mainCameraDragScript != null)
        {
            mainCameraDragScript.enabled = false;
        }

        AudioManager.instance.PlayDeepButtonClick();
        currentGameStatus = GameStatus.pause;
        ShowMenu();
    }

    public void ResumeCurrentLevel()
    {
        if (mainCameraDragScript != null)
        {
            mainCameraDragScript.enabled = true;
        }

        AudioManager.instance.PlayButtonSelectSound();
        currentGameStatus = GameStatus.resume;
        ShowMenu();
    }

    public void SpeedUpGamePlay()
    {
        // Toggles between normal and 1.7 speed; the exact float comparison holds because only
        // these literals are assigned, and at time scale 0 nothing changes.
        if (Time.timeScale == 1)
        {
            Time.timeScale = 1.7f;
            speedUpTextTM.color = Color.cyan;
        }
        else if (Time.timeScale == 1.7f)
        {
            Time.timeScale = 1;
            speedUpTextTM.color = Color.white;
        }


    }

    public void ResetSpeedUpGamePlayText()
    {
        speedUpTextTM.color = Color.white;
    }

    private void DeActivateMainCharacters()
    {
        if (kingTowerScript != null)
        {
            kingTowerScript.enabled = false;
        }
    }

    public void freezeTheGame()
    {
        Time.timeScale = 0;
        GameDelegate.instance.audioMixController.SetLowpass();
    }

    /// <summary>
    /// Waits t scaled seconds, then stops time; unfreezeTheGame can restart it.
    /// </summary>
    IEnumerator slowlyFreezeTheTime(float t)
    {
        yield return new WaitForSeconds(t);
        Time.timeScale = 0;
    }

    public void unfreezeTheGame()
    {
        ResetSpeedUpGamePlayText();
        Time.timeScale = 1;
        GameDelegate.instance.audioMixController.SetHighpass();
    }

    public void resetMainCameraToInitialPosition()
    {
        // Also disables camera dragging; within this class only ResumeCurrentLevel turns it back
        // on.
        mainCameraDragScript.enabled = false;
        mainCamera.transform.position = mainCameraInitialPosition;
    }
    #endregion

    public void PlayStarEarnedSound(int star)
    {
        switch (star)
        {
            case 3:
                AudioManager.instance.PlayThreeDiamondSound();
                break;

            case 2:
                AudioManager.instance.PlayTwoDiamondSound();
                break;

            case 1:
                AudioManager.instance.PlayOneDiamondSound();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Returns a value in [min, max) that differs from the previous result; when the range holds
    /// one value or fewer it returns min, otherwise it rerolls recursively until a new value comes
    /// up.
    /// </summary>
    public int GenerateRandomNumber(int min, int max)
    {
        if (max - min <= 1)
        {
            lastRandomNumber = min;
            return min;
        }
        int number = UnityEngine.Random.Range(min, max);
        if (number == lastRandomNumber)
        {
            return GenerateRandomNumber(min, max);
        }
        lastRandomNumber = number;
        return number;
    }

    #region Analitic
    private void SendGameEndEvent()
    {
        Analytics.CustomEvent("GameEnd");
    }

    private void SendGameWinEvent()
    {
        string customEventName = "GameWin";
        Dictionary<string, object> gameWinParameter = new Dictionary<string, object>();
        gameWinParameter.Add("level", currentLevel);
        gameWinParameter.Add("health", playerHealth);
        Analytics.CustomEvent(customEventName, gameWinParameter);

    }

    /// <summary>
    /// Defeat is reported as GameOver with level and wave, while the win event carries level and
    /// playerHealth.
    /// </summary>
    private void SendGameDefeatEvent()
    {
        string customEventName = "GameOver";
        Dictionary<string, object> gameLossParameter = new Dictionary<string, object>();
        gameLossParameter.Add("level", currentLevel);
        gameLossParameter.Add("wave", currentWave);
        Analytics.CustomEvent(customEventName, gameLossParameter);
    }
    #endregion
}
