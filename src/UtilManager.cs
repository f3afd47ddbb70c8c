/*
 * Small helpers: a lazily created singleton, the current Unix time in seconds, and saving or
 * reading one object as a JSON text file in a platform-specific writable folder. Save and load
 * both resolve the file through pathForDocumentsFile. A file written with CreateJsonFile is
 * therefore read back by LoadJsonFile under the same name.
 */
using System;
using System.IO;
using JsonFx.Json;
using UnityEngine;
using RENLAVO.Table;

public class UtilManager
{
	#region <Static Instance>

	private UtilManager() {}
	
	private static UtilManager instanceRef = null;

	public static UtilManager Instance
	{
		get
		{
			if (instanceRef == null)
			{
				instanceRef = new UtilManager();
			}
			return instanceRef;
		}
	}

	#endregion


	#region < CurrentTime 유닉스 시간 >

	public static int GetCurrentTime()
	{
		// unix time(Epoch) since January 1, 1970 (midnight UTC/GMT)
		System.DateTime refDate = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// The int cast drops fractional seconds.
		int gap = (int)(System.DateTime.UtcNow - refDate).TotalSeconds;

		return gap;
	}

	#endregion

	#region <Json Write/ Read 핸들링 메소드>

	public void CreateJsonFilePath(string strPath, string strFileName, object objValue)
	{		
		string path = pathForDocumentsFile(strFileName);

		string jsonString = JsonWriter.Serialize(objValue);

		// FileMode.Create truncates an existing file, so each save replaces the previous contents.
		FileStream fileStream = new FileStream(path, FileMode.Create);
		StreamWriter sw = new StreamWriter(fileStream, System.Text.Encoding.UTF8);

		sw.WriteLine(jsonString);
		sw.Flush();
		sw.Close();
	}

	public void CreateJsonFile(string strFileName, object objValue)
	{
		CreateJsonFilePath("Script", strFileName, objValue);
	}

	public string LoadJsonFile(string strPath, string strFileName)
	{
		string returnStr = string.Empty;

		string path = pathForDocumentsFile(strFileName);

		// FileMode.Open throws when the file does not exist.
		FileStream fileStream = new FileStream(path, FileMode.Open);
		StreamReader sr = new StreamReader(fileStream, System.Text.Encoding.UTF8);

		if (sr != null)
		{
			// Only the first line is read, which holds the whole document only while the
			// serialized JSON contains no line breaks.
			returnStr = sr.ReadLine();
		}

		sr.Close();
		fileStream.Close();

		return returnStr;
	}

	public string LoadJsonFile(string strFileName)
	{
		return LoadJsonFile("Script", strFileName);
	}
	#endregion

	#region <기본 경로 메소드>

	public string pathForDocumentsFile(string filename)
	{
		string temp;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iOS, the last five characters of dataPath and then its final path segment are cut
			// off, and Documents is appended to what remains.
			temp = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			temp = temp.Substring(0, temp.LastIndexOf('/'));
			return Path.Combine(Path.Combine(temp, "Documents"), filename);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			string path = Application.persistentDataPath;
			// Keeps the parent of persistentDataPath, so "/x/y/files" becomes "/x/y", and the file
			// is placed there.
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		}
		else
		{
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
		}
	}
	#endregion
}
