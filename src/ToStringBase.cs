/*
 * Gives subclasses a reflection-based ToString that prints each field as "name : value" on its own
 * line and expands List<T> fields item by item. It covers fields declared on the runtime type,
 * then fields declared on its direct base type, without expanding lists for the latter.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

[Serializable]
public class ToStringBase
{
	public ToStringBase() { }
	
	public override string ToString()
	{
		Type type = this.GetType();
		// DeclaredOnly limits this to fields the runtime type itself declares, public or not,
		// instance or static.
		FieldInfo[] fields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
		
		string result = string.Empty;
		foreach (FieldInfo field in fields)
		{
			result += string.Format("{0} : {1}\n", field.Name, field.GetValue(this));
			
			// IList를 상속하는 녀석들 
			if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
			{
				object o = field.GetValue(this);
				IList list = o as IList;
				
				// A null list field has no items to print.
				if (list == null)
					continue;
				// Items are copied into an array and printed with an index, e.g. "  [0] item".
				int count = ((ICollection)list).Count;
				object[] array = new object[count];
				
				((ICollection)list).CopyTo(array, 0);
				
				for (int i = 0; i < count; i++)
				{
					result += string.Format("  [{0}] {1}\n", i, array[i].ToString());
				}
			}
		}
		
		// Climbs only one level; for a direct subclass, this reaches ToStringBase, which declares
		// no fields.
		type = type.BaseType;
		fields = type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
		foreach (FieldInfo field in fields)
		{
			result += string.Format("{0} : {1}\n", field.Name, field.GetValue(this));
		}
		
		return result;
	}
}
