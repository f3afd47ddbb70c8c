/*
 * Sends a request body to a fixed gateway URL through NetTaskManager and parses the JSON reply
 * into T with JsonFx. Either the parsed object or any failure goes to the caller's callbacks. The
 * callbacks are stored in fields, so calling Send again before a reply arrives replaces the first
 * request's handlers. NetworkLog keeps a bounded list of JSON strings.
 */
using JsonFx.Json;
using System;
using UnityEngine;

public class NetworkController<T>
{
    string url = "https://gateway.example/gateway.php";
    string Body;

    System.Action<T> OnSuccess = (t) => { };
    System.Action<object> OnFail = (s) => { };

    public void Send(string body, System.Action<T> onComplete, System.Action<object> onExeption)
    {
        DDDebug.LogFormat("http send : {0}", body);
        OnSuccess = onComplete;
        OnFail = onExeption;
        Body = body;

        // This instance's own handlers are given to the transport, so replies are parsed before
        // they reach the caller.
        NetTaskManager.instance.Send(url, Body, OnComplete, OnException);
    }
    
    public void OnComplete(string body)
    {
        DDDebug.LogFormat("http recieved : {0}", body);
        T obj;
        try
        {
            obj = JsonReader.Deserialize<T>(body);
        }
        catch (Exception e)
        {
            // A parse failure goes to the caller's failure callback as the Exception object, and
            // no T is delivered.
            OnException(e);
            return;
        }
      
        OnSuccess(obj);
    }

    public void OnException(object obj)
    {
        DDDebug.LogFormat("http exception : {0}", obj.ToString());
        OnFail(obj);
    }
}

public static class NetworkLog
{
	/// <summary>
	/// Entries are kept oldest first and capped at 1000: adding the 1001st removes index 0.
	/// </summary>
	static System.Collections.Generic.List<string> jsonQueue = new System.Collections.Generic.List<string>();

	public static System.Collections.Generic.List<string> JsonQueue
	{ 
		get { return jsonQueue; }
	}

	public static void Log(string json)
	{
		jsonQueue.Add(json);
		if (jsonQueue.Count > 1000)
			jsonQueue.RemoveAt(0);
	}
}
