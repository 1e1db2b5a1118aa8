/*
 * Runs one Hanuman power button. Start replaces the inspector unlock flag with the saved one for
 * the power type and locks the button when the power is not unlocked. Assigning FillerTime a
 * number of seconds starts a cooldown that Update shows by filling the filler image, while
 * IsDisable and IsAvailable switch the greyed unfill overlay directly. When a cooldown ends, the
 * teleport button stays greyed if it is not available. ButtonState shows or hides the close
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class HanumanPowerBtn : MonoBehaviour {

    //filler of disable and interactable btn image
    [SerializeField]
    private UnityEngine.UI.Image filler;
    [SerializeField]
    private UnityEngine.UI.Image unfill;

    /// <summary>
    /// Seconds left on the cooldown, counted down in Update; waitTime keeps the full length as the
    /// fill divisor.
    /// </summary>
    private float fillerTime;
    private float waitTime;
    private bool isDisable;
    /// <summary>
    /// Read by Update only for the teleport button, when a cooldown ends.
    /// </summary>
    private bool isAvailable;

    // type of second group of superhero powers
    [SerializeField]
    private HanumanPowerType powerType;

    //close button second double rings
    [SerializeField]
    private GameObject closeBtn;

    //lock image of second powers
    [SerializeField]
    private GameObject lockImageGameObject; 

    /// <summary>
    /// Serialized, but overwritten in Start for each of the four listed power types.
    /// </summary>
    [SerializeField]
    private bool isUnlock;

    [SerializeField]
    private ButtonStates buttonState;

    public float FillerTime{
        get{

            return fillerTime;

        }
        // The assigned value is the cooldown length in seconds; assigning any value sets isDisable
        // and restarts the fill from empty.
        set{

            fillerTime = value;
            waitTime = value;

            // Only the filler's fillAmount is reset; unfill is shown with its fillAmount left as
            // it was.
            filler.fillAmount = 0.0f;
            filler.transform.gameObject.SetActive(true);
            unfill.transform.gameObject.SetActive(true);

            isDisable = true;

        }
    }

    public bool IsDisable{
        get{
            return isDisable;

        }set{
            // Switches only the overlay; the filler and countdown are untouched, and setting false
            // mid-cooldown stops Update's countdown.
            isDisable = value;
            if (value){
                unfill.transform.gameObject.SetActive(true);
            } else {
                unfill.transform.gameObject.SetActive(false);
            }

        }
    }

    public bool IsAvailable{
        get {
            return isAvailable;
        }
        set {
            isAvailable = value;
            // Opposite to IsDisable: available hides the overlay and unavailable shows it.
            if (value) {
                unfill.transform.gameObject.SetActive(false);
            } else {
                unfill.transform.gameObject.SetActive(true);
            }
        }
    }

    public ButtonStates ButtonState{
        get{
            return buttonState;
        }
        set {

            // Pressed shows the close button and normal hides it; the value is stored either way.
            switch (value) {

                case ButtonStates.pressed:
                    closeBtn.SetActive(true);
                    break;
                case ButtonStates.normal:
                    closeBtn.SetActive(false);
                    break;
            }
            buttonState = value;
        }
    }

    void Start () {

        switch (powerType) {

            case HanumanPowerType.summon:
                isUnlock = GameDelegate.instance.gameData.unlockSummon;
                break;

            case HanumanPowerType.healing:
                isUnlock = GameDelegate.instance.gameData.unlockHealing;
                break;

            case HanumanPowerType.berserk:
                isUnlock = GameDelegate.instance.gameData.unlockBerserk;
                break;

            case HanumanPowerType.teleport:
                isUnlock = GameDelegate.instance.gameData.unlockTeleport;
                break;

        }

        if (!isUnlock) {

            Button button = GetComponent<Button> ();
            button.interactable = false;
            lockImageGameObject.SetActive(true);

        }

    }


    void Update () {

        if(isDisable){
            fillerTime -= Time.deltaTime;
            // Fills by deltaTime / waitTime each frame, so a 30 s cooldown adds about 0.00067 on a
            // 0.02 s frame and reaches full after 30 s.
            filler.fillAmount += ( 1.0f / waitTime) * Time.deltaTime;


            if(fillerTime < 0){
                isDisable = false;
                fillerTime = 0.0f;
                filler.fillAmount = 1.0f;
                filler.transform.gameObject.SetActive(false);
                unfill.transform.gameObject.SetActive(false);
                // The overlay was just hidden, so a teleport button that is not available shows it
                // again and still looks disabled after the cooldown.
                if (powerType == HanumanPowerType.teleport && !isAvailable) {
                    unfill.transform.gameObject.SetActive(true);
                }
            }

        }



    }
}
