using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store screen controller: tracks at most one selected locked power, spends diamonds on it, and
/// keeps the diamond counter in sync with game data.
/// </summary>
public class StoreCanvas : MonoBehaviour
{

    // Components
    [SerializeField] private UnlockButton unlockButtonScript;
    [SerializeField] private Text diamondInfoText;
    [SerializeField] private TextMeshProUGUI descriptionLabel;
    private UnlockPowerButton selectedUnlockPowerButton = null;

    // Strings
    private const string defaultDescriptionLabelText = "Use diamonds to unlock these powers";
    private const string selectionDescriptionLabelText = "Select one of the above buttons";
    private const string purchasedDescriptionLabelText = "This power is already unlocked";
    private const string revealDescriptionLabelText = "Win the next level to access this power";

    // Game Logic
    private GameObject selectionImage = null;


    private void OnEnable()
    {
        // Subscribed only while enabled and removed in OnDisable, so a disabled or destroyed store
        // never receives reward events.
        GameDelegate.OnRewardAction += UpdateUI;
        GameDelegate.OnRewardNotAvailable += ShowRewardNotAvailableDialog;
    }

    private void OnDisable()
    {
        GameDelegate.OnRewardAction -= UpdateUI;
        GameDelegate.OnRewardNotAvailable -= ShowRewardNotAvailableDialog;
    }


    // Use this for initialization
    void Start()
    {
        // Shows the saved balance once; later changes arrive through UpdateUI or the purchase
        // path.
        diamondInfoText.text = GameDelegate.instance.gameData.diamondEarned.ToString();
    }


    // Btn listener
    /// <summary>
    /// Handles the swtiching logic when the UnLockPowerBtn pressed.
    /// </summary>
    /// <param name="unlockPowerButton">The current button that was pressed.</param>
    public void UnlockPowerButtonClicked(UnlockPowerButton unlockPowerButton)
    {
        // Clears any previous selection first, so the branches below never see a stale selection;
        // clicking the already selected button selects it again.
        resetButtonAndSelectionState();

        // Button has been revealed
        if (unlockPowerButton.IsReveal)
        {
            // Locked
            if (!unlockPowerButton.IsUnlock)
            {
                // Nothing previously selected
                if (selectedUnlockPowerButton == null)
                {
                    // Because of the reset above, the selection is always null here, so only this
                    // branch runs; the type comparison below is never reached with a live
                    // selection.
                    selectedUnlockPowerButton = unlockPowerButton;
                    selectedUnlockPowerButton.ButtonState = ButtonStates.pressed;
                    unlockButtonScript.GlowTheButtonText();
                    descriptionLabel.text = selectedUnlockPowerButton.description;
                }

                // PreviousButton is NOT the same
                else if (selectedUnlockPowerButton.unlockPowerButtonType != unlockPowerButton.unlockPowerButtonType)
                {
                    selectedUnlockPowerButton = unlockPowerButton;
                    selectedUnlockPowerButton.ButtonState = ButtonStates.pressed;
                    unlockButtonScript.GlowTheButtonText();
                    descriptionLabel.text = selectedUnlockPowerButton.description;
                }

            }
            // Unlocked
            else
            {
                // An unlocked power only shows its selection image; it never becomes the
                // selection, so the unlock button cannot charge for it twice.
                unlockPowerButton.RevealSelection();
                selectionImage = unlockPowerButton.selectionImage;
                descriptionLabel.text = purchasedDescriptionLabelText;

            }
            AudioManager.instance.PlayButtonSelectSound();
        }
        // Not revealed
        else
        {
            // Unrevealed powers cannot be selected or bought; they only show their image and a
            // buzz.
            descriptionLabel.text = revealDescriptionLabelText;
            unlockPowerButton.RevealSelection();
            selectionImage = unlockPowerButton.selectionImage;
            AudioManager.instance.PlayBuzzSound();
        }
    }

    /// <summary>
    /// Handles the logic when unlock button is pressed.
    /// </summary>
    public void UnlockButtonClicked()
    {
        // Does nothing to the balance unless a locked, revealed power is selected.
        if (selectedUnlockPowerButton != null)
        {
            // unlock the locked button with sufficient diamond balance
            if (GameDelegate.instance.gameData.diamondEarned >= selectedUnlockPowerButton.cost)
            {
                // Marks the power unlocked before the reset below sets the selection to null, then
                // saves, so the unlock and the deduction are stored together.
                selectedUnlockPowerButton.IsUnlock = true;
                GameDelegate.instance.gameData.diamondEarned -= selectedUnlockPowerButton.cost;
                resetButtonAndSelectionState();
                diamondInfoText.text = GameDelegate.instance.gameData.diamondEarned.ToString();
                GameDelegate.instance.SaveGameData();
                AudioManager.instance.PlayBuySthSound();
            }
            // Locked Button with insufficient diamond balance, promote to reward android/iphone
            else
            {
                // Mobile players get a reward offer toast; other platforms get a plain toast with
                // the shortfall.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    // Toasts are registered with GameDelegate so it can track them; Toast
                    // unregisters itself when dismissed.
                    GameObject toast = Instantiate(Resources.Load("UI/RewardToast")) as GameObject;
                    toast.transform.SetParent(GameDelegate.instance.DelegateCanvas.transform, false);
                    GameDelegate.instance.RegisterToast(toast);
                }
                else
                {
                    GameObject toast = Instantiate(Resources.Load("UI/Toast")) as GameObject;
                    toast.transform.SetParent(GameDelegate.instance.DelegateCanvas.transform, false);
                    GameDelegate.instance.RegisterToast(toast);
                    Toast toastScript = toast.GetComponent<Toast>();
                    toastScript.Title = "Not Enough Diamond";
                    // This branch only runs when the balance is below the cost, so Abs turns the
                    // difference into the shortfall; e.g. cost 30, balance 12 gives 18.
                    int restBalance = Mathf.Abs(GameDelegate.instance.gameData.diamondEarned - selectedUnlockPowerButton.cost);
                    toastScript.Description = "You will need " + restBalance + "  <sprite name=elements_diamond> more to unlock this power";
                }
                AudioManager.instance.PlayNotEnoughCreditSound();
            }
        }
        else
        {
            resetButtonAndSelectionState();
            descriptionLabel.text = selectionDescriptionLabelText;
            AudioManager.instance.PlayButtonSelectSound();
        }
    }


    // Utilities method
    /// <summary>
    /// Resets all active buttons back to normal (unselected) state, and hide selection image.
    /// Serve as the centrialized handler for all current non-normal states.
    /// </summary>
    private void resetButtonAndSelectionState()
    {
        // Hide selection image, if any
        if (selectionImage != null)
        {
            // The image is hidden but the reference kept; hiding it again on the next reset has no
            // effect.
            selectionImage.SetActive(false);
        }

        // reset unlock power btn and the unlock btn
        if (selectedUnlockPowerButton != null)
        {
            selectedUnlockPowerButton.ButtonState = ButtonStates.normal;
            selectedUnlockPowerButton = null;
            unlockButtonScript.UnGlowTheButtonText();
            descriptionLabel.text = defaultDescriptionLabelText;
        }
    }


    // GameDelegate actions
    private void UpdateUI()
    {
        print("Update The Diamond Text");
        // Raised after a reward is granted; rereads the balance from game data rather than adding
        // an amount.
        diamondInfoText.text = GameDelegate.instance.gameData.diamondEarned.ToString();
        AudioManager.instance.PlayRewardSound();
    }

    private void ShowRewardNotAvailableDialog()
    {
        GameObject toast = Instantiate(Resources.Load("UI/RewardNAToast")) as GameObject;
        toast.transform.SetParent(GameDelegate.instance.DelegateCanvas.transform, false);
        GameDelegate.instance.RegisterToast(toast);
        AudioManager.instance.PlayBuzzSound();
    }
}
