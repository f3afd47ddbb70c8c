using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mailbox popup. It lists the posts PostManager holds, one PostSlot each, receives one post or
/// all of them into the inventory, and asks the server for new mail each time it is shown. When the
/// box is empty it calls OnNewHide so the town hides its new-mail marker.
/// </summary>
public class PostView : MonoPopupBehaviour
{
    public UIGrid gridView;
    public UIScrollView scrollView;
    public UIButton receiveAllButton;

    /// <summary>
    /// Set by the opener after Create; a no-op until then.
    /// </summary>
    public System.Action OnNewHide = () => { };

    private PostController postController;

    protected override void Awake()
    {
        base.Awake();
        postController = new PostController();
        receiveAllButton.onClick.Add(new EventDelegate(OnReceiveAll));
    }

    /// <summary>
    /// Shows the mail already known at once, then again when the server's new mail has arrived
    /// (network mode only).
    /// </summary>
    public override void Start()
    {
        RefreshList();
        postController.RefreshPost(RefreshList);
    }

    private void RefreshList()
    {
        DDResource.DestroyChildren(gridView.transform);

        Dictionary<long, PostUIData> posts = postController.GetPostUIDic();
        foreach (PostUIData post in posts.Values)
        {
            GameObject slot = DDResource.Instantiate(gridView.gameObject, "Prefab/ScenePrefab/Post/UIPostSlot");
            slot.GetComponent<PostSlot>().SetInfo(post, OnReceive);
        }
        gridView.Reposition();
        scrollView.ResetPosition();

        receiveAllButton.isEnabled = posts.Count > 0;
        if (posts.Count == 0)
        {
            OnNewHide();
        }
    }

    private void OnReceive(PostUIData post)
    {
        PlaySoundCloseButton();
        // The list is rebuilt after the server has moved the item into the inventory.
        postController.ReceivePost(post, RefreshList);
    }

    private void OnReceiveAll()
    {
        PlaySoundCloseButton();
        // Disabled until the answer rebuilds the list, so one press sends one request.
        receiveAllButton.isEnabled = false;
        postController.ReceiveAllPost(RefreshList);
    }
}
