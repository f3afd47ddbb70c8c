/*
 * Moves this object and all its children onto the layer named in the inspector.
 */
using UnityEngine;

public class CustomLayer : MonoBehaviour
{
	public string layerName;

	void Start () {
		gameObject.layer = LayerMask.NameToLayer(layerName);
		NGUITools.SetChildLayer(transform, LayerMask.NameToLayer(layerName));
	}
}
