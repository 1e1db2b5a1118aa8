/*
 * When a 2D trigger touches an object tagged BuiltSiteToBeReveal, reveals that object's build site
 * through the BuildGroundToBeReveal component that object must carry.
 */
using UnityEngine;

public class BuiltSiteRevealer : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "BuiltSiteToBeReveal") {
            BuildGroundToBeReveal buildGround = other.transform.GetComponent<BuildGroundToBeReveal>();
            buildGround.RevealBuildGround();
        }
    }
}
