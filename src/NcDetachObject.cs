/*
 * Links a separate GameObject to an effect through Create, which adds this component to a parent
 * and stores the link. Recursive activation is passed on to the linked object, and speed changes
 * are passed on only when they are flagged as runtime. Both go through NsEffectManager.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
	public GameObject	m_LinkGameObject;

	public static NcDetachObject Create(GameObject parentObj, GameObject linkObject)
	{
		NcDetachObject tempCom = parentObj.AddComponent< NcDetachObject >();
		tempCom.m_LinkGameObject = linkObject;
		return tempCom;
	}

	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		if (bRuntime)
		{
			NsEffectManager.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
		}
	}

	public override void OnSetActiveRecursively(bool bActive)
	{
		if (m_LinkGameObject != null)
		{
			NsEffectManager.SetActiveRecursively(m_LinkGameObject, bActive);
		}
	}
}
