/*
 * Highlights a button's label. Start must run first: it finds the child text and remembers its
 * colour, so the glow call can set gold and the unglow call can restore that colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnlockButton : MonoBehaviour
{

    private TextMeshProUGUI buttonText;
    private Color defaultTextColor;
    private Color goldColor = new Color(1f, 0.8196079f, 0.1058824f);

    // Use this for initialization
    void Start()
    {
        Button thisButton = GetComponent<Button>();
        buttonText = thisButton.GetComponentInChildren<TextMeshProUGUI>();
        defaultTextColor = buttonText.color;
    }

    public void GlowTheButtonText(){
        buttonText.color = goldColor;
    }
    public void UnGlowTheButtonText(){
        buttonText.color = defaultTextColor;
    }
}
