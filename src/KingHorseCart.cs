/*
 * Moves a cart through wayPoints at a set speed, interpolating along each leg by elapsed time and
 * switching between Idle and Walk animation triggers. It starts idle. Setting Speed starts or
 * resumes walking from the current position, IsAttacking pauses and resumes movement, and the cart
 * stops with Idle after the last leg.
 */
using UnityEngine;

public class KingHorseCart : MonoBehaviour {

    public Transform[] wayPoints;

    [SerializeField]
    private float speed = 0.2f;

    private int currentWaypoint = 0;

    private Vector3 startPosition;
    private Vector3 currentPosition;

    private bool resetStartPosition = false;

    private float lastWaypointSwitchTime;

    private bool isAttacking = false;
    /// <summary>
    /// True from the start, so the cart stays still until Speed is assigned.
    /// </summary>
    private bool stopWalking = true;

    private Animator anim;

    public float Speed {

        get {
            return speed;
        }
        set {

            speed = value;
            // Setting Speed also restarts walking from the cart's present position toward the next
            // waypoint and restarts the leg's timer.
            stopWalking = false;

            anim.SetTrigger ("Walk");

            // set horse position to current startPosition so navigation appears smoother
            currentPosition = transform.position;
            lastWaypointSwitchTime = Time.time;
            resetStartPosition = true;
        }

    }

    public bool IsAttacking {

        get {

            return isAttacking;

        }
        set {
            print("King Horse IsAttacking: " + value);
            isAttacking = value;

            // Attacking pauses movement, since Update skips while isAttacking is set.
            if (value) {

                anim.SetTrigger ("Idle");

            } else {

                // if not in idle state
                if (!stopWalking) {
                    anim.SetTrigger ("Walk");
                    // set horse position to current startPosition so navigation appears smoother
                    currentPosition = transform.position;
                    lastWaypointSwitchTime = Time.time;
                    resetStartPosition = true;

                }

            }

        }

    }

    void Awake () {

        anim = GetComponent <Animator> ();
        anim.SetTrigger ("Idle");

    }

	void Update () {

        if (wayPoints != null && !isAttacking && !stopWalking) {

            // After a restart the leg runs from the captured position rather than from the
            // waypoint.
            if(resetStartPosition){
                startPosition = currentPosition;
            } else {
                startPosition = wayPoints [currentWaypoint].position;

            }

            // Needs at least two waypoints; the cart always heads for the waypoint after
            // currentWaypoint.
            Vector3 endPosition = wayPoints [currentWaypoint + 1].position;

            float pathLength = Vector3.Distance(startPosition, endPosition);
            // A 2-unit leg at speed 0.2 takes 10 s, so after 5 s the lerp factor, elapsed time
            // over that total, is 0.5 and the cart is halfway.
            float totalTimeForPath = pathLength/speed;

            float currentTimeOnPath = Time.time - lastWaypointSwitchTime;

            transform.position = Vector3.Lerp(startPosition, endPosition, currentTimeOnPath/totalTimeForPath);

            // Lerp clamps at the end point, so the cart is there, but for float rounding, once the
            // time runs out.
            if (transform.position == endPosition) {
                // With four waypoints the legs are 0 to 1, 1 to 2 and 2 to 3; reaching point 3
                // with currentWaypoint at 2 stops the cart.
                if (currentWaypoint < wayPoints.Length - 2) {
                    resetStartPosition = false;
                    currentWaypoint++;
                    lastWaypointSwitchTime = Time.time;
                } else {
                    stopWalking = true;
                    anim.SetTrigger ("Idle");
                }
            }

        } 
	}

    public void SetAnimationToIdle () {

        stopWalking = true;
        anim.SetTrigger ("Idle");

    }

}
