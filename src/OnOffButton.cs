/*
 * Drives a music or sound switch image from the saved toggles in the game data. Start reads the
 * saved value into onOff and shows the matching sprite. ToggleState flips the setting: it writes
 * the new value back to the game data, sets the matching mixer level and plays a switch sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnOffButton : MonoBehaviour
{
    [SerializeField] private SoundTypeButton buttonType;
	[SerializeField] private Image image; 
	[SerializeField] private Sprite onSprite, offSprite;

    public bool onOff = true;

    void Start()
    {
        if(buttonType == SoundTypeButton.music)
        {
            onOff = GameDelegate.instance.gameData.MusicToggle;
        }
        else
        {
            onOff = GameDelegate.instance.gameData.soundToggle;
        }
        LoadState(onOff);
    }

    // Load button state
	public void LoadState(bool state)
    {
        // True shows onSprite and false shows offSprite. Only the image changes; onOff and the
        // audio are left as they are.
        if(!state)
        {
            image.sprite = offSprite;
        }
        else
        {
            image.sprite = onSprite;
        }
	}

    // Called when the user clicks this switch
	public void ToggleState(bool state)
    {
		// The argument is the current state, not the wanted one. Passing true turns the switch
		// off, with the off sprite and level -80. Passing false turns it on, with level 0. Saving
		// is left to the caller.
		if(state) 
        {
			image.sprite = offSprite;
			onOff = false;
            if(buttonType == SoundTypeButton.music)
            {
                GameDelegate.instance.gameData.MusicToggle = false;
                GameDelegate.instance.audioMixController.SetMusicLevel(-80.0f);
            }
            else
            {
                GameDelegate.instance.gameData.soundToggle = false;
                GameDelegate.instance.audioMixController.SetSFXLevel(-80.0f);
            }
            AudioManager.instance.PlayOffSwitchSound();
		}
        else
        {
			image.sprite = onSprite;
			onOff = true;
            if(buttonType == SoundTypeButton.music)
            {
                GameDelegate.instance.gameData.MusicToggle = true;
                GameDelegate.instance.audioMixController.SetMusicLevel(0.0f);
            }
            else
            {
                GameDelegate.instance.gameData.soundToggle = true;
                GameDelegate.instance.audioMixController.SetSFXLevel(0.0f);
            }
            AudioManager.instance.PlayOnSwitchSound();
		}
	}
}
