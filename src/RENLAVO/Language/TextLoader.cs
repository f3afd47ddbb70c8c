namespace RENLAVO.Language
{
	using UnityEngine;
	using System.Collections.Generic;

	/// <summary>
	/// 언어별 텍스트 로더
	/// </summary>
	public static class TextLoader  
	{
		/// <summary>
		/// 언어별 텍스트
		/// </summary>
		private static string language = PlayerOption.GetOption (PlayerOption.Option.Lang);

		public static string Language
		{
			get{ return language; }
			set{
				// Setting the same language again does not reload the table.
				if(language != value)
				{
					language = value;
					LoadCSVTable();
				}
			}
		}
		private static Dictionary<string, string> m_DicInfo = null;

		public static void LoadCSVTable()
		{
			m_DicInfo = new Dictionary<string, string>();

			// The table file name comes from the language option, for example "Script/tb_text_"
			// plus the language code.
			var asset = DDResource.LoadTable ("Script/tb_text_" + language);
			var tableList = asset.Split ('\n');

			for (int i = 0; i < tableList.Length; ++i) {
				try {
					// Only the first comma splits a row, so the text may itself contain commas;
					// "a,b,c" gives key "a" and text "b,c".
					var focusedChar = tableList [i].IndexOf (',');
					var secondChar = tableList[i].Length;
					var splitList = new string[]{ tableList[i].Substring (0, focusedChar), tableList [i].Substring (focusedChar + 1, secondChar - focusedChar - 1)};
					m_DicInfo.Add (splitList[0], splitList [1]);             
				} catch (System.Exception) {
					DDDebug.LogError( tableList[i]);
				}
			}
		}

		/// <summary>
		/// 지정된 언어의 텍스트 반환, 테이블에 없으면 key 반환
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="key">Key.</param>
		public static string GetText(string key)
		{
			return GetText(key, key);
		}

		/// <summary>
		/// defualt 텍스트 반환. m_DicInfo가 비어있을 시에 국가별 텍스트를 로드함
		/// </summary>
		/// <returns>The text.</returns>
		/// <param name="key">Key.</param>
		/// <param name="defaultStr">Default string.</param>
		public static string GetText(string key, string defaultStr)
		{
			// The table is loaded lazily on the first lookup.
			if (m_DicInfo == null) 
				LoadCSVTable ();
			
			var value = string.Empty;
			m_DicInfo.TryGetValue (key, out value);

			// An empty translation counts as missing and falls back to defaultStr.
			return !string.IsNullOrEmpty(value) ? value : defaultStr;
		}
	}	
}
