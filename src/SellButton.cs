/*
 * On click, sells the tower on the parent BuildGround, then hides this button's parent panel and
 * shows addSignStick again.
 */
using UnityEngine;

public class SellButton : MonoBehaviour
{
    [SerializeField] private GameObject addSignStick;
    [SerializeField] private GameObject attackRadius;
    private GameObject selectedTower;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseUp()
    {
        Debug.Log("sell button click!");
        cashOutCurrentTower();
        HidePanelParent();
    }

    void cashOutCurrentTower()
    {
		// The site is tagged back to BuiltSite and reset to normal, the tower is destroyed, and
		// half its cost is added back; for example, a cost of 150 returns 75.
		BuildGround buildGround = GetComponentInParent<BuildGround>();
        buildGround.gameObject.tag = "BuiltSite";
        buildGround.BuiltSiteState = BuiltSiteStates.normal;
        Destroy(buildGround.SelectedTower);
        GameManager.instance.AddUpPowerUp(buildGround.SelectedTowerCost / 2f);
        buildGround.UpdateAttackRadiusRingToDefaultSize();
        AudioManager.instance.PlayTowerSellSound();

    }

    // Disable parent
    void HidePanelParent() {
		GameObject parent = transform.parent.gameObject;
		parent.SetActive(false);
        addSignStick.SetActive(true);
    }
}
