/*
 * Applies the configured sorting layer name and order to the MeshRenderer on this object in Awake.
 */
using UnityEngine;

public class SortingLayerExposer : MonoBehaviour
{
	public string SortingLayerName = "GameObject_UI";
	public int SortingOrder = 2;
	void Awake(){
		gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
		gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
	}
}
