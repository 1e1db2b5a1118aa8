using UnityEngine;
using UnityEngine.Rendering;
// Dynamic depth sorting: the sorting order of the attached SortingGroup is offset by the object's vertical position,
// so objects lower in the scene render in front of objects higher up.
public class SpriteSortingGroup : MonoBehaviour 
{
	/// <summary>
	/// isStatic will be used for objects that don't move around in the game; their order is only set once on Start.
	/// </summary>
	public bool isStatic;

	/// <summary>
	/// Manages the particular sorting groups for each game object.
	/// </summary>
	SortingGroup sortingGroup;
	/// <summary>
	/// The base sorting group order. The vertical offset is applied relative to this number,
	/// so higher elements are rendered "deeper" in the scene.
	/// </summary>
	int sortingGroupOrder;
	/// <summary>
	/// The range factor. This number determines how strongly the vertical position changes the sorting order.
	/// </summary>
	public float rangeFactor = 100.0f;

	void Awake()
	{
		sortingGroup = GetComponent<SortingGroup>();
		// Read once before Start's first update, so each later update offsets from the authored
		// order instead of stacking. With base 0 and rangeFactor 100, y 1.5 gives order -150.
		sortingGroupOrder = sortingGroup.sortingOrder;
	}
	void Start()
	{
		UpdateSortingOrder();
	}
	/// <summary>
	/// Static objects keep the order set in Start. Others follow movement on every physics step.
	/// </summary>
	void FixedUpdate()
	{
		if (!isStatic)
		{
			UpdateSortingOrder();
		}
	}

	/// <summary>
	/// Updates the sorting order.
	/// </summary>
	void UpdateSortingOrder()
	{
		// The base order is cached in Awake, so the order is recalculated relative to it rather than from 0.
		sortingGroup.sortingOrder = sortingGroupOrder - (int)(transform.position.y * rangeFactor);
	}
}
