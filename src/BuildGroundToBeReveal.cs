/*
 * Activates the linked build site and destroys the placeholder that held it.
 */
using UnityEngine;

public class BuildGroundToBeReveal : MonoBehaviour
{
    public GameObject buildGround;

    public void RevealBuildGround()
    {
        buildGround.SetActive(true);
        Destroy(gameObject);
    }
}
