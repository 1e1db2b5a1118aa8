/*
 * A dismissable message panel. Callers set its title and description through write-only
 * properties, and its done button plays a sound, unregisters the panel from the game delegate and
 * destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Toast : MonoBehaviour
{

    // Components
    [SerializeField] private Button doneButtonScript;
    [SerializeField] private TextMeshProUGUI titleTM, descriptionTM;

    // Variables
    private string title;
    private string description;

    public string Title { set { titleTM.text = value; } }
    public string Description { set { descriptionTM.text = value; } }

    // Use this for initialization
    void Awake()
    {
        doneButtonScript.onClick.AddListener(DestroyToast);
    }

    void DestroyToast()
    {
        AudioManager.instance.PlayButtonSelectSound();
        GameDelegate.instance.UnRegisterToast(transform.gameObject);
        Destroy(transform.gameObject);
    }
}
