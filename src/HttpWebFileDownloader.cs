/*
 * Coroutine that downloads a URI with UnityWebRequest and saves the response body to a file. While
 * the request runs it copies the request's progress into Progress each frame, which callers can
 * poll. When the request ends it reports through completeCallback or exceptionCallback. Length
 * comes from the caller, so BytesReceived is an estimate, for example 2,000,000 × 0.25 = 500,000.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using RENLAVO.Util;
using UnityEngine.Networking;
using System.Net.Sockets;

public class HttpWebFileDownloader : MonoBehaviour
{
    #region SerializeField
    /// <summary>
    /// Exception 계속 발생하면 true로 끝내기
    /// </summary>
    [SerializeField]
    private bool isException = false;
    #endregion

    #region Property

    /// <summary>
    /// receive된 bytes(int 형변환)
    /// </summary>
    public int BytesReceived => (int)(Length * Progress);

    /// <summary>
    /// 다운로드 파일 사이즈
    /// </summary>
    public long Length { get; private set; }

    public float Progress { get; private set; }

    #endregion

    public System.Action DrawProgress = () => { };

    /// <summary>
    /// 파일 다운로드 시작
    /// </summary>
    public IEnumerator DownloadFile(string uri, string path, long fileRange, System.Action completeCallback, System.Action<Exception> exceptionCallback, long length)
    {
        DDDebug.Log(">>>>>>>> start download " + uri);

        Progress = 0;
        // The size is taken from the argument rather than the response, so BytesReceived is only
        // as accurate as this value.
        Length = length;

        UnityWebRequest www = UnityWebRequest.Get(uri);

        www.Send();

        // Yielding once per pass keeps the main thread free, and Progress is refreshed before each
        // yield.
        while(!www.isDone)
        {
            Progress = www.downloadProgress;
            yield return null;
            // When this serialized flag is set, the current error is reported and waiting stops.
            if (isException)
            {
                exceptionCallback(new Exception(www.error));
                break;
            }
        }

        yield return www;

        // download 처리
        if (www.downloadedBytes > 0 && string.IsNullOrEmpty(www.error) && www.responseCode < 400)
        {
            // FileMode.Create makes a new file or truncates an existing one at path.
            FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);

            // file save
            stream.Write(www.downloadHandler.data, 0, (int)www.downloadedBytes);
            stream.Close();
        }
        // The success callback depends only on the error string being empty, not on whether the
        // file was written.
        if (string.IsNullOrEmpty(www.error))
        {
            if (completeCallback != null)
                completeCallback();
        }
        else
        {
            exceptionCallback((new Exception(www.error)));
        }
        www.Dispose();
        DDDebug.Log("<<<<<<<<<< end download " + uri);
    }
}
