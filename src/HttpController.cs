/*
 * Sends one encrypted HTTP PUT and reports either the decrypted reply or an error through
 * callbacks. SetData stores the target, the plain JSON bytes and both callbacks. Send encrypts
 * those bytes at the moment it is called, so IsReTry must run before Send for its flag to go out.
 * The coroutine polls the request every frame and gives up once the accumulated frame time passes
 * timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.Networking;

public class HttpController : MonoBehaviour
{
    #region Private Fields
    string Url;                                                 //Target Url
    byte[] PostData;                                            //Post Data

    System.Action<string> OnComplete = (s) => { };              //Success Callback
    System.Action<object> OnException = (o) => { };             //Failure Callback

    [SerializeField]
    private float timeout = 5f;
    #endregion

    public void SetData(string url, byte[] postData, System.Action<string> onComplete, System.Action<object> onException, float timeout = 5f)
    {
        this.timeout = timeout;
        Url = url;
        this.PostData = postData;
        OnComplete = onComplete;
        OnException = onException;
    }

    /// <summary>
    /// Rewrites the stored body with isRetry set to 1; it reads and writes ASCII, which is how
    /// NetTaskManager.Send encodes it.
    /// </summary>
    public void IsReTry()
    {
        string json = Encoding.ASCII.GetString(this.PostData);
        Dictionary<string, object> packet = JsonReader.Deserialize<Dictionary<string, object>>(json);
        packet["isRetry"] = 1;
        json = JsonWriter.Serialize(packet);
        this.PostData = Encoding.ASCII.GetBytes(json);
    }

    public void Send()
    {
        StartCoroutine(www(Url, NetCrypt.EncryptAesWithSha1(this.PostData)));
    }

    IEnumerator www(string url, byte[] postData)
    {
        using (UnityWebRequest www = UnityWebRequest.Put(url, postData))
        {
            www.Send();

            float time = 0f;
            while (!www.isDone)
            {
                time += Time.deltaTime;
                if (time > timeout)
                {
                    OnException(new TimeoutException("time out!!!!"));
                    // yield break leaves the using block and disposes the request; OnComplete is
                    // then never called.
                    yield break;
                }
                yield return null;

                if (!string.IsNullOrEmpty(www.error))
                    break;
            }

            // The reply text must be Base64 in NetCrypt's format; a failed hash check hands
            // OnComplete an empty string.
            if (string.IsNullOrEmpty(www.error))
                OnComplete(NetCrypt.DecryptAesWithSha1(www.downloadHandler.text));
            else
                OnException(www.error);
        }
    }
}
