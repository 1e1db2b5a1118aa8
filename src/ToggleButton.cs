/*
 * Music on/off toggle. At start it reads the saved music flag and applies the matching sprite and
 * mixer level. Each press flips the sprite, the public flag, the saved setting and the mixer
 * level, and plays a switch sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{

    private Image image;
    [SerializeField] private Sprite onSprite;
    [SerializeField] private Sprite offSprite;

    public bool onOff = true;

    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
        // The image is fetched first because LoadState writes its sprite.
        LoadState(GameDelegate.instance.gameData.MusicToggle);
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
            // Off sets the music level to -80 and on sets it to 0, the same pair ToggleState uses.
            GameDelegate.instance.audioMixController.SetMusicLevel(-80f);

        }
        else
        {
            image.sprite = onSprite;
            GameDelegate.instance.audioMixController.SetMusicLevel(0f);
        }

    }

    // Music ToggleButton handler
    public void ToggleState(bool state)
    {
        // The argument is the button's current value, so true switches music off; the argument,
        // not onOff, decides the direction.
        if (state)  // Button is On
        {
            image.sprite = offSprite;
            onOff = false;
            GameDelegate.instance.gameData.MusicToggle = false;
            AudioManager.instance.PlayOffSwitchSound();
            GameDelegate.instance.audioMixController.SetMusicLevel(-80f);
        }
        else
        {
            image.sprite = onSprite;
            onOff = true;
            GameDelegate.instance.gameData.MusicToggle = true;
            AudioManager.instance.PlayOnSwitchSound();
            GameDelegate.instance.audioMixController.SetMusicLevel(0f);
        }
    }

}
