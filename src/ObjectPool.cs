/*
 * Reuses instances of a prefab instead of creating and destroying them. Idle components wait on
 * m_PoolStack under a dedicated root object. GetObject pops one, calls OnActive and records it in
 * m_UsedList, and ReleaseObject or CollectionAll undo that through OnDeactivate. When the stack is
 * empty, the pool grows by m_PrepareSize instances at a time until m_MaxSize stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool<T>
where T : MonoBehaviour , ObjectPoolData
{
	public Stack<T>		m_PoolStack { get; private set; }

	public Transform		m_ManageTransform { get; set; }
	public GameObject		m_ManagedObject { get; set; }
	
	/// <summary>
	/// Counts every instance the pool has tried to create, including ones destroyed for lacking T.
	/// </summary>
	public int				m_ExtendSize { get; set; }
	public int				m_PrepareSize { get; set; }
	public int				m_MaxSize { get; set; }
	
	List<T> m_UsedList = new List<T>();

	public ObjectPool(GameObject obj, Transform parent, int prepareSize = 5, int maxSize = 40)
	{ 
		m_ExtendSize = 0;
		m_PrepareSize = prepareSize;		
		m_MaxSize = maxSize;

		GameObject poolRoot = new GameObject();
		poolRoot.name = "ObjectPool_" + obj.name;
		
		m_ManageTransform = poolRoot.transform;
		m_ManageTransform.parent = parent;
		m_ManageTransform.localScale = Vector3.one;
		m_ManageTransform.position = Vector3.zero;

		m_PoolStack = new Stack<T>();

		m_ManagedObject = obj;

		ExtendPool();
	}

	public T GetObject()
	{
		T component = null;
		if (m_PoolStack.Count < 1)
		{
			// Returns null once the pool has hit its cap, so callers must check the result.
			if (ExtendPool() == false)	return null;
		}

		component = m_PoolStack.Pop();
		component.OnActive();

		m_UsedList.Add(component);
		return component;
	}

	public void ReleaseObject(T obj)
	{
		obj.OnDeactivate();
		
		// Nothing checks for duplicates, so release each object only once per GetObject.
		m_PoolStack.Push(obj);

		m_UsedList.Remove(obj);
	}

	bool ExtendPool()
	{
		// With the defaults 5 and 40, the count goes 5, 10 and so on up to 40 over eight
		// extensions, and the ninth call is refused.
		if (m_MaxSize <= m_ExtendSize)
		{
			DDDebug.LogError("Object Pool is Full~~!!");
			return false;
		}

		m_ExtendSize += m_PrepareSize;
		for (int cnt = 0; cnt < m_PrepareSize; cnt++)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(m_ManagedObject);
			T component = obj.GetComponent<T>();

			if (obj != null && component != null)
			{
				Transform poolTrans = obj.transform;

				poolTrans.parent = m_ManageTransform;
				poolTrans.localPosition = Vector3.zero;
				poolTrans.localRotation = Quaternion.identity;
				poolTrans.localScale = Vector3.one;

				obj.layer = m_ManagedObject.gameObject.layer;

				obj.SetActive(false);

				m_PoolStack.Push(component);
			}
			else
			{
				Object.Destroy(obj);
			}
		}

		return true;
	}

	public void Clear()
	{
		// Only idle instances are destroyed; objects still listed in m_UsedList are left in place.
		while (m_PoolStack.Count > 0)
		{
			Object.Destroy(m_PoolStack.Pop().gameObject);
		}
	}

	public void CollectionAll()
	{
		for (int cnt = 0; cnt < m_UsedList.Count; cnt++)
		{
			T obj = m_UsedList[cnt];
			obj.OnDeactivate();
			
			m_PoolStack.Push(obj);
		}

		m_UsedList.Clear();
	}

}
