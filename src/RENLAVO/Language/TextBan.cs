/*
 * Loads a banned-word list with one entry per CRLF-separated line. Check reports whether the
 * lowercased input contains any entry, after that entry is itself lowercased and stripped of
 * spaces.
 */
namespace RENLAVO.Language
{
	using UnityEngine;

	public class TextBan  
	{
		readonly string[] assetText;

		public TextBan()
		{
			var textAsset = DDResource.LoadTable ("Script/tb_ban");
			assetText = textAsset.Split( new []{"\r\n"}, System.StringSplitOptions.RemoveEmptyEntries);
		}
		
		public bool Check(string text)
		{
			var _text = text.ToLower ();
			for (int i = 0; i < assetText.Length; ++i) 
			{
				if( _text.Contains(assetText[i].ToLower().Replace (" ", string.Empty)))	// 금칙어가 있을 경우
				{
					return true;
				}
			}
			return false;
		}
	}
}
