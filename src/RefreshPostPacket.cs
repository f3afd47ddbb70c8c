/*
 * Holds the RefreshPost reply, which lists only newly arrived post items.
 */
using JsonFx.Json;

public class RefreshPostResData
{
    public PostNetData[] newPostItemGroup;
}

#region Packet
public class RefreshPostResPacket : ResponsePacket
{
    public RefreshPostResData returnData;
}
#endregion
