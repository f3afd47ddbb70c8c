/*
 * Effect behaviour with empty Unity message handlers and no behaviour of its own.
 */
using UnityEngine;

public class EffectScriptSample : NcEffectBehaviour
{
	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	void FixedUpdate()
	{
	}

	public void LateUpdate()
	{
	}

	void OnDrawGizmos()
	{
	}
}
