/*
 * Turns a GameObject into a tower that targets the nearest enemy in GameManager's enemy list
 * within the level's attack radius and turns its sprite to face it. Each time a cooldown expires,
 * it spawns a projectile and fires that projectile's IBullet at the target. Awake picks the stats
 * entry for the current game level, and Start copies health from that entry, so Awake has to run
 * first. Update handles target acquisition, the cooldown and attacks. FixedUpdate separately drops
 * destroyed transforms from a registered list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-level tower stats are serialized for the inspector and exposed only through read-only
/// properties.
/// </summary>
[System.Serializable]
public class AnimatedTowerLevel
{
    [SerializeField]
    private float timeBetweenAttacks;
    [SerializeField]
    private float attackRadius;
    [SerializeField]
    private int health;

    public float TimeBetweenAttacks
    {
        get { return timeBetweenAttacks; }
    }

    public float AttackRadius
    {
        get { return attackRadius; }
    }

    public int Health
    {
        get { return health; }
    }
}

public class AnimatedTower : MonoBehaviour
{
    /// <summary>
    /// Filled and emptied through RegisterTargetEnemy and UngisterTargetEnemy; FixedUpdate removes
    /// entries whose objects were destroyed.
    /// </summary>
    private List<Transform> targetEnemies = new List<Transform>();

    [Header("TOWER LEVEL")]
    public AnimatedTowerLevel currentTowerLevel;
    public List<AnimatedTowerLevel> towerLevels;

    [Space(10)]
    [SerializeField]
    private GameObject projectilePrefab;
    [SerializeField]
    private Transform projectileLocation;
    [SerializeField, Range(1, 10)]
    private int towerBuiltCost;

    private AudioSource audioPlayer;
    private float towerAttackRadius;
    private Enemy targetEnemy;
    private float attackCooldown;
    private bool isAttacking;
    private Collider2D towerCollider;
    private Animator anim;

    #region HEALTH

    [Header("HEALTH")]
    [HideInInspector]
    public int healthPoints;
    private int maxHealthPoints;

    #endregion

    /// <summary>
    /// Maps the inspector's 1 to 10 slider to a fraction, so a towerBuiltCost of 7 gives 0.7.
    /// </summary>
    public float TowerBuiltCost
    {
        get { return towerBuiltCost / 10f; }
    }

    private void Awake()
    {
        // currentLevel is treated as 1-based, so level 1 uses towerLevels[0]; a level above the
        // list's count throws here.
        currentTowerLevel = towerLevels[GameManager.instance.currentLevel - 1];
    }

    private void Start()
    {
        healthPoints = currentTowerLevel.Health;
        maxHealthPoints = currentTowerLevel.Health;
        attackCooldown = 0f;
        audioPlayer = GetComponent<AudioSource>();
        towerCollider = GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        // The cooldown keeps falling even while there is no target, so a newly acquired enemy can
        // be shot on the first frame.
        attackCooldown -= Time.deltaTime;

        // With no live target, the sprite is reset to face right (positive x scale) and a new
        // target is sought. The range check below uses world positions, while GetEnemiesInRange
        // used local positions, so a candidate must pass both checks.
        if (targetEnemy == null || targetEnemy.IsDead) {
            if (transform.localScale.x < 0) {
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
            }
            
            Enemy nearestEnemy = GetNearestEnemyInRange();
            if (
                nearestEnemy != null &&
                Vector2.Distance(transform.position, nearestEnemy.transform.position)
                <= currentTowerLevel.AttackRadius)
            {
                targetEnemy = nearestEnemy;
            }
        }
        else {
            FacingEnemy(targetEnemy.transform.position.x);

            // Expiry both flags an attack and reloads the cooldown; with TimeBetweenAttacks of
            // 1.5, shots come at most about every 1.5 seconds.
            if (attackCooldown <= 0f) {
                isAttacking = true;
                attackCooldown = currentTowerLevel.TimeBetweenAttacks;
            }
            else {
                isAttacking = false;
            }

            // When the target leaves range it is dropped here. If isAttacking was set this frame,
            // Attack still runs, but with a null target it only plays the animation and spawns no
            // projectile.
            if (Vector2.Distance(transform.position, targetEnemy.transform.position)
                > currentTowerLevel.AttackRadius)
            {
                targetEnemy = null;

                if (transform.localScale.x < 0) {
                    transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                }
            }
        }

        // No attacks are made once the game status is defeat.
        if (isAttacking && GameManager.instance.currentGameStatus != GameStatus.defeat) {
            Attack();
        }
    }

    private void FixedUpdate()
    {
        // Iterating backwards lets entries be removed without skipping the next one. A destroyed
        // Unity object compares equal to null.
        for (int i = targetEnemies.Count - 1; i >= 0; i--)
        {
            if (targetEnemies[i] == null)
            {
                targetEnemies.Remove(targetEnemies[i]);
            }
        }
    }

    private void Attack()
    {
        // Clearing the flag makes one cooldown expiry produce exactly one shot.
        isAttacking = false;

        anim.SetTrigger("Attack");

        if (targetEnemy != null)
        {
            GameObject newProjectile;

            if (projectileLocation != null)
            {
                newProjectile = Instantiate(projectilePrefab, projectileLocation.position, projectileLocation.rotation);
            }
            else
            {
                newProjectile = Instantiate(projectilePrefab, transform.position, transform.rotation);
            }

            // The projectile prefab must carry a component implementing IBullet, or this call
            // fails.
            IBullet bullet = newProjectile.GetComponent<IBullet>();
            bullet.Fire(targetEnemy.transform);

            audioPlayer.Play();
        }
    }

    /// <summary>
    /// Falls back to the nearest enemy in range when none is given, and returns 0 when there is
    /// none, the same value as an enemy standing on the tower.
    /// </summary>
    private float GetTargetDistance(Enemy thisEnemy = null)
    {
        if (thisEnemy == null)
        {
            thisEnemy = GetNearestEnemyInRange();

            if (thisEnemy == null)
            {
                return 0f;
            }
        }

        return Mathf.Abs(Vector2.Distance(transform.localPosition, thisEnemy.transform.localPosition));
    }

    private Enemy GetNearestEnemyInRange()
    {
        Enemy nearestEnemy = null;
        // Starting at infinity means the first enemy always wins; on equal distances the earlier
        // enemy in the list is kept.
        float smallestDistance = float.PositiveInfinity;

        foreach (Enemy enemy in GetEnemiesInRange())
        {
            if (Vector2.Distance(transform.position, enemy.transform.position) < smallestDistance)
            {
                smallestDistance = Vector2.Distance(transform.position, enemy.transform.position);
                nearestEnemy = enemy;
            }
        }

        return nearestEnemy;
    }

    private List<Enemy> GetEnemiesInRange()
    {
        List<Enemy> enemiesInAttackRange = new List<Enemy>();

        // Null entries are skipped, and the radius test is inclusive, so an enemy exactly at
        // AttackRadius counts.
        foreach (Enemy enemy in GameManager.instance.EnemyList)
        {
            if (enemy != null &&
                Vector2.Distance(transform.localPosition, enemy.transform.localPosition)
                <= currentTowerLevel.AttackRadius)
            {
                enemiesInAttackRange.Add(enemy);
            }
        }

        return enemiesInAttackRange;
    }

    public void RegisterTargetEnemy(Transform enemy)
    {
        targetEnemies.Add(enemy);
    }

    public void UngisterTargetEnemy(Transform enemy)
    {
        targetEnemies.Remove(enemy);
    }

    /// <summary>
    /// Keeps the x scale positive while the enemy is to the right and negative when it is level or
    /// to the left. The sign is negated only when it is wrong, so the scale's size never changes.
    /// </summary>
    private void FacingEnemy(float x)
    {
        if (transform.position.x < x)
        {
            if (transform.localScale.x < 0)
            {
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
            }
        }
        else
        {
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
            }
        }
    }
}
