using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag-and-drop placement: a selected button shows a sprite following the mouse, and a click on a
/// free build site places the tower.
/// </summary>
public class TowerManager : Singleton<TowerManager> {

    TowerBtn towerBtnPressed;
    SpriteRenderer spriteRenderer;

    // Use this for initialization
	void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetMouseButtonDown(0)){
			Vector2 rayPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(rayPoint, Vector2.zero);
			// Sites are retagged BuiltSiteFull after building, so each takes one tower.
			if (hit.collider != null && hit.collider.tag == "BuiltSite") {
                placeTower(hit);
			}
		}
        if (spriteRenderer.enabled)
        {
            followMouse();
        }
	}

    void placeTower(RaycastHit2D hit)
    {
        // Clicks over UI are ignored so pressing a tower button does not also build.
        // A site tapped with no tower button chosen since the last placement only opens its own
        // panel.
        if (towerBtnPressed != null && !EventSystem.current.IsPointerOverGameObject())
        {
            GameObject newTower = Instantiate(towerBtnPressed.TowerObject);
            newTower.transform.position = hit.transform.position;
            hit.collider.tag = "BuiltSiteFull";
            disableDragSprite();
            towerBtnPressed = null;
        }
    }

    public void selectedTower(TowerBtn towerSelected)
    {
        towerBtnPressed = towerSelected;
        enableDragSprite(towerBtnPressed.DragSprite);
        Debug.Log("Btn pressed: " + towerSelected.gameObject.name);
    }
    
    public void followMouse()
    {
        Vector2 newPosition=Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = newPosition;
    }

    /*Dragging Towers*/
    public void enableDragSprite(Sprite sprite)
    {
        spriteRenderer.enabled = true;
        spriteRenderer.sprite = sprite;
    }

    public void disableDragSprite()
    {
        spriteRenderer.enabled = false;
    }
}
