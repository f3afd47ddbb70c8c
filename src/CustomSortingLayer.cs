/*
 * On Awake, puts every renderer on this object and its children on one sorting layer and sorting
 * order.
 */
using UnityEngine;

public class CustomSortingLayer : MonoBehaviour
{
	public int sortingOrder = 0;
	public string sortingName = string.Empty;

	void Awake ()
    {
		foreach(var renderer in gameObject.GetComponentsInChildren<Renderer>())
		{
			renderer.sortingLayerName = sortingName;
			renderer.sortingOrder = sortingOrder;
		}
	}
}
