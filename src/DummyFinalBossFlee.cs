/*
 * Moves a scripted boss to the right once Speed is set above zero. Update moves it toward a point
 * 10 units to its right every frame, so it keeps walking at speed units per second. Setting Speed
 * to zero stops it and plays Idle. A negative value is only stored.
 */
using UnityEngine;

public class DummyFinalBossFlee : MonoBehaviour
{

    [SerializeField] float speed;

    int currentWaypoint;
    Vector3 startPosition;
    Vector3 currentPosition;
    bool resetStartPosition;
    float lastWaypointSwitchTime;
    bool startWalking;

    public Animator anim;

    public float Speed{
        get{
            return speed;
        }set{
            speed = value;
            if(speed == 0){
                anim.SetTrigger("Idle");
                startWalking = false;
            }
            else if(speed > 0){
                print("Animate The Walk");
                // Mirrors the sprite on every positive assignment, so setting a positive value
                // twice flips it back.
                transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
                anim.SetTrigger("Walk");
                startWalking = true;
            }
        }
    }

    void Update(){
        if(startWalking){
            Vector3 target = new Vector3(transform.position.x +10, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime*speed);
        }
    }

}
