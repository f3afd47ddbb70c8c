/*
 * Reads and writes INI-style text as a map from section name to key to value. Load replaces
 * everything from a file and remembers its path for Save, while Parse merges text into the current
 * map without clearing it. Keys found before any section header go to "Root". Values can be read
 * by section name, or by an enum member whose type name is the section and whose member name is
 * the key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class IniParser
{
	private string m_Path;
	private Dictionary<string, Dictionary<string, string>> m_Section;
	
	public IniParser()
	{
		m_Section = new Dictionary<string, Dictionary<string, string>>();
		m_Section.Add("Root", new Dictionary<string, string>());
	}
	
	public Dictionary<string, string> this[string key]
	{
		get { return m_Section[key]; }
	}
	
	public string this[System.Enum key]
	{
		get
		{
			// For example, enum Net member Port reads section "Net", key "Port".
			string section = key.GetType().Name;
			if (!m_Section.ContainsKey(section))
				throw (new Exception(string.Format("{0} 이 없습니다.", section)));
			if (!m_Section[section].ContainsKey(key.ToString()))
				throw (new Exception(string.Format("{0}.{1} 이 없습니다.", section, key.ToString())));
			return m_Section[section][key.ToString()];
		}
	}
	
	public Dictionary<string, Dictionary<string, string>> Sections
	{
		get { return m_Section; }
	}

	public void Load(string filePath)
	{
		if (File.Exists(filePath) == true)
		{
			m_Path = filePath;
			try
			{
				// Clearing also drops the constructor's Root section, so it comes back only if the
				// file has keys before its first header.
				m_Section.Clear();
				Parse(File.ReadAllText(filePath));
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		else
			throw new FileNotFoundException("Unable to locate " + filePath);
	}

	public void Parse(string inistring)
	{
		string line = null;
		string section = null;
		string[] keyValue;
		System.IO.StringReader reader = new System.IO.StringReader(inistring);

		line = reader.ReadLine();
		while (line != null)
		{
			line = line.Trim();
			if (line != string.Empty)
			{
				// "[Main]" switches the current section to "Main"; only the brackets are removed,
				// so "[ Main ]" gives " Main ".
				if (line.StartsWith("[") && line.EndsWith("]"))
					section = line.Substring(1, line.Length - 2); // Change current section
				else
				{
					// A limit of 2 splits at the first '=' only, so "url=a=b" keeps "a=b" as the
					// value.
					keyValue = line.Split(new char[] { '=' }, 2);
					if (section == null)
						section = "Root";
					
					string key = keyValue[0].Trim();
					// Any key containing ';' skips the line, which covers whole-line comments such
					// as "; note=x".
					if (key.Contains(";")) // 주석은 제외
					{
						line = reader.ReadLine();
						continue;
					}
					
					// Sections are created only when they receive a key, so a header with no keys
					// leaves no entry.
					if (m_Section.ContainsKey(section) == false)
						m_Section.Add(section, new Dictionary<string, string>());
					
					string value = keyValue[1].Trim();
					// Text after the first ';' is dropped, e.g. "5 ; fast" becomes "5".
					value = value.Split(new char[] { ';' })[0]; // 같은 라인에 주석처리 있는 부분 제외
					value = value.Trim();
					
					// A repeated key keeps the last value seen.
					if (m_Section[section].ContainsKey(key))
						m_Section[section][key] = value;
					else
						m_Section[section].Add(key, value);
				}
			}
			line = reader.ReadLine();
		}
	}

	public bool ContainsSection(string Section)
	{
		return m_Section.ContainsKey(Section);
	}

	public string[] EnumSection(string sectionName)
	{
		List<string> list = new System.Collections.Generic.List<string>(m_Section.Keys);
		return list.ToArray();
	}

	public void Save()
	{
		SaveSettings(m_Path);
	}

	public void SaveSettings(string newFilePath)
	{
		StringBuilder sb = new StringBuilder();
		
		foreach (string section in m_Section.Keys)
		{
			// Every section gets a header, Root included, so reloading the file puts the former
			// Root keys under a section named "Root".
			sb.AppendLine("[" + section + "]");
			foreach (string key in m_Section[section].Keys)
			{
				sb.AppendLine(key + "=" + m_Section[section][key]);
			}
			
			sb.AppendLine();
		}
		
		try
		{
			TextWriter tw = new StreamWriter(newFilePath);
			tw.Write(sb.ToString());
			tw.Close();
		}
		catch (Exception e)
		{
			throw e;
		}
	}
}
