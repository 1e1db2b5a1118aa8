/*
 * A build-panel button for one tower type, or a close button. At start it reads its unlock flag
 * from saved data and removes the lock label when unlocked. On release, an unlocked tower button
 * builds when the current power-up covers the prefab's cost: it subtracts that cost and records
 * the tower, its cost and a range ring on the parent build ground. In every other case the ground
 * returns to normal. Each release then hides the panel.
 */
using UnityEngine;

public class TowerButton : MonoBehaviour
{

    // Unlock Status Logic
    public bool isUnlock = false;
    public bool isClosePanelButton = false;
    public UnlockPowerButtonType unlockPowerButtonType;
    public bool GetUnlockStateFromGameDelegate()
    {
        bool unlockState = false;
        // Any type other than these three leaves the result false, so that button stays locked.
        switch (unlockPowerButtonType)
        {
            case UnlockPowerButtonType.monkeytower:
                unlockState = GameDelegate.instance.gameData.unlockMonkeyTower;
                break;
            case UnlockPowerButtonType.sagetower:
                unlockState = GameDelegate.instance.gameData.unlockSageTower;
                break;
            case UnlockPowerButtonType.esseytower:
                unlockState = GameDelegate.instance.gameData.unlockEsseyTower;
                break;
        }

        return unlockState;
    }
    public bool IsUnlock { get { return isUnlock; }}

    // Game logic
    [SerializeField] GameObject towerPrefab;
    public Transform parentBuildGroundTransform;
    private GameObject currentTowerObject;
    private AnimatedTower towerScript;
    public GameObject unlockLabel;

    // Animator
    [SerializeField] private Animator powerUpAnim;

    // Use this for initialization
    void Start()
    {
        if (!isClosePanelButton)
        {
            // Close buttons skip this, so towerScript stays null for them; OnMouseUp reads it only
            // when isClosePanelButton is false.
            towerScript = towerPrefab.GetComponent<AnimatedTower>();
        }

        this.isUnlock = GetUnlockStateFromGameDelegate();
        if (isUnlock)
        {
            Destroy(unlockLabel);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseUp()
    {
        // After the btn is revealed
        if (!isClosePanelButton && isUnlock)
        {
            // Sufficient powerlevel for tower
            if (GameManager.instance.CurrentPowerUp >= towerScript.TowerBuiltCost)
            {
                PlaceTowers();
                AudioManager.instance.PlayTowerButtonBuildSound();
            }
            // Insufficient powerlevel for tower
            else
            {
                // With too little power the button buzzes and the build ground goes back to
                // normal, and nothing is built.
                powerUpAnim.SetTrigger("Buzz");
                BuildGround parentBuildGround = GetComponentInParent<BuildGround>();
                parentBuildGround.BuiltSiteState = BuiltSiteStates.normal;
                AudioManager.instance.PlayBuzzSound();
            }
        }
        else
        {
            BuildGround parentBuildGround = GetComponentInParent<BuildGround>();
            parentBuildGround.BuiltSiteState = BuiltSiteStates.normal;
            AudioManager.instance.PlayButtonSelectSound();
        }

        HidePanelParent();
    }

    private void PlaceTowers()
    {
        currentTowerObject = Instantiate(towerPrefab);
        // The new tower takes the build ground's position, and the ground's tag is then marked
        // full.
        currentTowerObject.transform.position = parentBuildGroundTransform.position;

        // Update ui
        parentBuildGroundTransform.tag = "BuiltSiteFull";
        AnimatedTower builtTower = currentTowerObject.GetComponent<AnimatedTower>();
        // The ground gets the built instance's cost and radius, while the subtraction below uses
        // the prefab's cost.
        UpdateSelectedTowerToBuildGround(currentTowerObject, builtTower.TowerBuiltCost, builtTower.currentTowerLevel.AttackRadius);
        GameManager.instance.SubstractPowerUp(towerScript.TowerBuiltCost);
    }

    // Method
    // Tool: Handle panel and btn controller
    private void HidePanelParent()
    {
        // Deactivating the parent hides the whole panel, so every button on it vanishes together.
        GameObject parent = transform.parent.gameObject;
        parent.SetActive(false);
    }

    private void UpdateSelectedTowerToBuildGround(GameObject selectedTower, float cost, float attackRange)
    {
        BuildGround buildGround = GetComponentInParent<BuildGround>();
        buildGround.SelectedTowerCost = cost;
        buildGround.SelectedTower = selectedTower;
        // The ring is given the diameter: an attack radius of 3 gives 6.
        buildGround.UpdateAttackRadiusRing(attackRange * 2);
        buildGround.addSignStick.SetActive(false);
        buildGround.BuiltSiteState = BuiltSiteStates.occupied;
    }
}
