using UnityEngine;

/// <summary>
/// Has no behaviour, yet Unity still calls the empty Start and Update.
/// </summary>
public class Waypoint : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
}
