/*
 * Runs one god-power button in the dock. Start reads the unlock flag for its power type from saved
 * game data, greys out the button and shows the lock image when the power is locked, then starts a
 * cooldown at once. Setting FillerTime to true starts a cooldown of 45, 60 or 90 seconds by type,
 * during which IsDisable is true and Update fills the filler image from 0 to 1. The manager reads
 * IsDisable, ButtonState, the drag sprite and the price to decide when and how the power can be
 * cast.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GodPowerBtn : MonoBehaviour {

    [SerializeField]
    private Image filler;

    [SerializeField]
    private Image unfill;

    /// <summary>
    /// Full cooldown length in seconds, kept fixed so Update can turn each frame's time into a fill
    /// step.
    /// </summary>
    private float waitTime;

    private bool isDisable;

    [SerializeField]
    private Sprite dragSprite;
    [SerializeField]
    private GodProType godProjectileType;

    [SerializeField]
    private float godPowerBtnBuildPrice;

    [SerializeField]
    private GameObject closeButton;

    [SerializeField]
    private GameObject lockImageGameObject; 
    private bool isUnlock;

    private ButtonStates buttonState;

    /// <summary>
    /// Seconds left on the cooldown, counted down only while isDisable is true.
    /// </summary>
    private float fillingTime;

	// Use this for initialization
	void Start () {

        // Only the three listed types read a saved flag; any other type keeps isUnlock false and
        // so stays locked.
        switch(godProjectileType){

            case GodProType.fireballs:
                 isUnlock = GameDelegate.instance.gameData.unlockDockPower1;
                break;

            case GodProType.arrowrains:
                isUnlock = GameDelegate.instance.gameData.unlockDockPower2;
                break;

            case GodProType.lightningsphere:
                isUnlock = GameDelegate.instance.gameData.unlockDockPower3;
                break;

        }

        if (!isUnlock) {
            //lock image of the second powers
            Button button = GetComponent<Button> ();
            button.interactable = false;
            lockImageGameObject.SetActive(true);
        }
        
        // Every button starts on cooldown, so no power can be cast until its full wait has passed.
        FillerTime = true;
	}

    public Image Filler{

        get{
            return filler;
        }

    }

    public ButtonStates ButtonState{
        set{
            // Pressed shows the close button and normal hides it; the value is stored either way.
            switch(value){
                case ButtonStates.pressed:
                    closeButton.SetActive(true);
                    break;
                case ButtonStates.normal:
                    closeButton.SetActive(false);
                    break;
            }

            buttonState = value;
        }
        get{
            return buttonState;
        }
    }

    public bool FillerTime{
        set{
            // Assigning false does nothing; only true starts a cooldown.
            if(value){

                float time = 45.0f;

                switch(godProjectileType){
                    case GodProType.fireballs:
                        time = 45.0f;
                        break;

                    case GodProType.arrowrains:
                        time = 60.0f;
                        break;

                    case GodProType.lightningsphere:
                        time = 90.0f;
                        break;

                }

                // Both counters take the same length: fillingTime runs down to zero while waitTime
                // stays as the divisor for the fill rate.
                fillingTime = time;
                waitTime = time;
                filler.fillAmount = 0.0f;
                filler.transform.gameObject.SetActive(true);
                unfill.fillAmount = 1.0f;
                unfill.transform.gameObject.SetActive(true);
                isDisable = true;
            }
        }
    }

    public bool IsDisable{
        get{
            return isDisable;
        }
    }

    // Update is called once per frame
    void Update () {

        if(isDisable){
            fillingTime -= Time.deltaTime;
            // Adds deltaTime / waitTime per frame, so the bar goes from 0 to about 1 over waitTime
            // seconds; with a 60 s wait and a 0.02 s frame it grows by about 0.00033.
            filler.fillAmount += ( 1.0f/ waitTime) * Time.deltaTime;


            if(fillingTime < 0){
                isDisable = false;
                fillingTime = 0.0f;
                // Snaps the bar to exactly full, since the summed steps can stop short of 1.
                filler.fillAmount = 1.0f;
                filler.transform.gameObject.SetActive(false);
                unfill.fillAmount = 0.0f;
                unfill.transform.gameObject.SetActive(false);
            }

        }

	
	}

    public GodProType GodProjectileType{
        get{
            return godProjectileType;
        }
    }

    public Sprite DragSprite{
        get{
            return dragSprite;
        }
    }

    public float GodPowerBtnBuildPrice{
        get{
            // The price reported is a tenth of the serialized value, so a serialized 500 is
            // charged as 50.
            return godPowerBtnBuildPrice/10.0f;
        }
    }

}
