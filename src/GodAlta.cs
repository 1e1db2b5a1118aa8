/*
 * Counts mouse releases on the altar and on the sixth plays its Attack animation and activates the
 * magic attack object; each click before that plays a button sound.
 */
using UnityEngine;

public class GodAlta : MonoBehaviour
{

    public GameObject godAltaMagicAttack;

    private int clickCount;
    /// <summary>
    /// Once set, clicks are ignored.
    /// </summary>
    private bool isAttivated;
    private Animator anim;


    private void Start()
    {
        anim = GetComponent<Animator>();
    }

    private void OnMouseUp()
    {
        print("Mouse Up");
        if (!isAttivated)
        {
            print("Attivated");
            AudioManager.instance.PlayButtonSelectSound();
            if (clickCount < 5)
            {
                clickCount++;
            }
            else
            {
                anim.SetTrigger("Attack");
                godAltaMagicAttack.SetActive(true);

                isAttivated = true;
            }
        }
    }
}
