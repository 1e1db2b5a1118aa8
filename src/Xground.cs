/*
 * Lets other code fire the Bubble trigger on its serialized Animator.
 */
using UnityEngine;

public class Xground : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    // Use this for initialization
    void Start ()
    {

    }

    public void BubbleUp()
    {
        anim.SetTrigger("Bubble");
    }
}
