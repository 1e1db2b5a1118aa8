/*
 * Drives one allied monkey unit each frame. It picks the nearest unoccupied enemy within
 * attackRadius from GameManager's enemy list, walks toward it, starts attacking once it is close
 * on both axes, and drops the target when the target moves beyond attackRadius. Health comes from
 * the MonkeyLevel that matches GameManager.instance.currentLevel and is reduced by sword and
 * projectile hits passed in from other components. The object named "Hanuman" is handled apart: on
 * death it waits for ReviveHanuman instead of being destroyed, and Update sets Berserk only for
 * it. targetEnemy, MainTarget, isAttacking, animState and faceDirection are shared state that the
 * release and revive methods reset together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Monkey : MonoBehaviour
{
    /// <summary>
    /// Set in Start and read only by AnimatorIsPlaying and SwitchAnimationState.
    /// </summary>
    private Animator anim;
    [Header("Animation States")]
    public AnimState animState = AnimState.Idle;
    private bool isBerserk = false;
    [SerializeField]
    private bool isAttacking = false;
    [SerializeField]
    private bool isDead = false;
    /// <summary>
    /// Must match the sign of localScale.x, because every turn negates that scale and then records
    /// the new side here. If one changes without the other, the sprite faces the wrong way.
    /// </summary>
    Direction faceDirection = Direction.right;

    private enum Direction
    {
        right,
        left
    }

    [Header("Health")]
    [HideInInspector]
    public int maxHealthPoints = 0;
    public int healthPoints = 0;
    public float attackRadius = 1.5f;
    public float speed = 1f;
    public MonkeyLevel currentMonkeyLevel; // current monkey level
    public List<MonkeyLevel> monkeyLevels = new List<MonkeyLevel>();

    [Header("Enemy")]
    [SerializeField]
    GameObject targetEnemy;
    Transform targetEnemySword;
    /// <summary>
    /// Set to null whenever a target is released. ReviveHanuman treats both null and empty as "no
    /// target", and OnPlayerColliedWithEnemySword compares it with the name of the striking
    /// weapon's parent.
    /// </summary>
    public string mainTarget;
    /// <summary>
    /// The distance at which the walk turns into an attack. Example: a target 0.6 away keeps the
    /// monkey walking with the default 0.5, but a boss target raises this to 0.7 and the attack
    /// starts.
    /// </summary>
    float monkeyEnemyDistance = 0.5f;
    float monkeyEnemyYDistance = 0.1f;

    [Header("FX")]
    [SerializeField]
    GameObject bananas;

    [Header("SoundFX")]
    [SerializeField]
    AudioSource audioPlayer;

    [SerializeField]
    AudioClip hitSound;
    /// <summary>
    /// Throttle for playHitSound. It starts at 0, so the first call plays at once.
    /// </summary>
    float hitSoundTimer = 0;

    [SerializeField]
    AudioClip deadSound;
    bool deadSoundPlayTimer = false;

    // Use this for initialization
    void Start()
    {
        // assign the player's max and current health
        currentMonkeyLevel = monkeyLevels[GameManager.instance.currentLevel - 1];
        // currentLevel is treated as 1-based, so level 1 reads monkeyLevels[0]. The list needs at
        // least currentLevel entries or the lookup on the previous line throws.
        healthPoints = currentMonkeyLevel.Health;
        maxHealthPoints = healthPoints;

        // Get the component and store the reference.
        anim = GetComponent<Animator>();
    }

    public bool IsBerserk
    {
        get { return isBerserk; }
        set { isBerserk = value; }
    }

    public string MainTarget
    {
        get { return mainTarget; }
        set { mainTarget = value; }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {
            // A missing or deactivated target counts as no target, so the search repeats every
            // frame until an enemy qualifies.
            if (targetEnemy == null || !targetEnemy.activeSelf)
            {
                // find enemy within Range
                Enemy enemy = GetNearestEnemyInRange();
                if (enemy != null)
                {
                    // Repeats the attackRadius bound that GetEnemiesInRange already applies before
                    // the monkey commits to the target.
                    if (Vector2.Distance(transform.position, enemy.transform.position) <= attackRadius)
                    {
                        targetEnemy = enemy.gameObject;
                        facingTheEnemy();
                        animState = AnimState.Walk;
                        Enemy enemyScript = targetEnemy.GetComponentInParent<Enemy>();
                        // Tells the enemy which object is targeting it.
                        enemyScript.IsBeingTarget(this.gameObject);
                        // Bosses need a wider stop distance and looser vertical tolerance; the
                        // hero and other allies get slightly different y tolerance. Only the hero's
                        // stop distance is reset for a non-boss target; the other values persist
                        // after a boss.
                        if (name == "Hanuman")
                        {
                            if (enemyScript.isBoss)
                            {
                                monkeyEnemyDistance = 0.7f;
                                monkeyEnemyYDistance = 0.2f;
                            }
                            else
                            {
                                monkeyEnemyDistance = 0.5f;
                            }
                        }
                        else
                        {
                            if (enemyScript.isBoss)
                            {
                                monkeyEnemyDistance = 0.7f;
                                monkeyEnemyYDistance = 0.15f;
                            }
                        }
                    }
                }
            }
            else
            {
                // start attacking routine
                if (!isAttacking)
                {
                    Vector3 monkeyCurrentPosition = transform.position;
                    Vector3 monkeyTowards = targetEnemy.transform.position;

                    float monkeyTargetDistance = Vector3.Distance(monkeyCurrentPosition, monkeyTowards);
                    // Travel time at speed. Dividing deltaTime by it below gives a Lerp fraction
                    // that moves about speed × deltaTime units per frame. Example: distance 2,
                    // speed 1, deltaTime 0.02 gives t = 0.01, a step of 0.02 units.
                    float monkeyTimeDistance = monkeyTargetDistance / speed;

                    facingTheEnemy();

                    // Lerp clamps t to 1, so once the remaining distance is shorter than one
                    // frame's step (or zero), the monkey lands exactly on the target.
                    transform.position = Vector3.Lerp(monkeyCurrentPosition, monkeyTowards, Time.deltaTime / monkeyTimeDistance);

                    // Attack starts only when close on both axes: within monkeyEnemyDistance
                    // overall and within monkeyEnemyYDistance vertically, so an ally level with
                    // the enemy but offset in y keeps walking.
                    if (Vector2.Distance(transform.position, targetEnemy.transform.position) < monkeyEnemyDistance)
                    {
                        if (Mathf.Abs(transform.position.y - targetEnemy.transform.position.y) < monkeyEnemyYDistance)
                        {
                            isAttacking = true;
                            animState = AnimState.Attack;
                            Enemy enemyScript = targetEnemy.GetComponentInParent<Enemy>();
                            // The enemy is told about this monkey once, when the attack begins.
                            // From then on isAttacking stops the walk code until the target is
                            // released.
                            enemyScript.CollideWithMonkey(this.transform);

                            // Monkey Flip
                            facingTheEnemy();
                        }
                    }
                }

                // Runs even while attacking, so a target that moves beyond attackRadius is
                // released and the monkey goes back to searching.
                if (Vector2.Distance(transform.position, targetEnemy.transform.position) > attackRadius)
                {
                    // code when enemy is out of Range.
                    Enemy enemyScript = targetEnemy.GetComponent<Enemy>();
                    TargetEnemyExitAttackRange(enemyScript);
                }
            }

            // Berserk only overrides Idle, and on expiry only Berserk is turned back into Idle;
            // other states are left untouched.
            if (transform.name == "Hanuman")
            {
                if (isBerserk)
                {
                    if (animState == AnimState.Idle)
                    {
                        animState = AnimState.Berserk;
                    }
                }
                else
                {
                    if (animState == AnimState.Berserk)
                    {
                        animState = AnimState.Idle;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Update does nothing while isDead, so for a dead Hanuman this is where a target that wanders
    /// off gets released. TargetEnemyExitAttackRange skips its Idle reset while isDead, so the Die
    /// state is kept.
    /// </summary>
    void LateUpdate()
    {
        if (name == "Hanuman")
        {
            if (animState == AnimState.Die)
            {
                if (targetEnemy != null && Vector2.Distance(transform.position, targetEnemy.transform.position) > attackRadius)
                {
                    // code when enemy is out of Range.
                    Enemy enemyScript = targetEnemy.GetComponent<Enemy>();
                    TargetEnemyExitAttackRange(enemyScript);
                }
            }
        }

        // Reading activeInHierarchy throws NullReferenceException when targetEnemy is null and
        // MissingReferenceException when its GameObject has been destroyed. Either catch clears
        // the attack so the monkey can search again.
        try
        {
            // if enemy is no longer available
            if (isAttacking && animState == AnimState.Idle)
            {
                bool i = targetEnemy.activeInHierarchy;
            }
        }
        catch (System.NullReferenceException)
        {
            print("Hack Monkey1");
            isAttacking = false;
            targetEnemy = null;
            animState = AnimState.Idle;
        }
        catch (MissingReferenceException)
        {
            print("Hack Monkey2");
            isAttacking = false;
            targetEnemy = null;
            animState = AnimState.Idle;
        }
    }

    /// <summary>
    /// When the monkey is within 0.5 of its target, it is nudged 0.01 away from the side it faces
    /// (backward) before damage is applied. A boss's weapon always deals damage; a regular enemy's
    /// weapon deals damage only if its parent object's name equals MainTarget.
    /// </summary>
    public void OnPlayerColliedWithEnemySword(Collider2D other)
    {
        if (targetEnemy != null && Vector2.Distance(transform.position, targetEnemy.transform.position) < 0.5f)
        {
            if (faceDirection == Direction.left)
            {
                float mX = transform.position.x + 0.01f;
                transform.position = new Vector3(mX, transform.position.y, transform.position.z);
            }
            else
            {
                float mX = transform.position.x - 0.01f;
                transform.position = new Vector3(mX, transform.position.y, transform.position.z);
            }
        }

        // subsequence code executions
        Enemy enemyScript = other.gameObject.GetComponentInParent<Enemy>();

        if (enemyScript.isBoss)
        {
            MonkeyBeingHitByWeapon(enemyScript.attackStrength, enemyScript);
        }
        else
        {
            if (other.transform.parent.name == MainTarget)
            {
                MonkeyBeingHitByWeapon(enemyScript.attackStrength, enemyScript);
            }
        }
    }

    /// <summary>
    /// Damage and the enemy to notify both come from the projectile, so a death is reported to the
    /// enemy that fired it.
    /// </summary>
    public void OnPlayerColliedWithEnemyMagicProjectile(Collider2D other)
    {
        MagicProjectile magicProjectile = other.gameObject.GetComponent<MagicProjectile>();
        MonkeyBeingHitByWeapon(magicProjectile.AttackStrength, magicProjectile.EnemyScript);
    }

    /// <summary>
    /// Damage is subtracted only while the result stays above zero. A hit that would reach zero or
    /// below sets health to 0 and runs the death path once, guarded by isDead. Example: with 5 HP,
    /// a hit of 4 leaves 1 and a hit of 5 kills. Hanuman enters Die, starts the button recharge and
    /// shows the bananas effect. Any other monkey plays its death sound and is destroyed a second
    /// later.
    /// </summary>
    public void MonkeyBeingHitByWeapon(int hitPoint, Enemy enemyScript)
    {
        if (healthPoints - hitPoint > 0)
        {
            // Monkey is still alive after enemy hit
            healthPoints -= hitPoint;
        }
        else
        {
            if (!isDead)
            {
                // Monkey is dead.
                if (transform.name == "Hanuman")
                {
                    healthPoints = 0;
                    Debug.Log("Hanuman Die!!");
                    enemyScript.TargetMonkeyIsDead(this.transform);
                    Die();
                    Singleton<MonkeyBtnManager>.Instance.RechargeHanuman();
                    bananas.SetActive(true);
                }
                else
                {
                    healthPoints = 0;
                    enemyScript.TargetMonkeyIsDead(this.transform);
                    playDeadSound();
                    StartCoroutine(slowlyDisposeCorp());
                }
            }
        }
    }

    void OnParticleCollision(GameObject other)
    {
    }

    /// <summary>
    /// Die runs before the first yield, so isDead is set as soon as StartCoroutine is called, and
    /// further hits during the one-second delay skip the death path.
    /// </summary>
    IEnumerator slowlyDisposeCorp()
    {
        Die();
        yield return new WaitForSeconds(1);
        Destroy(this.gameObject);
    }

    void Die()
    {
        isDead = true;
        isAttacking = false;
        animState = AnimState.Die;
    }

    public void DetectionTriggered(Collider2D other)
    {
    }

    /// <summary>
    /// Releases only when the exiting collider's Enemy is the current target. Exits of other
    /// enemies are ignored.
    /// </summary>
    public void DetectionExitTriggered(Collider2D other)
    {
        Enemy enemyScript = other.GetComponent<Enemy>();

        if (targetEnemy != null && targetEnemy.Equals(enemyScript.gameObject))
        {
            TargetEnemyExitAttackRange(enemyScript);
        }
    }

    /// <summary>
    /// The shared release path. A living monkey returns to Idle and turns back to face right.
    /// Living or dead, the target, MainTarget and isAttacking are cleared and the enemy is told it
    /// is no longer targeted.
    /// </summary>
    public void TargetEnemyExitAttackRange(Enemy enemy)
    {
        print("TargetEnemyExitAttackRange");
        if (!isDead)
        {
            animState = AnimState.Idle;
            if (faceDirection == Direction.left)
            {
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                faceDirection = Direction.right;
            }
        }
        targetEnemy = null;
        MainTarget = null;
        isAttacking = false;
        enemy.NoLongerBeingTarget();
    }

    /// <summary>
    /// A linear scan that keeps the closest enemy not marked occupied. It returns null when none
    /// qualify. Because the comparison is strict, the first of several equally distant enemies
    /// wins.
    /// </summary>
    Enemy GetNearestEnemyInRange()
    {
        Enemy enemy = null;
        float distance = Mathf.Infinity;
        List<Enemy> enemiesInRange = GetEnemiesInRange();

        foreach (Enemy item in enemiesInRange)
        {
            if (!item.occupied && Vector2.Distance(transform.position, item.transform.position) < distance)
            {
                distance = Vector2.Distance(transform.position, item.transform.position);
                enemy = item;
            }
        }

        return enemy;
    }

    /// <summary>
    /// Unity's null check also filters out destroyed enemies in the list. The bound is inclusive,
    /// so an enemy exactly attackRadius away is included.
    /// </summary>
    List<Enemy> GetEnemiesInRange()
    {
        List<Enemy> enemiesInRange = new List<Enemy>();

        foreach (Enemy item in GameManager.instance.EnemyList)
        {
            if (item != null)
            {
                if (Vector2.Distance(transform.position, item.transform.position) <= attackRadius)
                {
                    enemiesInRange.Add(item);
                }
            }
        }

        return enemiesInRange;
    }

    /// <summary>
    /// Restores full health and hides the bananas effect. If a target and a non-empty MainTarget
    /// are still held, the monkey resumes attacking at once and the teleport button is marked
    /// unavailable. Otherwise it returns to Idle facing right. isDead is cleared last, so Update
    /// takes over again on the next frame.
    /// </summary>
    public void ReviveHanuman()
    {
        bananas.SetActive(false);
        healthPoints = maxHealthPoints;

        // check for enemies in range
        if (targetEnemy != null && mainTarget != string.Empty && mainTarget != null)
        {
            Enemy enemyScript = targetEnemy.GetComponentInParent<Enemy>();
            enemyScript.IsBeingTarget(this.gameObject);

            enemyScript.CollideWithMonkey(this.transform);

            // Monkey Flip
            facingTheEnemy();

            // Makes Teleport button unavailable
            Singleton<MonkeyBtnManager>.instance.SetTeleportAvailability(false);

            animState = AnimState.Attack;
        }
        else
        {
            animState = AnimState.Idle;
            if (faceDirection == Direction.left)
            {
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                faceDirection = Direction.right;
            }

            targetEnemy = null;
            MainTarget = null;
        }

        isDead = false;
    }

    /// <summary>
    /// The same reset as TargetEnemyExitAttackRange, but it sets Idle even while dead and does not
    /// notify the enemy.
    /// </summary>
    public void TargetEnemyIsDead(Enemy enemyScript)
    {
        animState = AnimState.Idle;
        if (faceDirection == Direction.left)
        {
            transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
            faceDirection = Direction.right;
        }
        targetEnemy = null;
        MainTarget = null;
        isAttacking = false;
    }

    /// <summary>
    /// Needs a non-null targetEnemy. It flips only when the needed side differs from faceDirection,
    /// so calling it every frame is harmless. An enemy at exactly the same x counts as being on the
    /// right.
    /// </summary>
    void facingTheEnemy()
    {
        if (targetEnemy.transform.position.x < transform.position.x)
        {
            // turn left
            if (faceDirection == Direction.right)
            {
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                faceDirection = Direction.left;
            }
        }
        else
        {
            // turn right
            if (faceDirection == Direction.left)
            {
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                faceDirection = Direction.right;
            }
        }
    }

    public void healingOverTime(int hp)
    {
        // Healing stops at maxHealthPoints.
        healthPoints = Mathf.Min(healthPoints + hp, maxHealthPoints);
    }

    /// <summary>
    /// Each call subtracts the frame's deltaTime. A sound plays once the timer goes below zero, and
    /// the timer is then rearmed to 0.03. Several calls in one frame each subtract, so the gap
    /// shrinks when hits come together.
    /// </summary>
    public void playHitSound()
    {
        hitSoundTimer -= Time.deltaTime;

        if (hitSoundTimer < 0)
        {
            audioPlayer.PlayOneShot(hitSound);
            hitSoundTimer = 0.03f;
        }
    }

    public void playDeadSound()
    {
        // Hanuman's death is announced elsewhere, so only other monkeys play this clip.
        if (name != "Hanuman")
        {
            audioPlayer.PlayOneShot(deadSound);
        }
    }

    bool AnimatorIsPlaying(string stateName)
    {
        // Inspects layer 0 of the Animator only.
        return anim.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    void SwitchAnimationState()
    {
        switch (animState)
        {
            case AnimState.Idle:
                anim.SetTrigger("Idle");
                break;
            case AnimState.Taunt:
                anim.SetTrigger("Taunt");
                break;
            case AnimState.Walk:
                anim.SetTrigger("Walk");
                break;
            case AnimState.Attack:
                anim.SetTrigger("Attack");
                break;
            case AnimState.Berserk:
                anim.SetTrigger("Berserk");
                break;
            // Die uses Play to jump straight to the MonkeyDie state instead of waiting on a
            // trigger transition.
            case AnimState.Die:
                anim.Play("MonkeyDie");
                break;
            case AnimState.Healing:
                anim.SetTrigger("Healing");
                break;
            default:
                break;
        }
    }
}
