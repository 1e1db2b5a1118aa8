using UnityEngine;

/// <summary>
/// A boss's magic shot: flies to the point it was fired at and is gone once there. Towers and
/// monkeys take the hit in their own trigger code (tag "EnemyMagicProjectile").
/// </summary>
public class MagicProjectile : MonoBehaviour
{
    [SerializeField] private int attackStrength;
    [SerializeField] private float speed = 3f;

    private Enemy enemyScript;
    private Vector3 targetPosition;
    private bool isFired = false;

    public int AttackStrength { get { return attackStrength; } }
    public Enemy EnemyScript
    {
        get { return enemyScript; }
        set { enemyScript = value; }
    }

    public void Fire(Vector3 point)
    {
        targetPosition = point;
        isFired = true;
    }

    void Update()
    {
        if (isFired)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
            if (transform.position == targetPosition)
            {
                Destroy(gameObject);
            }
        }
    }
}
