/*
 * Keeps text readable under a mirrored root by setting the sign of its own x scale each time it is
 * enabled; a separate call hides the object.
 */
using UnityEngine;

public class TextTMFX : MonoBehaviour
{

    void OnEnable()
    {
        FlipText();
    }

    void OnDisable()
    {
    }

    // Flip the text
    public void FlipText()
    {
        // A negative root x means mirrored, and a negative local x cancels it: root -1 with local
        // 1 gives local -1.
        if (transform.root.localScale.x < 0) // Player Flip
        {
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            }
        }
        else if (transform.localScale.x < 0)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
    }

    public void HideSelf()
    {
        gameObject.SetActive(false);
    }
}
