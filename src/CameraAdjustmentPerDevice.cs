/*
 * At Start, gives the camera the cameraSize orthographic size on devices GameDelegate flags as 4:3
 * iPads; on other devices the camera keeps its own size.
 */
using UnityEngine;

public class CameraAdjustmentPerDevice : MonoBehaviour
{
    private Camera mainCamera;

    // iPad 4:3
    public float cameraSize = 5.0f;

    private void Awake()
    {
        // GetComponentInParent checks this GameObject first and then its parents.
        mainCamera = GetComponentInParent<Camera>();
    }

    private void Start()
    {
        if (GameDelegate.instance.isIpad43 && mainCamera) {
            print("Change OrthographicSize to " + cameraSize);
            mainCamera.orthographicSize = cameraSize;
        }
    }
}
