/*
 * Before each render, makes this object's local x scale negative when its grandparent's x scale is
 * negative, and positive otherwise; y and z stay unchanged. A parent and a grandparent must both
 * exist.
 */
using UnityEngine;

public class ParticleLocalScaleFix : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void OnWillRenderObject () 
	{
		if (transform.parent.parent.localScale.x < 0){
			if (transform.localScale.x > 0){
				transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
			}
		}
		else if (transform.localScale.x < 0)
        {
			transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
		}
	}
}
