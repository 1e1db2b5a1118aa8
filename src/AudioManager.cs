/*
 * Plays sound effects for the whole scene. Each public method plays one inspector-assigned clip
 * through a single shared AudioSource using PlayOneShot, so effects that overlap layer on top of
 * each other rather than cutting one another off. Awake keeps the first instance in the static
 * field and destroys any later copy, so callers reach this class through AudioManager.instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The static instance stays null until the first Awake runs, so callers in other Awake methods
    /// may find it unset, depending on script order.
    /// </summary>
    public static AudioManager instance = null;

    [SerializeField]
    private AudioSource player;
    [SerializeField]
    private AudioClip buttonClickSound;
    [SerializeField]
    private AudioClip metalButtonClickSound;
    [SerializeField]
    private AudioClip ButtonSelectSound;
    [SerializeField]
    private AudioClip towerBuildSound;
    [SerializeField]
    private AudioClip towerSellSound;
    [SerializeField]
    private AudioClip buzzerSound;

    [Header("Sound and Music Button")]
    [SerializeField]
    private AudioClip onSwitchSound;
    [SerializeField]
    private AudioClip offSwitchSound;

    [Header("Store Canvas")]
    [SerializeField]
    private AudioClip buyNewPowerSound;
    [SerializeField]
    private AudioClip notEnoughCreditSound;
    [SerializeField]
    private AudioClip rewardSound;

    [Header("Win Dialog")]
    [SerializeField]
    private AudioClip oneDiamondSound;
    [SerializeField]
    private AudioClip twoDiamondSound;
    [SerializeField]
    private AudioClip threeDiamondSound;

    void Awake()
    {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            // The whole duplicate GameObject is destroyed, not just this component, so anything
            // else attached to it goes too.
            Destroy(gameObject);
        }
    }

    public void PlayDeepButtonClick()
    {
        player.PlayOneShot(buttonClickSound);
    }

    public void PlayMetalButtonClick()
    {
        // The metal click plays at half the source's volume; the other clips use the default
        // volume scale of 1.
        player.PlayOneShot(metalButtonClickSound, 0.5f);
    }

    public void PlayButtonSelectSound()
    {
        player.PlayOneShot(ButtonSelectSound);
    }

    public void PlayTowerButtonBuildSound()
    {
        player.PlayOneShot(towerBuildSound);
    }

    public void PlayTowerSellSound()
    {
        player.PlayOneShot(towerSellSound);
    }

    public void PlayBuzzSound()
    {
        // The explicit 1.0f is the same as PlayOneShot's default volume scale.
        player.PlayOneShot(buzzerSound, 1.0f);
    }

    public void PlayOnSwitchSound()
    {
        player.PlayOneShot(onSwitchSound);
    }

    public void PlayOffSwitchSound()
    {
        player.PlayOneShot(offSwitchSound);
    }

    public void PlayBuySthSound()
    {
        player.PlayOneShot(buyNewPowerSound);
    }

    public void PlayNotEnoughCreditSound()
    {
        player.PlayOneShot(notEnoughCreditSound);
    }

    public void PlayRewardSound()
    {
        player.PlayOneShot(rewardSound);
    }

    public void PlayOneDiamondSound()
    {
        player.PlayOneShot(oneDiamondSound);
    }

    public void PlayTwoDiamondSound()
    {
        player.PlayOneShot(twoDiamondSound);
    }

    public void PlayThreeDiamondSound()
    {
        player.PlayOneShot(threeDiamondSound);
    }
}
