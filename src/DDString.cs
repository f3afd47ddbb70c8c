using UnityEngine;
using System;

/// <summary>
/// Language Text의 Key값에 입력할 텍스트를 지정합니다.
/// </summary>
public class DDString : IParsable
{
	private string key;
	private string value;
	
	public DDString()
	{
		key = string.Empty;
		value = string.Empty;
	}
	
	public DDString( string left, string right)
	{
		key = left;
		value = right;
	}
	
	public DDString( string left )
	{
		key = left;
		// The value is looked up once, here, and stays fixed if the language changes later.
		value = RENLAVO.Language.TextLoader.GetText(key);
	}
	
	public override string ToString ()
	{
		return value;
	}
	
	#region Object Override
	/// <summary>
	/// Compares the value with obj, or with obj's value when obj is a DDString, so a DDString also equals a plain string with the same text.
	/// </summary>
	public override bool Equals (object obj)
	{
		DDString other = obj as DDString;
		if (other != null)
			return value.Equals (other.value);
		return value.Equals (obj);
	}
	
	public override int GetHashCode ()
	{
		return value.GetHashCode();
	}
	#endregion
	
	#region IParsable override
	/// <summary>
	/// Takes exactly one column, the key, and reports 1 used column to TableInfo.
	/// </summary>
	public int Parse( string[] text ) {
		key = text[0];
		value = RENLAVO.Language.TextLoader.GetText(key);
		return 1;
	}
	#endregion
	
	
}
