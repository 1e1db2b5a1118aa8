using UnityEngine;

/// <summary>
/// Holds the tower prefab and the drag preview sprite for a build button.
/// </summary>
public class TowerBtn : MonoBehaviour
{

    // References
    [SerializeField] GameObject towerObject;
    [SerializeField] Sprite dragSprite;

    // Use this for initialization
    void Start()
    {
    }

    public GameObject TowerObject
    {
        get { return towerObject; }
    }

    public Sprite DragSprite
    {
        get { return dragSprite; }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
