using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deactivates the magic attack after a fixed delay.
/// </summary>
public class GodAltaMagicAttack : MonoBehaviour
{

    /// <summary>
    /// Start runs only once per component, so the 10-second timer does not restart if the object is
    /// enabled again later.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(10f);
        gameObject.SetActive(false);
    }
}
