/*
 * Routes trigger hits to the Monkey on this object or a parent. Five melee weapon tags go to one
 * handler, the enemy magic projectile tag goes to another, and any other tag is ignored.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class MonkeyPlayer : MonoBehaviour {
	
	private Monkey monkeyScript;
	
	// Use this for initialization
	void Start () {
		monkeyScript = GetComponentInParent<Monkey>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "EnemySword" || other.tag == "EnemySpear" || other.tag == "EnemyClub" ||
            other.tag == "EnemyTriso" || other.tag =="EnemyDeadRing")
		{
			monkeyScript.OnPlayerColliedWithEnemySword(other);
		}
		if (other.tag == "EnemyMagicProjectile")
		{
			monkeyScript.OnPlayerColliedWithEnemyMagicProjectile(other);
		}
	}
}
