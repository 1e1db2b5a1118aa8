/*
 * Makes a clickable tower site whose mouse-release behaviour depends on builtSiteState. A normal
 * site opens the build panel, registers it with GameManager so HideAllPanels can close it, and
 * becomes pressed. A pressed site closes all panels, restores the attack-radius ring and goes back
 * to normal. An occupied site toggles the sell panel. Opening any panel first clears the active
 * god-power button.
 */
using UnityEngine;

public class BuildGround : MonoBehaviour
{
    // build panel
    public GameObject buildPanel;
    // sell panel
    public GameObject sellPanel;

    public GameObject addSignStick;

    private Vector3 defaultAttackRadiusSize;
    public GameObject attackRadius;

    private float selectedTowerCost;
    private GameObject selectedTower;

    [SerializeField]
    private BuiltSiteStates builtSiteState;

    public float SelectedTowerCost
    {
        get { return selectedTowerCost; }
        set { selectedTowerCost = value; }
    }

    public GameObject SelectedTower
    {
        get { return selectedTower; }
        set { selectedTower = value; }
    }

    public BuiltSiteStates BuiltSiteState
    {
        get { return builtSiteState; }
        set { builtSiteState = value; }
    }

    private void Start() {
        // Capturing the ring's scale in Start lets UpdateAttackRadiusRingToDefaultSize restore the
        // size the ring was given in the scene.
        defaultAttackRadiusSize = attackRadius.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// OnMouseUp fires only if this GameObject has a collider that receives the click.
    /// </summary>
    void OnMouseUp()
    {
        switch (builtSiteState)
        {
            case BuiltSiteStates.normal:
                GameManager.instance.HideAllPanels();
                GameManager.instance.activeGodPowerButton = null;
                buildPanel.SetActive(true);
                GameManager.instance.RegisterPanel(buildPanel);
                builtSiteState = BuiltSiteStates.pressed;
                break;
            case BuiltSiteStates.pressed:
                GameManager.instance.HideAllPanels();
                GameManager.instance.activeGodPowerButton = null;
                UpdateAttackRadiusRingToDefaultSize(); 
                builtSiteState = BuiltSiteStates.normal;
                break;
            case BuiltSiteStates.occupied:
                if (!sellPanel.activeSelf) {
                    GameManager.instance.HideAllPanels();
                    GameManager.instance.activeGodPowerButton = null;
                    sellPanel.SetActive(true);
                    GameManager.instance.RegisterPanel(sellPanel);
                }
                else {
                    // Closing the sell panel here only deactivates it; other panels and the
                    // god-power selection are left alone.
                    sellPanel.SetActive(false);
                }
                break;
        }

        AudioManager.instance.PlayButtonSelectSound();
    }

    public void UpdateAttackRadiusRing(float scale)
    {
        Vector3 size = attackRadius.transform.localScale;
        // Scales the ring's current size, so calls compound: 2 and then 1.5 gives 3 times the
        // default until the size is reset.
        attackRadius.transform.localScale = new Vector3(size.x*scale, size.y*scale, size.z*scale);
    }

    public void UpdateAttackRadiusRingToDefaultSize()
    {
        attackRadius.transform.localScale = defaultAttackRadiusSize;
    }
}
