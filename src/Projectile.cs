using UnityEngine;

public class Projectile : MonoBehaviour
{
	[SerializeField] private int attackStrength;
	[SerializeField] private proType projectileType;

	[SerializeField] private GameObject explosion;
	[SerializeField] private SpriteRenderer spriteRenderer;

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
	/// <summary>
	/// Hides the sprite and shows the explosion; the object itself stays active.
	/// </summary>
	public void explode()
	{
		spriteRenderer.enabled = false;
		explosion.SetActive(true);
	} 
}
