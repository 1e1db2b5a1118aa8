/*
 * Drives one enemy along a waypoint path and through its fights. Update moves the enemy from
 * waypoint to waypoint by time, and stops it when it is attacking, stopped or dead. Monkeys
 * register through IsBeingTarget, and LateUpdate drops destroyed ones and picks a new target.
 * Collisions with monkey weapons, projectiles, particles and towers go through
 * EnemyBeingHitByWeapon or start an attack. A lethal hit notifies the targeting monkeys and the
 * GameManager, then destroys the object. Boss types also cast timed magic attacks while attacking,
 * and the final boss spawns minions as its health drops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    //ENEMY STATUS
    public bool isDead = false;
    public EnemyType enemyType;
    [HideInInspector] public bool isBoss = false;
    public bool isBossOnLion = false;
    /// <summary>
    /// One-shot flags for the final boss's health bands, so each band spawns its minion wave at
    /// most once.
    /// </summary>
    bool threeQuarterLife, halfLife, quarterLife = false;

    [Header("MAGIC ATTACK")]
    public float magicAttackTimer;
    /// <summary>
    /// Reload value for magicAttackTimer, recorded in Start only for boss and finalboss types.
    /// </summary>
    float defaultMagicAttackTimer;
    public int numberOfMagicAttacks;
    [SerializeField]
    GameObject magicWeapon;
    IMagicAttack iMagicAttackScript;

    [Header("HEALTH")]
    public int healthPoints = 10;
    /// <summary>
    /// Set from healthPoints in Start. It is the denominator for the health bar and the final boss
    /// thresholds.
    /// </summary>
    private int maxHealthPoints;
    [SerializeField]
    private HealthBar HealthBarScript;
    [SerializeField]
    private HealthDeduction healthDeductionScript;
    [SerializeField]
    private bool enableHealthDeduction;

    [Header("STRENGHT")]
    public int attackStrength;

    //MOVEMENT
    public float speed = 1f;

    /// <summary>
    /// Starting speed. After ice slowdowns, speed climbs back by 0.01 at each waypoint reached, but
    /// only while below this value.
    /// </summary>
    float defaultSpeed;
    /// <summary>
    /// Assigned through the WayPoints setter. Update does no movement while it is null. Each walk
    /// segment runs from wayPoints[currentWaypoint] to wayPoints[currentWaypoint + 1].
    /// </summary>
    Transform[] wayPoints;

    bool reachEndPoint = false;

    Transform enemy;
    /// <summary>
    /// For non-bosses, true while at least one monkey is in targetMonkeyTransforms.
    /// </summary>
    public bool occupied = false;
    /// <summary>
    /// Holds a transform name, compared with string equality against monkeys and towers. The value
    /// "KingTower" keeps the enemy from retargeting or resuming its waypoint walk.
    /// </summary>
    public string mainTarget;
    public List<Transform> targetMonkeyTransforms = new List<Transform>();

    float navigationTime = 0.0F;
    Collider2D enemyCollider;

    Animator anim;
    [SerializeField]
    bool isAttacking = false;
    bool stopWalking = false;

    Vector3 startPosition;
    Vector3 endPosition;
    Vector3 currentPosition;
    /// <summary>
    /// When true, Update lerps from currentPosition (captured by a resume method) instead of the
    /// current waypoint, until endPosition is reached.
    /// </summary>
    bool resetStartPosition;

    /// <summary>
    /// Starts at 1, so the first segment is wayPoints[1] to wayPoints[2]. The path needs at least
    /// three entries.
    /// </summary>
    [SerializeField] private int currentWaypoint = 1;

    /// <summary>
    /// Time origin of the current lerp. Resetting it restarts progress along the segment from
    /// fraction 0.
    /// </summary>
    float lastWaypointSwitchTime;

    /// <summary>
    /// Distance at which a boss heading for the king tower stops and attacks. Start lowers it to
    /// 0.5 for the lion boss.
    /// </summary>
    float enemyTowerDistanceAttackEngagement = 2f; //Variable distance to attack King Tower (different on the boss go to tower using lion)

    public Tower towerScript = null;

    [Header("TextFX")]
    [SerializeField]
    GameObject[] Onomatopoeia;

    [Header("SOUNDFX")]
    [SerializeField] AudioSource audioPlayer;
    [SerializeField] AudioClip arrowImpactSound;
    [SerializeField] AudioClip iceImpactSound;
    [SerializeField] AudioClip fireballImpactSound;
    [SerializeField] AudioClip starburstImpactSound;
    [SerializeField] AudioClip deadSound;

    public bool IsDead
    {
        get { return isDead; }
    }

    [HideInInspector]
    public Transform[] WayPoints { set { wayPoints = value; } }

    void Start()
    {
        enemy = GetComponent<Transform>();
        enemyCollider = GetComponent<Collider2D>();
        anim = GetComponent<Animator>();

        if (enemyType == EnemyType.boss || enemyType == EnemyType.finalboss)
        {
            isBoss = true;

            defaultMagicAttackTimer = magicAttackTimer;
            iMagicAttackScript = magicWeapon.GetComponent<IMagicAttack>();
        }

        lastWaypointSwitchTime = Time.time;
        defaultSpeed = speed;
        maxHealthPoints = healthPoints;

        //FLIP ENEMY : Set Prefab to Right Direction
        Vector2 enemyDirection = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        transform.localScale = enemyDirection;

        //UPDATE HEALTH PARAMETER AND FLIP HEALTHDEDUCTION
        if (enableHealthDeduction)
        {
            // The hit-number text sits under the mirrored transform, so it is flipped to match the
            // new scale sign.
            healthDeductionScript.IsEnable = enableHealthDeduction;
            healthDeductionScript.FlipTextMesh(transform.localScale.x);
        }

        if (isBossOnLion)
        {
            enemyTowerDistanceAttackEngagement = 0.5f;
        }

    }

    void Update()
    {
        //BASIC MOVEMENT
        if (wayPoints != null)
        {
            if (!isDead && !isAttacking && !stopWalking)
            {
                // After a resume, only the start point moves to where the enemy stood. endPosition
                // keeps its earlier value: the waypoint, or the king tower's position.
                if (resetStartPosition == true)
                {
                    startPosition = currentPosition;
                }
                else
                {
                    startPosition = wayPoints[currentWaypoint].position;
                    endPosition = wayPoints[currentWaypoint + 1].position;
                }

                float distance = Vector3.Distance(startPosition, endPosition);
                // Progress is based on time, not per-frame steps. For example, a distance of 4 at
                // speed 2 gives 2 seconds, so after 1 second the fraction is 0.5 and the enemy is
                // at the midpoint. Lerp clamps at 1, so the enemy rests on endPosition once time
                // runs over.
                float walkTimeToWaypoint = distance / speed;

                float timeSinceLastSwitch = Time.time - lastWaypointSwitchTime;

                enemy.position = Vector3.Lerp(startPosition, endPosition, timeSinceLastSwitch / walkTimeToWaypoint);

                // Tolerance of 0.01 units for arrival, since the lerp may not land exactly on the
                // point in a given frame.
                if (Vector2.Distance(enemy.position, endPosition) <= 0.01f)
                {
                    if (resetStartPosition == true)
                    {
                        resetStartPosition = false;
                    }

                    // Moves on while another segment exists. With 5 waypoints, currentWaypoint
                    // goes up to 3, so the last segment is 3 to 4.
                    if (currentWaypoint < wayPoints.Length - 2)
                    {
                        currentWaypoint++;
                        lastWaypointSwitchTime = Time.time; //new lastanimation location

                        if (speed < defaultSpeed)
                        {
                            speed = speed + 0.01f;
                        }

                        // Turns to face the next segment's end point. Unlike FacingMonkey, this
                        // does not stop the walk.
                        Vector3 nextWaypointPosition = wayPoints[currentWaypoint + 1].position;
                        FacingDirection(nextWaypointPosition.x);
                    }
                    else
                    {
                        // At the end of the path the enemy stops for good and attacks. For bosses,
                        // reachEndPoint also makes LateUpdate keep re-triggering the attack.
                        reachEndPoint = true;

                        //Prevent the enemy from multiple attack on player after just finished walking and attack
                        print("Reach EndPoint");
                        stopWalking = true; 
                        isAttacking = true; 

                        anim.SetTrigger("Attack");
                    }
                }
            }
        }
        

        //MAGIC ATTACK WHEN PLAYER STILL REACH ENEMY
        if (!isDead && isBoss && isAttacking && magicAttackTimer > 0)
        {
            // Uses deltaTime, so the delay is in seconds. After a cast it reloads to the starting
            // value.
            magicAttackTimer -= Time.deltaTime;
            if(magicAttackTimer <= 0)
            {
                RandomizeMagicAttack(numberOfMagicAttacks);
                magicAttackTimer = defaultMagicAttackTimer;
            }
        }       
    }

    private void LateUpdate()
    {
        // The count is read before pruning, so occupied reflects the list as it stood at the start
        // of this frame.
        int targetMonkeyTransformCount = targetMonkeyTransforms.Count;

        //CLEAR OUT MONKEYTRANSFORM THAT TARGET HAS BEEN DELETED
        for (int i = targetMonkeyTransformCount - 1; i >= 0; i--)
        {
            if(targetMonkeyTransforms[i] == null)
            {
                targetMonkeyTransforms.Remove(targetMonkeyTransforms[i]);
                // A destroyed monkey makes the enemy pick another listed monkey or walk on, unless
                // it is heading for the king tower.
                if(mainTarget != "KingTower")
                {
                    ReTarget();
                }
            }
        }
        
        //MAKE ENEMIES OCCUPIED WHILE STILL BEING TARGET 
        if (!isBoss)
        {
            if (targetMonkeyTransformCount >= 1)
            {            
                occupied = true;
            }
            else
            {               
                occupied = false;
            }
        }

        //BOSS GO TO TOWER TO FIGHT BACK WHEN NO MONKEYS ARE HIS AGGRO
        if (!isDead && isBoss && mainTarget == "KingTower" && towerScript != null && AnimatorIsPlaying("Walking"))
        {
            //Check distance if reach semi near Tower Boss will start to attack, else if no Monkey nearby then he will continue walk to tower
            if (reachEndPoint)
            {
                isAttacking = true;
                anim.SetTrigger("Attack");
            }
            else if (Mathf.Abs(Vector2.Distance(transform.position, towerScript.transform.position)) < enemyTowerDistanceAttackEngagement)
            {
                mainTarget = towerScript.transform.name;

                isAttacking = true;
                anim.SetTrigger("Attack");
            }
            else
            {
                // Called every frame while out of range. Each call restarts the lerp from the
                // current position, so each frame moves the boss about speed times deltaTime
                // toward the tower.
                ResumeWalkTowardKingTower();              
            }
        }

        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //CHECK IF COLLIDE BY MONKEY SWORD, TRIGGER DAMAGE TO ENEMY BASE ON FRIENDS ATTACK STRENGTH
        if (!isDead)
        {
            if ((other.tag == "MonkeySword" || other.tag == "MonkeySpear"))
            {
                // A weapon counts only if its parent is a monkey in the target list, so weapons of
                // monkeys not engaged with this enemy do no damage.
                for (int i = 0; i < targetMonkeyTransforms.Count; i++)
                {
                    if (other.transform.parent == targetMonkeyTransforms[i])
                    {
                        Monkey monkey = targetMonkeyTransforms[i].gameObject.GetComponent<Monkey>();

                        int MonkeySpearAdd = 0;
                        if (other.tag == "MonkeySpear")
                        {
                            // Spears add a flat 10. For example, a monkey with AttackStrength 5
                            // deals 15 with a spear and 5 with a sword.
                            MonkeySpearAdd = 10;
                        }
                        EnemyBeingHitByWeapon(monkey.currentMonkeyLevel.AttackStrength + MonkeySpearAdd);
                    }
                }
            }

            // A tower contact starts an attack only if none is running. It stores the tower, which
            // also stops CollideWithMonkey from starting monkey attacks.
            if(other.tag == "Tower" && !isAttacking)
            {
                mainTarget = other.transform.name;
                //Hit by Tower;

                //Triggerr Enemy Attack animation
                isAttacking = true;
                anim.SetTrigger("Attack");

                towerScript = other.GetComponent<Tower>();
            }

            //CHECK IF COLLIDE BY PROJECTILE, TRIGGER DAMAGE BASE ON PROJECTILE STRENGTH
            if (other.tag == "Projectile")
            {
                // Damage is applied before any sound or slowdown, so a killing hit still plays its
                // impact sound.
                Projectile projectile = other.gameObject.GetComponent<Projectile>();
                EnemyBeingHitByWeapon(projectile.AttackStrength);

                switch (projectile.ProjectileType)
                {
                    case proType.arrow:
                        audioPlayer.PlayOneShot(arrowImpactSound, 0.2F);
                        break;
                    case proType.ice:
                        audioPlayer.PlayOneShot(iceImpactSound, 0.02F);
                        //reduce speed on ice element
                        if (speed > 0.3f)
                        {
                            speed = speed - 0.005f;
                        }
                        break;
                    case proType.fireball:
                        audioPlayer.PlayOneShot(fireballImpactSound, 0.05F);
                        break;
                    case proType.starburst:
                        audioPlayer.PlayOneShot(starburstImpactSound, 0.1F);
                        break;
                }

                // godpower projectiles are left in place. Fireball, ice and starburst explode. Any
                // other type, such as arrow, is destroyed on impact.
                if(!projectile.ProjectileType.Equals(proType.godpower))
                {
                    if (projectile.ProjectileType.Equals(proType.fireball) || projectile.ProjectileType.Equals(proType.ice) || projectile.ProjectileType.Equals(proType.starburst))
                    {
                        projectile.explode();
                    }
                    else
                    {
                        Destroy(other.gameObject);
                    }
                }

                
            }       
        }
        
    }

    void RandomizeMagicAttack(int numberOfMagicAttackKnown)
    {
        // The integer Range excludes its maximum, so this returns 1 to numberOfMagicAttackKnown.
        // Index 0 of Onomatopoeia is left for the death effect. Values above 4 cast nothing.
        int randomMagicAttack = UnityEngine.Random.Range(1, numberOfMagicAttackKnown + 1);

        if (randomMagicAttack < Onomatopoeia.Length)
        {
            Onomatopoeia[randomMagicAttack].SetActive(true);
        }

        switch (randomMagicAttack)        
        {
            case 1:
                iMagicAttackScript.MagicAttack1();
                break;
            case 2:
                iMagicAttackScript.MagicAttack2();
                break;
            case 3:
                iMagicAttackScript.MagicAttack3();
                break;
            case 4:
                iMagicAttackScript.MagicAttack4();
                break;
            default:
                break;
        }
    }

    private void OnParticleCollision(GameObject particleHolderObj)
    {        
        // Particle hits only deal damage: no sound, slowdown or isDead check as in
        // OnTriggerEnter2D.
        if (particleHolderObj.tag == "Projectile")
        {
            print("Getting hit from Particle");
            Projectile projectile = particleHolderObj.GetComponent<Projectile>();
            EnemyBeingHitByWeapon(projectile.AttackStrength);
        }
    }

    public void EnemyBeingHitByWeapon(int hitPoint)
    {
        // A hit must leave at least 1 point for the enemy to survive. At 10 health, a hit of 10
        // goes to the death branch.
        if (healthPoints - hitPoint > 0)
        {
            healthPoints = healthPoints - hitPoint;

            HealthBarScript.UpdateHealthBar(healthPoints, maxHealthPoints);

            if (enableHealthDeduction)
            {
                healthDeductionScript.ShowHitPoints(hitPoint);
            }

            if(enemyType == EnemyType.finalboss)
            {
                // The bands use integer division. With max 100 they are 51 to 74, 26 to 49, and
                // below 25. Health of exactly 75, 50 or 25 matches no band. A hit that skips a
                // band spawns only for the band it lands in.
                if (healthPoints < (maxHealthPoints * 3 / 4) && healthPoints > (maxHealthPoints / 2))
                {
                    if (!threeQuarterLife)
                    {
                        threeQuarterLife = true;
                        print("3/4 LIFE");
                        GameManager.instance.spawnFinalBossMinion();
                    }
                }
                else if (healthPoints < (maxHealthPoints / 2) && healthPoints > (maxHealthPoints / 4))
                {
                    if (!halfLife)
                    {
                        halfLife = true;
                        GameManager.instance.spawnFinalBossMinion();
                        print("HALF LIFE");
                    }
                }
                else if (healthPoints < (maxHealthPoints / 4))
                {
                    if (!quarterLife)
                    {
                        quarterLife = true;
                        GameManager.instance.spawnFinalBossMinion();
                        print("QUARTER LIFE");
                    }
                }
            }
        }
        else
        {
            // Only for objects named Boss or FinalBoss is the collider turned off here. Die, which
            // the coroutine runs at once, turns it off for every enemy.
            if (name == "Boss" || name == "FinalBoss")
            {
                //Disable collider to not retrigger when dead;
                enemyCollider.enabled = false;
            }

            HealthBarScript.HideHealthBar();
            healthPoints = 0;

            anim.SetTrigger("Die");
            // Retagging lets other code tell corpses from live enemies by tag.
            gameObject.tag = "EnemyDead";
            audioPlayer.PlayOneShot(deadSound, 0.05F);
            if(Onomatopoeia.Length > 0)
            {
                Onomatopoeia[0].SetActive(true);
            }                                  

            StartCoroutine(slowlyDisposeCorp());

            //Make player has new target
            foreach (Transform targetMonkeyTransform in targetMonkeyTransforms)
            {
                Monkey monkeyTarget = targetMonkeyTransform.gameObject.GetComponent<Monkey>();
                monkeyTarget.TargetEnemyIsDead(this);
            }

            targetMonkeyTransforms.Clear();
        }
    }

    /// <summary>
    /// The code before the first yield runs at once, so isDead, the kill count and unregistering
    /// happen on the killing hit. Bosses are removed after 1 plus 2 seconds, other enemies after 1
    /// second.
    /// </summary>
    IEnumerator slowlyDisposeCorp()
    {
        Die();
        GameManager.instance.UnRegisterEnemy(this);

        //display corp for 1s;
        yield return new WaitForSeconds(1f);

        if (this.name == "Boss" || this.name == "FinalBoss")
        {
            Destroy(this.gameObject, 2f);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void Die()
    {
        isDead = true;

        //DISABLE COLLIDER WHEN DEAD
        enemyCollider.enabled = false;

        GameManager.instance.UpdateEnemyKilled();
    }

    /// <summary>
    /// The first monkey in the list becomes mainTarget and is told to target this enemy. Later
    /// monkeys are only added, once each. An enemy heading for the king tower keeps that as
    /// mainTarget but still makes the monkey target it.
    /// </summary>
    public void IsBeingTarget(GameObject monkey)
    {
        if (targetMonkeyTransforms.Count > 0)
        {
            if (!targetMonkeyTransforms.Contains(monkey.transform))
            {
                targetMonkeyTransforms.Add(monkey.transform);
            }
        }
        else if (mainTarget == "KingTower")
        {
            targetMonkeyTransforms.Add(monkey.transform);

            Monkey monkeyComponent = monkey.gameObject.GetComponent<Monkey>();
            monkeyComponent.MainTarget = transform.name;
        }
        else
        {
            targetMonkeyTransforms.Add(monkey.transform);
            mainTarget = monkey.transform.name;

            Monkey monkeyComponent = monkey.gameObject.GetComponent<Monkey>();
            monkeyComponent.MainTarget = transform.name;
        }
    }

    /// <summary>
    /// Drops all targets and the main target at once. Unlike ReTarget, it does not resume the walk.
    /// </summary>
    public void NoLongerBeingTarget()
    {
        mainTarget = null;
        targetMonkeyTransforms.Clear();
    }

    public void CollideWithMonkey(Transform monkeyTransform)
    {
        //SENSE FOR COLLIDE, STOP AND ATTACKING THE MONKEY
        if (towerScript == null && monkeyTransform.name.Equals(mainTarget))
        {
            FacingMonkey(monkeyTransform.position.x);

            isAttacking = true;
            anim.SetTrigger("Attack");
        }
    }


    public void TargetTowerDestroy()
    {
        ReTarget();
    }

    /// <summary>
    /// Logs the dead monkey, removes it from the list and retargets unless the enemy is heading for
    /// the king tower.
    /// </summary>
    public void TargetMonkeyIsDead(Transform targetMonkeyTransform)
    {
        Debug.Log("TargetMonkeyIsDead() " + targetMonkeyTransform.name);

        //Remove Monkey from target, continue to attack different target
        targetMonkeyTransforms.Remove(targetMonkeyTransform);

            if (mainTarget != "KingTower")
            {
                ReTarget();
            }
    }

    /// <summary>
    /// The first remaining monkey becomes the new main target. With an empty list, the enemy goes
    /// back to its waypoint walk, unless it is heading for the king tower.
    /// </summary>
    private void ReTarget()
    {
        if (targetMonkeyTransforms.Count > 0)
        {
            mainTarget = targetMonkeyTransforms[0].name;

            Monkey targetMonkey = targetMonkeyTransforms[0].gameObject.GetComponent<Monkey>();
            targetMonkey.MainTarget = transform.name;

            FacingMonkey(targetMonkeyTransforms[0].position.x);
        }
        else if (mainTarget != "KingTower")
        {
            ResumeWalk();
        }
    }

    /// <summary>
    /// Turns toward the given x. It sets stopWalking only when it actually flips the scale, and
    /// flips the hit-number text to match.
    /// </summary>
    private void FacingMonkey(float x)
    {
        if (transform.position.x < x)
        {
            if (transform.localScale.x < 0)
            {
                Vector2 enemyDirection = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                transform.localScale = enemyDirection;

                stopWalking = true;

                //******** IF WANT TO ENABLE HEALTHDEDUCTION, WORKING ON UPDATE - BECAUSE USE WAYPOINT INSIDE BUT SPAWNED WITHOUT****************
                if (enableHealthDeduction)
                {
                    healthDeductionScript.FlipTextMesh(transform.localScale.x);
                }
            }
        }
        else
        {
            if (transform.localScale.x > 0)
            {
                Vector2 enemyDirection = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                transform.localScale = enemyDirection;

                stopWalking = true;

                //******** IF WANT TO ENABLE HEALTHDEDUCTION, WORKING ON UPDATE - BECAUSE USE WAYPOINT INSIDE BUT SPAWNED WITHOUT****************
                if (enableHealthDeduction)
                {
                    healthDeductionScript.FlipTextMesh(transform.localScale.x);
                }
            }
        }
    }

    /// <summary>
    /// Same turning rule as FacingMonkey, used while walking, so it never stops movement or flips
    /// the hit-number text.
    /// </summary>
    private void FacingDirection(float x)
    {
        if (transform.position.x < x)
        {
            if (transform.localScale.x < 0)
            {
                Vector2 enemyDirection = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                transform.localScale = enemyDirection;
            }
        }
        else
        {
            if (transform.localScale.x > 0)
            {
                Vector2 enemyDirection = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                transform.localScale = enemyDirection;
            }
        }
    }

    /// <summary>
    /// Restarts the walk from where the enemy stands toward the current segment's end point. It
    /// forces a negative x scale and triggers the Walk animation.
    /// </summary>
    private void ResumeWalk()
    {
        mainTarget = null;
        isAttacking = false;
        stopWalking = false;

        currentPosition = transform.position;

        lastWaypointSwitchTime = Time.time;

        resetStartPosition = true;

        if (transform.localScale.x > 0)
        {
            Vector2 enemyDirection = new Vector2(transform.localScale.x * -1, transform.localScale.y);
            transform.localScale = enemyDirection;

            if (enableHealthDeduction)
            {
                healthDeductionScript.FlipTextMesh(transform.localScale.x);
            }
        }

        anim.SetTrigger("Walk");
    }

    /// <summary>
    /// Keeps mainTarget as it is and points endPosition at the root of the king tower's hierarchy.
    /// Then it restarts the lerp from the current position.
    /// </summary>
    private void ResumeWalkTowardKingTower()
    {
        isAttacking = false;
        stopWalking = false;

        currentPosition = transform.position;

        endPosition = GameManager.instance.kingTowerScript.transform.root.position;
        print("King Tower End Position: " + endPosition);

        lastWaypointSwitchTime = Time.time;

        resetStartPosition = true;

        FacingMonkey(endPosition.x);

        anim.SetTrigger("Walk");
    }

    /// <summary>
    /// Checks only animator layer 0.
    /// </summary>
    bool AnimatorIsPlaying(string stateName)
    {
        return anim.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }
}
