/*
 * Data-less item that ItemFactory returns for category None or ID 0.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class EmptyItemData : ItemData
{
    public EmptyItemData() { }
}
