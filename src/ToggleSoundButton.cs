/*
 * Sound-effects on/off toggle. At start it loads onOff from the saved sound flag and applies the
 * matching sprite and SFX level. Each press flips the sprite, onOff, the saved flag and the SFX
 * level, and plays a switch sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSoundButton : MonoBehaviour
{

    private Image image;
    [SerializeField] private Sprite onSprite;
    [SerializeField] private Sprite offSprite;

    public bool onOff = true;

    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
        // onOff takes the saved flag before LoadState applies it, so the public flag matches the
        // shown sprite from the start.
        onOff = GameDelegate.instance.gameData.soundToggle;
        LoadState(onOff);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // LoadState
    public void LoadState(bool state)
    {
        if (state == false)
        {
            image.sprite = offSprite;
            // Off sets the SFX level to -80 and on sets it to 0, the same pair ToggleState uses.
            GameDelegate.instance.audioMixController.SetSFXLevel(-80f);
           
        }
        else
        {
            image.sprite = onSprite;
            GameDelegate.instance.audioMixController.SetSFXLevel(0f);
        }

    }

    // Sound ToggleButton Handler
    public void ToggleState(bool state)
    {
        // The argument is the current state, so true turns sound off and false turns it on.
        if (state)  // Button is On
        {
            image.sprite = offSprite;
            onOff = false;
            GameDelegate.instance.gameData.soundToggle = false;
            AudioManager.instance.PlayOffSwitchSound();
            GameDelegate.instance.audioMixController.SetSFXLevel(-80f);
        }
        else
        {
            image.sprite = onSprite;
            onOff = true;
            GameDelegate.instance.gameData.soundToggle = true;
            AudioManager.instance.PlayOnSwitchSound();
            GameDelegate.instance.audioMixController.SetSFXLevel(0f);
        }

    }

}
