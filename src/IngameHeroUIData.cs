/*
 * Copies a hero icon row's class, ID and part resource names for in-game use.
 */
using System.Collections.Generic;
using RENLAVO.Language;
using RENLAVO.Table;

public class IngameHeroUIData
{
	public HeroClassType heroClass;
	public int heroId;
	public List<string> resParts = new List<string>();
	
	public IngameHeroUIData(HeroIconTableInfo info)
	{
		heroClass = info.heroClass;
		heroId = info.idNum;
		resParts = info.partRes;
	}
}
