/*
 * Mirrors the sprite on each enable to match the root's horizontal flip, and can deactivate its
 * own object.
 */
using UnityEngine;

public class SpriteOnoFX : MonoBehaviour {

	public SpriteRenderer spriteRenderer;

	void OnEnable()
	{
		FlipSprite();
	}

	void OnDisable()
	{
	}

	public void FlipSprite()
	{
		// Only the root's own local x scale counts; a negative value flips, while zero or positive
		// clears the flip.
		if (transform.root.localScale.x < 0)
		{
			spriteRenderer.flipX = true;
		}
		else
		{
			spriteRenderer.flipX = false;
		}
	}

	public void HideSelf()
	{
		gameObject.SetActive(false);
	}
}
