/*
 * Shrinks a health bar along x in proportion to remaining health and turns it red once health is
 * at or below a third of the maximum.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

    private float originalScale;
    [SerializeField]
    private SpriteRenderer sprite;

    private bool colorChanged = false;

	void Awake () {

        // Read in Awake so the full-width scale is known before any update shrinks it.
        originalScale = gameObject.transform.localScale.x;

	}

    void Start () {

        // Replaces any sprite set in the inspector with this object's own SpriteRenderer.
        sprite = GetComponent<SpriteRenderer> ();

    }
	
    public void UpdateHealthBar (float currentHealth, float maxHealth) {

        Vector3 healthBarScale = gameObject.transform.localScale;
        // With 30 of 90 health and an original x scale of 2, the bar becomes 0.667 wide; 30 is
        // also at most 30, so it turns red.
        healthBarScale.x = (currentHealth / maxHealth) * originalScale;
        gameObject.transform.localScale = healthBarScale;

        // set health point color to red if less or equal than 1/3 max health
        if(!colorChanged && currentHealth <= maxHealth/3 ){
            SetHealthBarColor (Color.red);
            colorChanged = true;
        }

    }

    public void HideHealthBar () {

        transform.gameObject.SetActive (false);

    }

    public void SetHealthBarColor (Color color) {

        if (sprite != null) {

            sprite.color = color;

        }

    }

}
