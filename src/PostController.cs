/*
 * Keeps the mail list in PostManager and converts it to UI data. Receiving one post, receiving all
 * and refreshing each store a callback and send a NetTask request, but only when network mode is
 * on; otherwise nothing happens and the callback is not called. Each success handler first updates
 * the inventory or post list from the server response and then calls its stored callback, while
 * failures only log and show an alert.
 */
using UnityEngine;
using RENLAVO.Util;

public class PostController{
	PostManager postManager = PostManager.Instance;
	InventoryManager inventoryManager = InventoryManager.Instance;

	/// <summary>
	/// One callback per request kind, overwritten on each call; overlapping requests of the same
	/// kind all end in the latest callback.
	/// </summary>
	System.Action OnPostChange = () => {};
	System.Action OnAllPostChange = () => {}; 
	System.Action OnRefreshChange = () =>{};

	public void SetPost(int productID, long uid = 0, long timeStamp = 0, int count = 0, int messageType = 0) {

		// The item table row for productID is attached to the post, along with count, uid, time
		// stamp and message type.
		RENLAVO.Table.ItemTableInfo itemTableInfo = RENLAVO.Table.ItemTableLoader.Instance.GetInfo(productID);
		PostData postData = new PostData (itemTableInfo, count, uid, timeStamp, messageType);
		postManager.SetPostItem (postData);

	}

	public int GetPostCount ()
	{
		// Counts every post currently held by PostManager.
		int postCount = postManager.GetPostDic ().Count;
		return postCount;
	}

	public System.Collections.Generic.Dictionary<long, PostUIData> GetPostUIDic()
	{
		// A new dictionary is built on each call, keyed by the same post uids as the manager's
		// dictionary, so changes to it do not reach PostManager.
		System.Collections.Generic.Dictionary<long, PostUIData> postUIData = new System.Collections.Generic.Dictionary<long, PostUIData> ();
		System.Collections.Generic.Dictionary<long, PostData> postDic = new System.Collections.Generic.Dictionary<long, PostData>();
		postDic= postManager.GetPostDic ();

		PostUIData tempPostData;
		foreach (System.Collections.Generic.KeyValuePair<long, PostData> postData in postDic) {
			tempPostData = new PostUIData (postData.Value);
			postUIData.Add (postData.Key, tempPostData);
		}
		return postUIData;
	}

	public void ReceivePost (PostUIData data, System.Action onChange)
	{
		OnPostChange = onChange;
		if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON) {
			TransferPostItemTask (data);
		}
	}

	public void ReceiveAllPost (System.Action onChange)
	{
		OnAllPostChange = onChange;
		if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON) {
			TransferAllPostItemTask ();
		}
	}

	public void RefreshPost (System.Action onChange)
	{
		OnRefreshChange = onChange;
		if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON) {
			RefreshPostTask ();
		}
	}

	public void TransferPostItemTask(PostUIData postData)
	{
		TransferredPostItemReqPacket reqPacket = new TransferredPostItemReqPacket ();
		TransferredPostItemReqData data = reqPacket.requestData;
		// The post is identified by its uid; the item ID is sent with it.
		data.uid = postData.Uid;
		data.itemId = postData.ItemIdNum;

		NetTask<TransferredPostItemReqPacket, TransferredPostItemResPacket> task = new NetTask<TransferredPostItemReqPacket, TransferredPostItemResPacket>();
		task.Request (reqPacket, OnSuccess, OnFail);
	}

	void OnSuccess (TransferredPostItemResPacket obj)
	{
		// The item is added with the server's ID, count and uid before the post is removed.
		inventoryManager.Add (obj.returnData.transferredPostItem.item_id, obj.returnData.transferredPostItem.item_count, obj.returnData.transferredPostItem.item_uid);
		// The post removed is the one named by the server's transferredPostItemUid.
		postManager.RemovePost (obj.returnData.transferredPostItemUid);
		OnPostChange ();
	}

	void OnFail (ResponseResult obj)
	{
		DDDebug.Log (obj);
		NetworkAlertPopUp.Create ("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
	}

	public void TransferAllPostItemTask()
	{
		DDDebug.Log ("TransferAllPostItemTask");
		TransferAllPostItemReqPacket reqPacket = new TransferAllPostItemReqPacket ();

		NetTask<TransferAllPostItemReqPacket, TransferAllPostItemResPacket> task = new NetTask<TransferAllPostItemReqPacket, TransferAllPostItemResPacket>();
		task.Request (reqPacket, OnPostAllSuccess, OnPostAllFail);
	}

	/// <summary>
	/// Adds every returned item, then clears the whole local post list, not just the posts that
	/// were returned.
	/// </summary>
	void OnPostAllSuccess (TransferAllPostItemResPacket obj)
	{
		for (int i = 0; i < obj.returnData.addedAssetDataGroup.Length; i++) {
			inventoryManager.Add (obj.returnData.addedAssetDataGroup [i].item_id, obj.returnData.addedAssetDataGroup [i].item_count, obj.returnData.addedAssetDataGroup [i].item_uid);
		}
		postManager.RemoveAllPost ();
		OnAllPostChange ();
	}

	void OnPostAllFail (ResponseResult obj)
	{
		DDDebug.Log (obj);
		NetworkAlertPopUp.Create ("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
	}

	public void RefreshPostTask()
	{
		RefreshPostReqPacket reqPacket = new RefreshPostReqPacket ();

		NetTask<RefreshPostReqPacket, RefreshPostResPacket> task = new NetTask<RefreshPostReqPacket, RefreshPostResPacket>();
		task.Request (reqPacket, OnRefreshPostSuccess, OnRefreshPostFail);
	}

	void OnRefreshPostSuccess (RefreshPostResPacket obj)
	{
		for (int i = 0; i < obj.returnData.newPostItemGroup.Length; i++) {
			// Each new post goes through SetPost, so its item data comes from the local item
			// table; remaining_timestamp is stored as the time stamp.
			SetPost (obj.returnData.newPostItemGroup [i].item_id, obj.returnData.newPostItemGroup[i].uid, obj.returnData.newPostItemGroup[i].remaining_timestamp, obj.returnData.newPostItemGroup[i].item_count, obj.returnData.newPostItemGroup[i].message_type);
		}

		// The field starts as a no-op; this check covers a caller that passed null to RefreshPost.
		if (OnRefreshChange != null) {
			OnRefreshChange ();
		}

		DDDebug.Log (obj);
	}

	void OnRefreshPostFail (ResponseResult obj)
	{
		DDDebug.Log (obj);
		NetworkAlertPopUp.Create ("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
	}
}
