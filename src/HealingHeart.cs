using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Heart marker shown at a position that turns itself off after a delay.
/// </summary>
public class HealingHeart : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		
	}

	// Set the transform of the gameObject according to param
	public void Show(Vector3 position) {
		transform.position = position;
		gameObject.SetActive (true);
		// Hides again 10 seconds after the latest call.
		StopAllCoroutines ();
		StartCoroutine (HideSelfAfter (10));	// set to self inactive after a coroutine
	}

	/// set to self inactive
	IEnumerator HideSelfAfter (float second) {
		yield return new WaitForSeconds (second);
		gameObject.SetActive (false);
	}
}
