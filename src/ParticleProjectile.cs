/*
 * Logs one line for each particle collision event the attached particle system reports against an
 * object, reusing one list across calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleProjectile : MonoBehaviour
{
	private ParticleSystem ps;
	private List<ParticleCollisionEvent> collisionEvents;
	
	void Awake ()
	{
		ps = GetComponent<ParticleSystem>();
		collisionEvents = new List<ParticleCollisionEvent> ();
	}
	
	void OnParticleCollision (GameObject other)
	{
		// GetCollisionEvents fills the list and returns how many entries are valid for this
		// object.
		int events = ParticlePhysicsExtensions.GetCollisionEvents (ps, other, collisionEvents);
		
		for (int i = 0; i < events; i++)
		{
			print ("Particle Hit " + i);
		}
	}
}
