using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-level tower stats picked by the current game level; all are read-only after load.
/// </summary>
[System.Serializable]
public class TowerLevel
{
    [SerializeField] private float timeBetweenAttacks;
    [SerializeField] private float attackRadius;
    [SerializeField] private int health;

    public float TimeBetweenAttacks { get { return timeBetweenAttacks; } }
    public float AttackRadius { get { return attackRadius; } }
    public int Health { get { return health; } }
}

/// <summary>
/// A tower picks the nearest living enemy within its radius, fires on a cooldown, takes hits from
/// enemy weapon triggers, and ends the game if it is the king tower and falls.
/// </summary>
public class Tower : MonoBehaviour
{
    public bool isOnTheHorseCart;
    private KingHorseCart kingHorseCartScript;

    // Levels
    public TowerLevel currentTowerLevel;
    public List<TowerLevel> towerLevels;

    // Planned Tower with Dificulity level---------------------------------------------------------------------
    [SerializeField] private GameObject projectilePrefab; // prefab label (assets)
    [SerializeField] private Transform projectileLocation; // role- location ref (instance GO at root, inherite its scale and position)
    // Designer Sets
    [SerializeField] public float towerBuiltCost;
    /// <summary>
    /// Cost divided by 10 in power units; e.g. a towerBuiltCost of 150 needs 15 power.
    /// </summary>
    [HideInInspector] public float TowerBuiltCost { get { return towerBuiltCost/10; } } // A UI BtnCost use this method to enable/disable


    // Enemy as target
    public Enemy targetEnemy;
    private float attackCooldown;
    private bool isAttacking = false;
    private Collider2D towerCollider;

    // Enemy as target [ATT]
    public List<Transform> targetEnemies = new List<Transform>();

    // Tower Health
    [HideInInspector] public int healthPoints;
    private int maxHealthPoints;
    public HealthBar HealthBarScript;
    private bool isDead = false;
    public AudioSource audioPlayer;

    //Ai : Animator action+ death
    private bool isHasKingTowerAnimator = false;
    private KingTowerAnimator kingTowerAnimatorScript;


    // Use this for initialization
    void Start()
    {
        // Static tower state init
        currentTowerLevel = towerLevels[GameManager.instance.currentLevel - 1];
        int towerHealthAdjustment = 0;
        // An optional per-level health bonus from GameDelegate; both current and max health use it
        // so the tower starts full.
        if (GameDelegate.instance.playerHealthAdjustments.TryGetValue(GameManager.instance.currentLevel, out towerHealthAdjustment))
        {
            healthPoints = currentTowerLevel.Health + towerHealthAdjustment;
            maxHealthPoints = currentTowerLevel.Health + towerHealthAdjustment;
            print("AdjustHealthPoint" + GameManager.instance.currentLevel + ":" + towerHealthAdjustment);
        }
        else
        {
            healthPoints = currentTowerLevel.Health;
            maxHealthPoints = currentTowerLevel.Health;
        }

        // Starting at zero lets the first attack fire as soon as a target is found.
        attackCooldown = 0f;

        // Init for King State
        kingTowerAnimatorScript=GetComponentInParent<KingTowerAnimator>();
        // Only towers with a KingTowerAnimator parent switch between idle and attack animations.
        if (kingTowerAnimatorScript)
        {
            isHasKingTowerAnimator = true;
        }


        // Init for horsecart king state
        if (isOnTheHorseCart)
        {
            kingHorseCartScript = transform.root.GetComponent<KingHorseCart>();
        }

        towerCollider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Counts down every frame even with no target, so a tower that was waiting fires at once
        // when a new enemy arrives.
        attackCooldown -= Time.deltaTime;    // reset upon ATT

        // No targetEnemy
        if (targetEnemy == null || targetEnemy.IsDead)
        {
            // Idle is set only when the stand changes, so the animator is not set again every
            // frame.
            if (isHasKingTowerAnimator && kingTowerAnimatorScript.AnimationStand != AnimatedStand.Idle)
            {
                kingTowerAnimatorScript.AnimationStand = AnimatedStand.Idle;
                // Set state to off
                if (isOnTheHorseCart)
                {
                    kingHorseCartScript.IsAttacking = false;
                }
            }

            Enemy nearestEnemy = GetNearestEnemyInRange();
            // GetEnemiesInRange already applies this radius; the second check changes nothing.
            if (nearestEnemy != null && Vector2.Distance(transform.position, nearestEnemy.transform.position) <= currentTowerLevel.AttackRadius)
            {
                targetEnemy = nearestEnemy;
            }
        }
        else if (targetEnemy != null)    // targetEnemy status
        {
            // Enemy with valid targetEnemy
            FacingEnemy(targetEnemy.transform.position.x);
            if (isHasKingTowerAnimator && kingTowerAnimatorScript.AnimationStand != AnimatedStand.Attack)
            {
                kingTowerAnimatorScript.AnimationStand = AnimatedStand.Attack;

            }
            // Prepare attack
            if (attackCooldown <= 0)
            {
                isAttacking = true;
                attackCooldown = currentTowerLevel.TimeBetweenAttacks;
            }
            else
                isAttacking = false;

            // Checked after arming: a target that has left range is dropped before Attack, so the
            // shot armed for it is lost.
            if (Vector2.Distance(transform.position, targetEnemy.transform.position) > currentTowerLevel.AttackRadius)
            {
                targetEnemy = null;
            }
        }

        // Check Attacking & fire
        if (isAttacking && !isDead)
        {
            Attack();

            // Set state isattck
            if (isOnTheHorseCart)
            {
                kingHorseCartScript.IsAttacking = true;
            }
        }
    }

    void FixedUpdate()
    {
    }

    // ------------------- ATTACK -------------------
    private void Attack()
    {
        // Cleared first so one armed attack gives exactly one projectile.
        isAttacking = false;
        if (targetEnemy != null)
        {
            // Fire projectile from the tower
            GameObject newProjectile;
            if (projectileLocation != null)
            {
                // Uses the muzzle transform when set, otherwise the tower's own position and
                // rotation.
                newProjectile = Instantiate(projectilePrefab, projectileLocation.position, projectileLocation.rotation);
            }
            else
            {
                newProjectile = Instantiate(projectilePrefab, transform.position, transform.rotation);
            }

            // The prefab must carry an IBullet component; the projectile steers itself toward the
            // target transform.
            IBullet bullet = newProjectile.GetComponent<IBullet>();
            bullet.Fire(targetEnemy.transform);
            audioPlayer.Play();
        }
    }

    private Enemy GetNearestEnemyInRange()
    {
        // declaring a var for the thing u want to return
        Enemy nearestEnemy = null;
        // An empty enemy list returns null, which Update treats as no target.
        if (GameManager.instance.EnemyList.Count <= 0)
        {
            return null;
        }
        else
        {
            // - Finding the nearby Enemy Target
            float minDistance = float.PositiveInfinity;  // initing the dist to max
            // Strict less-than keeps the first of two enemies at equal distance.
            foreach (Enemy currentEnemy in GetEnemiesInRange())
            {
                // if the enemy is not destroied yet
                if (currentEnemy != null && Vector2.Distance(transform.position, currentEnemy.transform.position) < minDistance)  
                {
                    // Update new ponit
                    minDistance = Vector2.Distance(currentEnemy.transform.position, transform.position);
                    nearestEnemy = currentEnemy;
                }
            }
        }
        // - Update the neared enemy target
        return nearestEnemy;
    }

    private List<Enemy> GetEnemiesInRange()
    {
        // Get the enemy around towers
        List<Enemy> enemiesInRange = new List<Enemy>();
        // Using gameManager enemy list as the ref to enemy
        foreach (Enemy enemy in GameManager.instance.EnemyList)
        {
            if (enemy != null && Vector2.Distance(transform.position, enemy.transform.position) <= currentTowerLevel.AttackRadius)
            {
                enemiesInRange.Add(enemy);
            }
        }
        return enemiesInRange;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Melee weapon tags take their damage from the Enemy on the parent; magic projectiles hold
        // their own strength.
        if (other.tag == "EnemySword" || other.tag == "EnemySpear" || other.tag == "EnemyClub" || other.tag == "EnemyTriso" || other.tag == "EnemyDeadRing")
        {
            Enemy attackingEnemy = other.gameObject.GetComponentInParent<Enemy>();
            TowerBeingHitByEnemy(attackingEnemy.attackStrength);
        }
        if (other.tag == "EnemyMagicProjectile")
        {
            MagicProjectile magicProjectile = other.gameObject.GetComponent<MagicProjectile>();
            TowerBeingHitByEnemy(magicProjectile.AttackStrength);
        }
    }
    /// <summary>
    /// Damage that would leave zero or less health kills the tower; e.g. 10 health and a hit of 10
    /// is lethal.
    /// </summary>
    public void TowerBeingHitByEnemy(int hitPoint)
    {
        // Tower being hit
        if (healthPoints - hitPoint > 0)
        {
            healthPoints -= hitPoint;
            if (transform.name.Equals("KingTower"))
            {
                GameManager.instance.UpdatePlayerHealthLabel(healthPoints);
            }
        }
        else
        {
            // Retagged on every lethal hit, but the death work below runs once, guarded by isDead.
            transform.tag = "TowerDestroyed";
            // The tower isdead, not to be attacked
            if (!isDead)
            {
                towerCollider.enabled = false;
                healthPoints = 0;
                // Destroy healthbar
                int childCount = transform.childCount;
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        // Removes only the children named HealthBackground or HealthBar; other
                        // children stay.
                        if (transform.GetChild(i).gameObject.name == "HealthBackground" || transform.GetChild(i).gameObject.name == "HealthBar")
                        {
                            Destroy(transform.GetChild(i).gameObject);
                        }
                    }
                }
                StartCoroutine(slowlyDisposeCorp());
                // When king is destroyied
                if (transform.name.Equals("KingTower"))
                {
                    GameManager.instance.UpdatePlayerHealthLabel(0);
                    GameManager.instance.GameOver();
                }
            }
        }
    }

    /// <summary>
    /// Die runs at once; the one-second wait comes after it and delays nothing.
    /// </summary>
    IEnumerator slowlyDisposeCorp()
    {
        Die();
        yield return new WaitForSeconds(1.0f);
    }

    private void Die()
    {
        isDead = true;
        towerCollider.enabled = false;

    }

    // Enemy as target [ATT]
    public void RegisterTargetEnemy(Transform enemy)
    {
        targetEnemies.Add(enemy);
    }
    public void UngisterTargetEnemy(Transform enemy)
    {
        targetEnemies.Remove(enemy);
    }

    /// <summary>
    /// Mirrors the tower on x so it faces the target.
    /// </summary>
    private void FacingEnemy(float x)
    {
        // Enemy on the right
        if (transform.position.x < x)
        {
            if (transform.localScale.x < 0)
            {
                // Assigning a Vector2 sets the z scale to 0.
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
            }
        }
        // Enemy on the left
        else if (transform.localScale.x > 0)
        {
           
            transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        }
    }

    // Public for magi
    public void healingOverTime(int hp)
    {
        // Health is not capped at maxHealthPoints here.
        healthPoints += hp;
    }

    // Win condition
    public void DeActivate()
    {
        towerCollider.enabled = false;
        isAttacking = false;
    }
}
