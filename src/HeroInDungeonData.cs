/*
 * Read-only pair of a hero's table ID and unique ID, both fixed in the constructor.
 */
using System;

[Serializable]
public class HeroInDungeonData
{
    public HeroInDungeonData(int dungeonID, int heroID, long heroUID)
    {
        this.heroID = heroID;
        this.heroUID = heroUID;
    }

    private long heroUID;
    private int heroID;

    public long HeroUID
    {
        get { return heroUID; }
    }

    public int HeroID
    {
        get { return heroID; }
    }
}
