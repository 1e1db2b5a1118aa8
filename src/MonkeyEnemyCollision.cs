/*
 * Declares a 2D trigger-enter handler for the object it is attached to.
 */
using UnityEngine;

public class MonkeyEnemyCollision : MonoBehaviour {

	private void OnTriggerEnter2D(Collider2D other)
	{
	}
}
