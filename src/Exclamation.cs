/*
 * Shows a random text effect on a repeating timer of exclamTimer seconds, by activating one of its
 * Onomatopoeia objects.
 */
using System;
using UnityEngine;

//Texts VFX
public class Exclamation : MonoBehaviour
{
    public GameObject[] Onomatopoeia;
    float timer;
    public float exclamTimer = 10;

    void Start () {
        timer = exclamTimer;
    }
	
	void FixedUpdate () {
        timer -= Time.deltaTime;

        if(timer <= 0)
        {
            RandomizeExclamation();
            timer = exclamTimer;
        }
	}

    void RandomizeExclamation()
    {
        // Picks 1 to 4, so index 0 is never shown, and picks at or past the array length do
        // nothing.
        int randomExclam = UnityEngine.Random.Range(1, 5);

        if (randomExclam < Onomatopoeia.Length)
        {
            Onomatopoeia[randomExclam].SetActive(true);
        }
    }
}
