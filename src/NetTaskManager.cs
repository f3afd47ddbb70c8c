/*
 * Runs HTTP requests one at a time through a FIFO queue, each on its own HttpController attached
 * to a new GameObject. Send enqueues a request and starts it only when the queue was empty. Each
 * controller reports back to this manager's OnComplete or OnException, which act on the queue
 * head, dequeue it and start the next request. A loading popup shows while a request is in flight,
 * and a failed request is resent before the caller's OnFail runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Net.Sockets;
using System.Text;

public class NetworkPacket
{
	public HttpController http;

	public System.Action<string> OnSuccess = (t) => { };
    public System.Action<object> OnFail = (s) => { };
}

public class NetTaskManager : MonoBehaviour
{
    public static NetTaskManager instance;

    Queue NetTaskQueue = new Queue();
    
    static UILoadingPopup loadingView;

    /// <summary>
    /// Consecutive failed attempts of the head packet; reset whenever a packet leaves the queue.
    /// </summary>
    int count;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
        }
		DontDestroyOnLoad(gameObject);
        count = 0;
	}

	public void Send(string url, string postData, Action<string> onComplete, Action<object> onException)
	{
		NetworkPacket packet = new NetworkPacket();

		GameObject go = new GameObject("HttpController");
		// Outlives a scene change like the queue waiting for it; destroyed with the packet in
		// flight, it would never answer and every later packet would wait behind it.
		DontDestroyOnLoad(go);
		packet.http = go.AddComponent<HttpController>();

		// The controller calls back into this manager, not the caller; the caller's callbacks wait
		// in the packet until the head request is resolved.
		packet.http.SetData(url, Encoding.ASCII.GetBytes(postData), OnComplete, OnException);
		packet.OnSuccess = onComplete;
		packet.OnFail = onException;

		NetTaskQueue.Enqueue(packet);

		// Count is 1 only when the queue was empty, so at most one request is in flight.
		if (NetTaskQueue.Count < 2)
			SendTask();
	}

	public void SendTask()
	{
		ShowLoading();
        ((NetworkPacket)NetTaskQueue.Peek()).http.Send();
	}

    void ShowLoading()
    {
        ShowLoadingIndicator(true);
	}
    void HideLoading()
    {
        ShowLoadingIndicator(false);
    }

    public void ShowLoadingIndicator(bool isShow)
    {
        if (isShow)
        {
            if (loadingView == null)
            {
                // Parents the popup under the UIRoot found in the scene; a popup is created only
                // when none is showing.
                loadingView = MonoPopupBehaviour.Create<UILoadingPopup>("Prefab/ScenePrefab/Common/UILoadingPopup",
                                    FindObjectOfType<UIRoot>().transform, null);
            }
        }
        else
        {
            if (loadingView != null)
            {
                loadingView.Hide();
            }
            loadingView = null;
        }
    }

	public void OnComplete(string body)
	{
        HideLoading();
        ((NetworkPacket)NetTaskQueue.Peek()).OnSuccess(body);
		Destroy(((NetworkPacket)NetTaskQueue.Peek()).http.gameObject);
		NetTaskQueue.Dequeue();

        count = 0;
        if (NetTaskQueue.Count > 0)
			SendTask();
	}

	public void OnException(object obj)
	{
        HideLoading();
        // Example: failures at count 0, 1 and 2 each resend (the first also sets isRetry), so the
        // fourth failure, at count 3, reaches OnFail, making four attempts in all.
        if (count < 3)//retry
        {
            if(count == 0)
                ((NetworkPacket)NetTaskQueue.Peek()).http.IsReTry();

            SendTask();

            count++;
        }
        else
        {
            ((NetworkPacket)NetTaskQueue.Peek()).OnFail(obj);
            Destroy(((NetworkPacket)NetTaskQueue.Peek()).http.gameObject);
            NetTaskQueue.Dequeue();

            count = 0;
            if (NetTaskQueue.Count > 0)
                SendTask();
        }
    }
}
