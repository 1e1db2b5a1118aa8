/*
 * Shows a toast message that fades in and out through Animator states. Show activates the object
 * and fades it in. Hide only starts the fade-out and leaves the object active until HideSelf
 * deactivates it.
 */
using UnityEngine;
using TMPro;

public class BareToast : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI descriptionTM;

    private string description;
    private Animator anim;

    /// <summary>
    /// This property can only be written, and it writes straight to the text component.
    /// </summary>
    public string Description
    {
        set
        {
            descriptionTM.text = value;
        }
    }

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        anim.Play("BareToast_FadeIn");
    }

    public void Hide()
    {
        anim.Play("BareToast_FadeOut");
    }

    public void HideSelf()
    {
        gameObject.SetActive(false);
    }
}
