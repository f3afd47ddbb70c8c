/*
 * Puts every SpriteRenderer under this object on the "Player" sorting layer with order 1 +
 * m_Layer; m_Layer -3 gives order -2.
 */
using UnityEngine;

public class EffectLayer : MonoBehaviour
{
	[Range(-10f, 10f)]
	public int m_Layer;
	
	public void Show(int targetRenderQ)
	{
		SpriteRenderer[] renderers = transform.GetComponentsInChildren<SpriteRenderer>();
		for(int i = 0; i < renderers.Length; ++i)
		{
			renderers[i].sortingLayerName = "Player";
			renderers[i].sortingOrder = 1 + m_Layer;
		}
	}
}
