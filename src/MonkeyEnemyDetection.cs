/*
 * Sends trigger enter and exit events to the Monkey on this object or a parent. Only objects
 * tagged "Enemy" are passed on; every other tag is ignored.
 */
using UnityEngine;

public class MonkeyEnemyDetection : MonoBehaviour {
	
	private Monkey monkeyScript;
	
	// Use this for initialization
	void Start () {
		monkeyScript = GetComponentInParent<Monkey>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Enemy")
		{
			monkeyScript.DetectionTriggered(other);
		}
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Enemy")
		{
			monkeyScript.DetectionExitTriggered(other);
		}
	}
}
