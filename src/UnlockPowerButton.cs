/*
 * Drives one button for an unlockable power, chosen by unlockPowerButtonType, against the flags in
 * GameDelegate.instance.gameData. In Start, true level entries reveal matching buttons with an
 * animation. The button then reads its own unlock flag and shows either the unlocked label or its
 * cost. Setting IsUnlock writes the flag back to game data and swaps the labels, while ButtonState
 * toggles the selection and lock or cost labels. Awake must cache the Animator before IsReveal is
 * set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UnlockPowerButton : MonoBehaviour
{
    public UnlockPowerButtonType unlockPowerButtonType;
    [Multiline]
    public string description;

    public int cost = 1;
    
    /// <summary>
    /// Looked up from costLabel's children in Start, so it stays null before then.
    /// </summary>
    TextMeshProUGUI costTextTM;

    public GameObject selectionImage;
    public GameObject lockLabel;
    public GameObject costLabel;
    public GameObject unlockLabel;

    public GameObject disableImage;

    Animator anim;

    [SerializeField]
    bool isReveal;
    /// <summary>
    /// Only a true value plays the reveal animation; setting false just clears the field.
    /// </summary>
    public bool IsReveal
    {
        get
        {
            return isReveal;
        }
        set
        {
            isReveal = value;
            if (value)
            {
                anim.Play("PowerButton_Reveal");
            }
        }
    }

    bool isUnlock;
    /// <summary>
    /// The value is written to game data before the labels change; setting false stores false but
    /// leaves the labels as they are.
    /// </summary>
    public bool IsUnlock
    {
        get
        {
            return isUnlock;
        }
        set
        {
            isUnlock = value;
            UpdateUnlockStateToGameDelegate(value);
            if (value)
            {
                lockLabel.SetActive(false);
                costLabel.SetActive(false);
                unlockLabel.SetActive(true);
            }
        }
    }

    ButtonStates buttonState;
    /// <summary>
    /// Pressed shows the selection and cost label and hides the lock label; normal does the
    /// reverse. Neither case checks isUnlock, so pressing an unlocked button shows the cost label
    /// again.
    /// </summary>
    public ButtonStates ButtonState
    {
        get
        {
            return buttonState;
        }
        set
        {
            switch (value)
            {
                case ButtonStates.pressed:
                    selectionImage.SetActive(true);
                    lockLabel.SetActive(false);
                    costLabel.SetActive(true);
                    break;
                case ButtonStates.normal:
                    selectionImage.SetActive(false);
                    lockLabel.SetActive(true);
                    costLabel.SetActive(false);
                    break;
            }
            buttonState = value;
        }
    }

    /// <summary>
    /// Cached here so the IsReveal setter can play animations when Start runs.
    /// </summary>
    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        // Keys 1 to 3 each reveal a fixed group of types, and other keys are ignored. For example,
        // an entry (2, true) reveals the lightningsphere and berserk buttons. Each type sits in
        // one group, so it is revealed at most once.
        foreach (var keyValuePair in GameDelegate.instance.gameData.levels)
        {
            switch (keyValuePair.Key)
            {
                case 1:
                    if (keyValuePair.Value)
                    {
                        if (unlockPowerButtonType == UnlockPowerButtonType.arrowrains ||
                            unlockPowerButtonType == UnlockPowerButtonType.teleport ||
                            unlockPowerButtonType == UnlockPowerButtonType.sagetower)
                        {
                            IsReveal = true;
                        }
                    }
                    break;
                case 2:
                    if (keyValuePair.Value)
                    {
                        if (unlockPowerButtonType == UnlockPowerButtonType.lightningsphere ||
                            unlockPowerButtonType == UnlockPowerButtonType.berserk)
                        {
                            IsReveal = true;
                        }
                    }
                    break;
                case 3:
                    if (keyValuePair.Value)
                    {
                        if (unlockPowerButtonType == UnlockPowerButtonType.esseytower ||
                            unlockPowerButtonType == UnlockPowerButtonType.healing)
                        {
                            IsReveal = true;
                        }
                    }
                    break;
            }
        }

        // Fetched before the unlock check, because the locked branch writes the cost into it.
        costTextTM = costLabel.GetComponentInChildren<TextMeshProUGUI>();
        
        // Sets the backing field instead of IsUnlock, so loading does not write the same value
        // back to game data.
        isUnlock = GetUnlockStateFromGameDelegate();
        if (isUnlock)
        {
            lockLabel.SetActive(false);
            costLabel.SetActive(false);
            unlockLabel.SetActive(true);
        }
        else
        {
            // With cost 1 the label reads "1".
            costTextTM.text = cost.ToString();
        }
    }

    /// <summary>
    /// Maps each type to its flag in game data. monkeytower has no case, so it returns false.
    /// </summary>
    public bool GetUnlockStateFromGameDelegate()
    {
        bool result = false;
        switch (unlockPowerButtonType)
        {
            case UnlockPowerButtonType.arrowrains:
                result = GameDelegate.instance.gameData.unlockDockPower2;
                break;
            case UnlockPowerButtonType.lightningsphere:
                result = GameDelegate.instance.gameData.unlockDockPower3;
                break;
            case UnlockPowerButtonType.healing:
                result = GameDelegate.instance.gameData.unlockHealing;
                break;
            case UnlockPowerButtonType.berserk:
                result = GameDelegate.instance.gameData.unlockBerserk;
                break;
            case UnlockPowerButtonType.teleport:
                result = GameDelegate.instance.gameData.unlockTeleport;
                break;
            case UnlockPowerButtonType.sagetower:
                result = GameDelegate.instance.gameData.unlockSageTower;
                break;
            case UnlockPowerButtonType.esseytower:
                result = GameDelegate.instance.gameData.unlockEsseyTower;
                break;
        }
        return result;
    }

    /// <summary>
    /// Mirrors GetUnlockStateFromGameDelegate flag for flag; for monkeytower nothing is written.
    /// </summary>
    public void UpdateUnlockStateToGameDelegate(bool value)
    {
        switch (unlockPowerButtonType)
        {
            case UnlockPowerButtonType.arrowrains:
                GameDelegate.instance.gameData.unlockDockPower2 = value;
                break;
            case UnlockPowerButtonType.lightningsphere:
                GameDelegate.instance.gameData.unlockDockPower3 = value;
                break;
            case UnlockPowerButtonType.healing:
                GameDelegate.instance.gameData.unlockHealing = value;
                break;
            case UnlockPowerButtonType.berserk:
                GameDelegate.instance.gameData.unlockBerserk = value;
                break;
            case UnlockPowerButtonType.teleport:
                GameDelegate.instance.gameData.unlockTeleport = value;
                break;
            case UnlockPowerButtonType.sagetower:
                GameDelegate.instance.gameData.unlockSageTower = value;
                break;
            case UnlockPowerButtonType.esseytower:
                GameDelegate.instance.gameData.unlockEsseyTower = value;
                break;
        }
    }

    /// <summary>
    /// Shows the selection image without changing buttonState or the labels.
    /// </summary>
    public void RevealSelection()
    {
        selectionImage.SetActive(true);
    }

    public void HideSelection()
    {
        selectionImage.SetActive(false);
    }

    public void HideDisableImage()
    {
        disableImage.SetActive(false);
    }
}
