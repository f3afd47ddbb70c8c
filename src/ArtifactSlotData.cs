/*
 * Plain mutable record for one artifact slot: its number, open and equipped flags, slot type and
 * the ArtifactData placed in it, all assigned from outside through properties.
 */
using System;
using UnityEngine;

[Serializable]
public class ArtifactSlotData
{
    private long artifactUid;
    private bool isOpen;
    private bool isEquip;
    private int slotNum;
    /// <summary>
    /// Stays null until Data is assigned, and nothing here ties it to the IsEquip flag.
    /// </summary>
    private ArtifactData artifactData;
    /// <summary>
    /// A new slot reports CLOSESLOT until SlotType is assigned.
    /// </summary>
    private ArtifactSlotType slotType = ArtifactSlotType.CLOSESLOT;
    public ArtifactSlotData()
    {
    }
    public int SlotNum
    {
        get { return slotNum; }
        set { slotNum = value; }
    }
    public long ArtifactUID
    {
        get { return artifactUid; }
    }
    public bool IsOpen
    {
        get { return isOpen; }
        set { isOpen = value; }
    }
    public bool IsEquip
    {
        get { return isEquip; }
        set { isEquip = value; }
    }
    public ArtifactData Data
    {
        get { return artifactData; } 
        set { artifactData = value; }
    }
    public ArtifactSlotType SlotType
    {
        get { return slotType; }
        set { slotType = value; }
    }
}
