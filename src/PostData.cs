/*
 * One post entry holding an item ID and count, a uid, an insert timestamp, a message type, a
 * display name and an icon resource name. The constructor copies these from the item table row and
 * its arguments, then picks the icon. Item IDs that match a listed TypeCurrency value get a fixed
 * resource name; all others use the table's own resource name.
 */
using UnityEngine;

[System.Serializable]
public class PostData : ToStringBase
{
    public PostData(global::RENLAVO.Table.ItemTableInfo info, int count, long uid, long timeStamp, int messageType)
    {
        this.uid = uid;
        this.insert_timestamp = timeStamp;
        this.item_id = info.IDNum;
        this.item_count = count;
        this.productName = info.strItemNameKr;

        this.message_type = messageType;

        // The item ID is cast to TypeCurrency, so only IDs equal to the listed enum values get the
        // fixed post icons.
        switch ((TypeCurrency)info.IDNum)
        {
            case TypeCurrency.Gold:
                resName = "post_gold1";
                break;
            case TypeCurrency.Heart:
                resName = "post_heart";
                break;
            case TypeCurrency.Crystal:
                resName = "post_Cry1";
                break;
            case TypeCurrency.Potion:
                resName = "post_Po1";
                break;
            case TypeCurrency.ThombTicket:
                resName = "post_map";
                break;
            case TypeCurrency.ArtifactTicket:
                resName = "icon_GetA";
                break;
            default:
                // Any other item ID falls back to strResName from the table row.
                resName = info.strResName;
                break;
        }
    }

    #region Private Fields
    private long uid;
    private int item_id;
    private int item_count;
    private long insert_timestamp;
    private string resName;
    private string productName;
    private int message_type;
    #endregion

    #region Public Properties

    public long Uid
    {
        get { return uid; }
    }

    public int ItemId
    {
        get { return item_id; }
    }

    public int ItemCount
    {
        get { return item_count; }
    }

    public long TimeStamp
    {
        get { return insert_timestamp; }
    }

    public string ResName
    {
        get { return resName; }
    }

    public string ProductName
    {
        get { return productName; }
    }

    public int MessageType
    {
        get { return message_type; }
    }
    #endregion
}
