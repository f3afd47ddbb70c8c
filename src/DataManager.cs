using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System;

/// <summary>
/// 게임에서 객체가 가지고있는 데이터를 관리하는 데이터
/// </summary>
[Serializable]
public class DataManager<T> where T : class, new()
{
	protected DataManager()
	{
		Initialize ();
	}

	protected static T instance = default(T);
	
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				// Deserialize always builds a new instance; no file is ever read.
				instance = Deserialize ();
			}
			return instance;
		}
	}

	/// <summary>
	/// 파일의 경로
	/// </summary>
	/// <value>The file path.</value>
	protected static string filePath
	{
		// The file path is per type: persistentDataPath plus the full type name.
		get
		{ return Application.persistentDataPath + "/" + typeof(T).ToString (); }
	}	
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public virtual void Initialize()
	{

	}
	

	protected void Serialize()
	{
	}

	/// <summary>
	/// 새 인스턴스를 생성합니다.
	/// </summary>
	/// <returns>The instance.</returns>
	protected static T Deserialize ()
	{
		T instance = default(T);

		if (instance == null)
		{
			instance = new T ();
		}
		
		return instance;
	}

    /// <summary>
    /// Removes the file.
    /// </summary>
    public static void RemoveFile ()
	{
		if (File.Exists (filePath))
		{
			try
			{
				File.Delete (filePath);
			}
			catch (IOException e)
			{
				// Only IOException is caught; other exceptions, such as access-denied errors,
				// propagate to the caller.
				DDDebug.Log (e.Message);
			}
		}
	}
}
