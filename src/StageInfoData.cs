/*
 * Plain serializable records for a stage layout: an asset name, three tile lists, monster settings
 * and two waypoint lists, each list starting empty. MonsterInfo carries a position, delay, hide
 * and respawn timing, an attack point, drawing flags and a list of MoveElement steps.
 * WayPointInfo, HeroWayPointInfo and TileInfo share one shape: a name, a position and a tag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class StageInfoData {
    public string DungeonAsset;

	public List<TileInfo> BackTiles = new List<TileInfo>();
	public List<TileInfo> WallTiles = new List<TileInfo>();
	public List<TileInfo> EffectTiles = new List<TileInfo>();
    public List<MonsterInfo> Monsters = new List<MonsterInfo>();
    public List<WayPointInfo> WayPoints = new List<WayPointInfo>();
    public List<HeroWayPointInfo> HeroWayPoints = new List<HeroWayPointInfo>();
}

[System.Serializable]
public class MonsterInfo
{
    public string name;
    public float x;
    public float y;
    public float z;
    public float delayTime;
    public float hideTime;
    public float delaytimemin;
    public float delaytimemax;
    public float respawntime;
    public int attackPoint;

    public bool drawLine;
    public bool drawStopPoint;

    public bool randomdelaytimeon;
    public bool respawnon;

    /// <summary>
    /// Unlike the lists in StageInfoData, this list has no initializer here.
    /// </summary>
    public List<MoveElement> moveelementarray;
}

[System.Serializable]
public class WayPointInfo
{
    public string name;
    public float x;
    public float y;
    public float z;
    public string tag;
}

[System.Serializable]
public class HeroWayPointInfo
{
    public string name;
    public float x;
    public float y;
    public float z;
    public string tag;
}

[System.Serializable]
public class TileInfo
{
    public string name;
    public float x;
    public float y;
    public float z;
    public string tag;
}
