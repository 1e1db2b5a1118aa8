/*
 * Once fired, moves toward either a Transform or a fixed point at a constant speed and destroys
 * itself on arrival. If it was fired at a target that has since been destroyed, it removes itself
 * instead of moving.
 */
using UnityEngine;

public class Projectile : MonoBehaviour, IBullet
{
	[SerializeField] private int attackStrength;
	[SerializeField] private proType projectileType;

	[SerializeField] private GameObject explosion;
	[SerializeField] private SpriteRenderer spriteRenderer;
	[SerializeField] private float speed = 5f;

	private Transform target;
	private Vector3 point;
	private bool isFiredAtTarget, isFiredAtPoint;

	public int AttackStrength
	{
		get{
			return attackStrength;
		}
	}
	public proType ProjectileType
	{
		get{
			return projectileType;
		}
	}
	public void Fire(Transform target)
	{
		this.target = target;
		isFiredAtTarget = true;
	}

	public void Fire(Vector3 point)
	{
		this.point = point;
		isFiredAtPoint = true;
	}

	void Update()
	{
		if (isFiredAtTarget && target == null)
		{
			Destroy(gameObject);
			return;
		}
		if (isFiredAtTarget || isFiredAtPoint)
		{
			// When both Fire overloads have been called, the target takes precedence over the
			// point.
			Vector3 destination = isFiredAtTarget ? target.position : point;
			transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
			if (transform.position == destination)
			{
				Destroy(gameObject);
			}
		}
	}

	public void explode()
	{
		// Hides the sprite and enables the explosion object without moving or destroying this one.
		spriteRenderer.enabled = false;
		explosion.SetActive(true);
	} 
}
