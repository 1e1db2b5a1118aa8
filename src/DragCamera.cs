using UnityEngine;

public class DragCamera : MonoBehaviour {

    public float panSpeed = 0.1f;


    /// <summary>
    /// Range only limits Inspector input. Code can assign beyond it, as Director does with 14.5.
    /// </summary>
    [Range(float.NegativeInfinity,0)]
    public float leftClampX;

    [Range(0, float.PositiveInfinity)]
    public float rightClampX;

    [Range(float.NegativeInfinity, 0)]
    public float bottomClampY;

    [Range(0, float.PositiveInfinity)]
    public float topClampY;

    Vector3 Origin;
    Vector3 Difference;

    bool Drag = false;

    Camera mainCamera;


    void Start()
    {
        mainCamera = Camera.main;
    }
    void LateUpdate()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // Origin is the world point under the cursor at press time. Panning keeps that point
            // under the cursor.
            Origin = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        }
        // Dragging starts only after the pointer is more than dragCameraMinDistance world units
        // from Origin, so a plain click doesn't nudge the camera; once started, every move counts.
        if (Input.GetMouseButton(0) && (Drag || Vector2.Distance(Origin, mainCamera.ScreenToWorldPoint(Input.mousePosition)) > GameDelegate.instance.dragCameraMinDistance))
        {
            // Difference is the cursor's offset from the camera. Setting camera = Origin -
            // Difference puts Origin back under the cursor. E.g. with Origin x 5 and offset 6, the
            // camera goes to -1 and the cursor sits at -1 + 6 = 5.
            Difference = (mainCamera.ScreenToWorldPoint(Input.mousePosition)) - mainCamera.transform.position;
            Drag = true;
        }    

        if (Drag)
        {
            Vector3 targetPosition = Origin - Difference;
            mainCamera.transform.position = new Vector3(Mathf.Clamp(targetPosition.x, leftClampX, rightClampX), Mathf.Clamp(targetPosition.y, bottomClampY, topClampY), targetPosition.z);   
        }

        // The release frame still applies its move above before drag stops.
        if (Input.GetMouseButtonUp(0))
        {
            Drag = false;
        }
        
    }

    void dragCameraOnTouch(){
        
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                Origin = mainCamera.ScreenToWorldPoint(touch.position);
            }


            else if (touch.phase == TouchPhase.Moved)
            {
                Difference = (mainCamera.ScreenToWorldPoint(touch.position)) - mainCamera.transform.position;
            
                // Drag begins only when the touch point is more than 0.01 world units right of the
                // camera.
                if (!Drag && Difference.x > 0.01f)
                {
                    Drag = true;
                }
            }

            if (Drag)
            {
                Vector3 targetPosition = Origin - Difference;
                mainCamera.transform.position = new Vector3(Mathf.Clamp(targetPosition.x, leftClampX, rightClampX), Mathf.Clamp(targetPosition.y, bottomClampY, topClampY), targetPosition.z);   
            }

            else if (touch.phase == TouchPhase.Ended)
            {
                Drag = false;
            }

        }
    }

    void dragCameraOnTouch2(){
        
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                var deltaPos = Input.GetTouch(0).deltaPosition;
                // The camera moves opposite to the finger, scaled by panSpeed and unclamped. At
                // 0.1, a 50 px move pans 5 units.
                mainCamera.transform.Translate(-deltaPos.x * panSpeed, -deltaPos.y * panSpeed, 0);
            }
        }
    }


    Vector3 fp;
    Vector3 lp;

    void TapOrSwipe()
    {
        //if you touch the screen once
        if (Input.touchCount == 1){
            //touch info is saved to a variable
            Touch touch = Input.GetTouch(0);

            //phase that the finger first touches the screen

            if (touch.phase == TouchPhase.Began){
                //saves the position the touch started at

                fp = touch.position;
                lp = touch.position;
            }

            //if the finger is moved durring the touch update last position 

            else if (touch.phase == TouchPhase.Moved){
                lp = touch.position;
            }

            //if touch has ended check the distance the touch traveled

            else if (touch.phase == TouchPhase.Ended){
                lp = touch.position;
                //if the distance is not less than a distance then consider it a swipe not tap

                if (Mathf.Abs(lp.x - fp.x) > 0.1f || Mathf.Abs(lp.y - fp.y) > 0.1f){
                }

                //if the distance is less then a distance then it will be considered a tap

                else{
                    print("Tap");
                }
            }
        }
    }


}
