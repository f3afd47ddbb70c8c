using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every view and popup. Create makes the prefab under a parent through DDResource's pool;
/// open popups form a stack whose top one gets the back key. Hide returns the popup to the pool and
/// runs its close and destroy callbacks once.
/// </summary>
public class MonoPopupBehaviour : MonoBehaviour
{
    /// <summary>
    /// Open popups in the order they were shown; the last live and active one is on top. Entries
    /// are dropped when hidden, and dead or inactive ones are skipped, since many views declare an
    /// OnDisable of their own.
    /// </summary>
    static List<MonoPopupBehaviour> popups = new List<MonoPopupBehaviour>();

    /// <summary>
    /// Panel depth of the popup on top; alerts draw at depth + 1000.
    /// </summary>
    public static int depth = 0;

    static int backKeyFrame = -1;

    public UIButton closeButton;

    Action onClose;
    Action onDestroy;
    // The same close handler at every showing: a close callback that shows this pooled popup again
    // resets the list while its click still runs it, and a new handler there would run at once.
    EventDelegate closeHandler;

    public static MonoPopupBehaviour Create(string path, Transform parent, Action onClose = null)
    {
        GameObject go = DDResource.Instantiate(parent.gameObject, path);
        MonoPopupBehaviour popup = go.GetComponent<MonoPopupBehaviour>();
        popup.onClose = onClose;
        Open(popup);
        return popup;
    }

    public static T Create<T>(string path, Transform parent, Action onClose = null) where T : MonoPopupBehaviour
    {
        return Create(path, parent, onClose) as T;
    }

    /// <summary>
    /// Closes the popup on top.
    /// </summary>
    public static void Pop()
    {
        MonoPopupBehaviour top = Top();
        if (top != null)
        {
            top.Hide();
        }
    }

    static MonoPopupBehaviour Top()
    {
        popups.RemoveAll(p => p == null || !p.gameObject.activeInHierarchy);
        depth = popups.Count * 10;
        return popups.Count > 0 ? popups[popups.Count - 1] : null;
    }

    static void Open(MonoPopupBehaviour popup)
    {
        popups.Remove(popup);
        Top();
        popups.Add(popup);
        depth = popups.Count * 10;
        UIPanel panel = popup.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = depth;
        }
    }

    protected virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        Open(this);
        // Reset on every showing, so a pooled popup doesn't keep the handlers of its last use.
        if (closeButton != null)
        {
            if (closeHandler == null)
            {
                closeHandler = new EventDelegate(OnCloseButton);
            }
            EventDelegate.Set(closeButton.onClick, closeHandler);
        }
    }

    protected virtual void OnDisable()
    {
        popups.Remove(this);
        Top();
    }

    /// <summary>
    /// The back key goes to the popup on top, once a frame.
    /// </summary>
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && backKeyFrame != Time.frameCount)
        {
            backKeyFrame = Time.frameCount;
            MonoPopupBehaviour top = Top();
            if (top != null)
            {
                top.OnBackPressed();
            }
        }
    }

    public virtual bool OnBackPressed()
    {
        Hide();
        return true;
    }

    void OnCloseButton()
    {
        PlaySoundCloseButton();
        Hide();
    }

    public void Hide()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        popups.Remove(this);
        DDResource.Destroy(gameObject);
        Top();

        Action close = onClose;
        Action destroyed = onDestroy;
        onClose = null;
        onDestroy = null;
        if (close != null)
        {
            close();
        }
        if (destroyed != null)
        {
            destroyed();
        }
    }

    public void PlaySoundCloseButton()
    {
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn");
    }

    public void SetDestroyCallback(Action callback)
    {
        onDestroy = callback;
    }
}
