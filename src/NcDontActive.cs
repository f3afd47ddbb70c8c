/*
 * Destroys its own GameObject in Awake, so the object is removed as soon as the component wakes.
 */
using UnityEngine;

public class NcDontActive : NcEffectBehaviour
{
	void Awake()
	{
		Destroy(gameObject);
	}

	void OnEnable()
	{

	}
}
