/*
 * Shows a floating damage number with an animation and mirrors its parent so the text faces the
 * side it was hit from, doing nothing unless IsEnable was set true.
 */
using UnityEngine;

public class HealthDeduction : MonoBehaviour {

    TextMesh textMesh;
    Animator anim;
    public bool isAnimating = false;

    private bool isEnable = false;

	void Start () {

        // Components are fetched only if IsEnable was already true when Start ran.
        if (isEnable) {
            // to make sure that parent is active :))
            transform.parent.gameObject.SetActive(true);

            textMesh = GetComponent<TextMesh> ();
            anim = GetComponent<Animator> ();
        }

	}

    public bool IsEnable {
        set{
            isEnable = value;
        }
    }

	public void ShowHitPoints (int pts) {

        // A new number is dropped while the previous float is still playing.
        if (!isAnimating && isEnable) {
            isAnimating = true;
            textMesh.text = string.Empty + pts;
            anim.SetTrigger("FloatUp");
        }

    }

    // Animator triggers this  funciton when done floating up (animate)
    public void IsFinishAnimating(){

        // Clearing the flag lets the next ShowHitPoints play.
        isAnimating = false;

    }

    //align health deduction according to where it's being hit
    public void FlipTextMesh (float x) {

        if (isEnable) {

            // A negative x makes the parent's x scale negative and anything else makes it
            // positive; a parent at 1 with x = -2 becomes -1.
            if (x < 0) {

                print("case 1");
                if (transform.parent.localScale.x > 0) {

                    Vector2 scale = new Vector2(transform.parent.localScale.x * -1, transform.parent.localScale.y);
                    transform.parent.localScale = scale;

                }

            } else {

                if (transform.parent.localScale.x < 0) {

                    Vector2 scale = new Vector2(transform.parent.localScale.x * -1, transform.parent.localScale.y);
                    transform.parent.localScale = scale;

                }

            }

        }
    }

    bool AnimatorIsPlaying (string stateName) {
        // Checks only layer 0 of the Animator.
        return anim.GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

}
