/*
 * Each of the four public attacks passes its own projectile prefab to one shared helper. The
 * helper reads the target from the Enemy on this object or a parent, spawns the prefab at the
 * weapon's position, and hands it that Enemy and a target point. The point is read once at firing,
 * so the projectile flies to where the target was then, not to where it later moves.
 */
using UnityEngine;

/// <summary>
/// The boss's magic weapon: each attack fires its magic projectile at what the boss is fighting,
/// its first target monkey, else its tower, else the king's tower.
/// </summary>
public class MagicWeapon : MonoBehaviour, IMagicAttack
{
    [SerializeField] private GameObject magicProjectile1;
    [SerializeField] private GameObject magicProjectile2;
    [SerializeField] private GameObject magicProjectile3;
    [SerializeField] private GameObject magicProjectile4;

    public void MagicAttack1()
    {
        FireMagicProjectile(magicProjectile1);
    }

    public void MagicAttack2()
    {
        FireMagicProjectile(magicProjectile2);
    }

    public void MagicAttack3()
    {
        FireMagicProjectile(magicProjectile3);
    }

    public void MagicAttack4()
    {
        FireMagicProjectile(magicProjectile4);
    }

    private void FireMagicProjectile(GameObject magicProjectilePrefab)
    {
        // GetComponentInParent also checks this object itself, so the weapon may sit on the
        // Enemy's own object or on any child of it.
        Enemy enemyScript = GetComponentInParent<Enemy>();

        Vector3 targetPosition;
        if (enemyScript.targetMonkeyTransforms.Count > 0)
        {
            targetPosition = enemyScript.targetMonkeyTransforms[0].position;
        }
        else if (enemyScript.towerScript != null)
        {
            targetPosition = enemyScript.towerScript.transform.position;
        }
        else
        {
            targetPosition = GameManager.instance.kingTowerScript.transform.position;
        }

        GameObject newMagicProjectile = Instantiate(magicProjectilePrefab, transform.position, Quaternion.identity);
        MagicProjectile magicProjectile = newMagicProjectile.GetComponent<MagicProjectile>();
        magicProjectile.EnemyScript = enemyScript;
        magicProjectile.Fire(targetPosition);
        print("Magic Attack: " + magicProjectilePrefab.name);
    }
}
