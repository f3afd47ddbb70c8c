using UnityEngine;
using RENLAVO.Language;

/// <summary>
/// One mail entry in PostView: the item's icon, name and count, and a button that receives it.
/// </summary>
public class PostSlot : MonoBehaviour
{
    public UISprite itemSprite;
    public UILabel nameLabel;
    public UILabel countLabel;
    public UIButton receiveButton;

    private PostUIData postData;
    private System.Action<PostUIData> onReceive = (post) => { };

    private void Awake()
    {
        receiveButton.onClick.Add(new EventDelegate(OnReceive));
    }

    /// <summary>
    /// Called for every showing, since slots come back from the pool with the last post's data.
    /// </summary>
    public void SetInfo(PostUIData data, System.Action<PostUIData> receive)
    {
        postData = data;
        onReceive = receive;

        itemSprite.spriteName = data.ResName;
        // ProductName is the item table's text key.
        nameLabel.text = TextLoader.GetText(data.ProductName);
        countLabel.text = data.ItemCount.ToString();
        receiveButton.isEnabled = true;
    }

    private void OnReceive()
    {
        // Disabled so a second tap doesn't ask for the same post again.
        receiveButton.isEnabled = false;
        onReceive(postData);
    }
}
