/*
 * Brings locally stored downloadable content in line with a remote manifest. GetDLCVersion
 * downloads the manifest into persistent storage and loads it alongside a local log manifest.
 * After that, IsSameVersion compares the two, DLCFileCount totals what still needs fetching, and
 * DLCDownload walks the remote file list, skipping entries under "ios/", and downloads each
 * missing, resized or rehashed file. The log manifest is rewritten around each download, so an
 * interrupted run leaves a record the next run can compare against. A download failure sets
 * isException, stops the loop and opens the retry popup.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public class DLCDownloader : MonoBehaviour
{
	/// <summary>
	/// Base address saved by GetDLCVersion; DLCDownload builds each file URL as url/name.
	/// </summary>
	private string url;
	public HttpWebFileDownloader fileDownloader;
	/// <summary>
	/// versionNew is the manifest just downloaded and versionOld is the local log manifest. Both
	/// stay null until GetDLCVersion finishes, so the other public methods must run after it.
	/// </summary>
	private DLCVersion versionNew;
	private DLCVersion versionOld;
	private string logPath;
	/// <summary>
	/// Set by OnExceptionDownload and checked after every awaited download in DLCDownload.
	/// </summary>
	private bool isException;

	public UpdatePopUpView UpdateConfirm;

	private Action OnCompleteCallback = delegate {}; 
	/// <summary>
	/// Progress counters: DLCFileCount fills FileCount and AllFileSize, and DownloadCount raises
	/// FileReceived and FileProgress as each file finishes.
	/// </summary>
	public int FileReceived { get; private set; }
	public int FileCount { get; private set; }
	public float FileProgress { get; private set; }
	public long AllFileSize { get; private set; }

	private void Awake()
	{
		// Installs the process-wide certificate callback for System.Net requests; it accepts a
		// certificate only when SslPolicyErrors is None.
		ServicePointManager.ServerCertificateValidationCallback = AcceptAllCertifications;
	}

	//===================================================================================
	// Download DLC version file and read info
	//===================================================================================
	public IEnumerator GetDLCVersion(Action completeCallback, Action<Exception> exceptionCallback, string tempUrl)
	{
		// The received counter starts at 1 here, and DownloadCount adds one per finished file.
		FileReceived = 1;
		OnCompleteCallback = completeCallback;
		url = tempUrl;

		string dlVersionUrl = string.Format("{0}/{1}", url, DLCBuilder.fileName);
		string versionPath = Path.Combine(Application.persistentDataPath, DLCBuilder.fileName);

		logPath = Path.Combine(Application.persistentDataPath, "log");

		bool versionFailed = false;
		// The manifest is fetched with 0L for both long arguments. On failure the lambda records
		// the failure and forwards the exception, and the coroutine then ends without calling
		// completeCallback.
		yield return StartCoroutine(fileDownloader.DownloadFile(dlVersionUrl, versionPath, 0L, null, e =>
		{
			versionFailed = true;
			exceptionCallback(e);
		}, 0L));
		if (versionFailed)
		{
			yield break;
		}
		versionNew = DLCBuilder.ReadFromJson<DLCVersion>(versionPath);

		// The local log manifest at persistentDataPath/log holds what earlier runs recorded as
		// downloaded.
		versionOld = DLCBuilder.ReadFromJson<DLCVersion>(logPath); // local
		
		DirectoryInfo di = new DirectoryInfo(Path.Combine(Application.persistentDataPath, "android"));
		if(!di.Exists)
		{
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "android"));
		}

		// Reached only when the manifest download succeeded.
		OnCompleteCallback();
	}


	//===================================================================================
	// if versions are same dont download file
	//===================================================================================
	public bool IsSameVersion()
	{
		Debug.Log("versionOld : " + versionOld.Version);
		Debug.Log("versionNew : " + versionNew.Version);
		// The result rests on DLCVersion's Equals, which decides what counts as the same version.
		if (versionNew.Equals(versionOld))
		{
			DDDebug.Log("Same version");
			return true;
		}
		DDDebug.Log("Different version");
		return false;		
	}


	//===================================================================================
	// Compare version file and then download
	//===================================================================================
	public IEnumerator DLCDownload(Action onCompleteCallback)
	{
		// A null argument keeps the callback that GetDLCVersion set, and Retry passes null.
		if (onCompleteCallback != null)
		{
			OnCompleteCallback = onCompleteCallback;
		}

		for (int i = 0; i < versionNew.files.Count; ++i)
		{
			DLCFile fileNew = versionNew.files[i];

			// Files under ios/ are never fetched here, and DLCFileCount applies the same skip.
			if (fileNew.name.StartsWith("ios/"))
				continue;

			bool isFind = false;
			// Reset for each file, so the check after a download reflects only this file's
			// attempt.
			isException = false;
			for (int j = 0; j < versionOld.files.Count; ++j)
			{
				DLCFile fileOld = versionOld.files[j];

				if (fileNew.name.Equals(fileOld.name))
				{
					FileInfo fi = new FileInfo(Path.Combine(Application.persistentDataPath, fileNew.name));
					isFind = true;

					// A local copy counts as complete only if it exists and its length equals both
					// the new size and the logged size; otherwise the upgrade branch fetches it
					// again from the start.
					if (fi.Exists && fileNew.size.Equals(fileOld.size) && fileNew.size.Equals(fi.Length))
					{
						// Equal sizes and equal hashes mean nothing changed, so the file is
						// skipped.
						if (fileNew.hash.Equals(fileOld.hash))
						{
							DDDebug.Log("same version " + fileNew);
							break;
						}
						else
						{
							DDDebug.Log("resume download " + fileNew);
							long currentSize = 0;

							if (fi.Exists)
							{
								currentSize = fi.Length;
							}
							else
							{
								currentSize = 0;
							}
							// Same size but a different hash: the file is downloaded again with
							// its existing length passed in, where the other branches pass 0L.
							yield return StartCoroutine(fileDownloader.DownloadFile(string.Format("{0}/{1}", url, fileNew.name), Path.Combine(Application.persistentDataPath, fileNew.name), currentSize, null, OnExceptionDownload, fileNew.size));
							if (isException)
							{
								yield break;
							}
							// The logged hash changes only after a successful download, so an
							// entry whose hash still differs marks a file that did not finish.
							DownloadCount();
							fileOld.hash = fileNew.hash;							
							DLCBuilder.WriteToJson(logPath, versionOld);
							break;
						}
					}
					else
					{
						DDDebug.Log("upgrade version " + fileNew);
						// The new size is logged before the download starts and the hash only on
						// success, so the next run can recognise an interrupted file.
						fileOld.size = fileNew.size;
						DLCBuilder.WriteToJson(logPath, versionOld);
						yield return StartCoroutine(fileDownloader.DownloadFile(string.Format("{0}/{1}", url, fileNew.name), Path.Combine(Application.persistentDataPath, fileNew.name), 0L, null, OnExceptionDownload, fileNew.size));
						if (isException)
						{
							yield break;
						}
						DownloadCount();
						fileOld.hash = fileNew.hash;
						DLCBuilder.WriteToJson(logPath, versionOld);
						break;
					}
				}
			}

			if (!isFind)
			{
				DDDebug.Log("new download " + fileNew);
				// A file missing from the log gets a new entry: its name and size are written
				// before the download and its hash after it.
				DLCFile dlc = new DLCFile();
				dlc.name = fileNew.name;
				dlc.size = fileNew.size;
				versionOld.files.Add(dlc);
				DLCBuilder.WriteToJson(logPath, versionOld);
				yield return StartCoroutine(fileDownloader.DownloadFile(string.Format("{0}/{1}", url, fileNew.name), Path.Combine(Application.persistentDataPath, fileNew.name), 0L, null, OnExceptionDownload, fileNew.size));
				if (isException)
				{
					yield break;
				}
				DownloadCount();
				dlc.hash = fileNew.hash;
				DLCBuilder.WriteToJson(logPath, versionOld);
			}
		}

		DDDebug.Log("versionNew : " + versionNew.Version);
		DDDebug.Log("versionOld : " + versionOld.Version);
		// Version and dir reach the log only after every file has gone through, so a stopped run
		// leaves the old version recorded.
		versionOld.Version = versionNew.Version;
		versionOld.dir = versionNew.dir;
		DLCBuilder.WriteToJson(logPath, versionOld);

		// Not reached after a failed download, because each failure path breaks out of the
		// coroutine first.
		OnCompleteCallback();
	}

	//===================================================================================
	// Count downloaded files
	//===================================================================================
	private void DownloadCount()
	{
		FileReceived += 1;
		DDDebug.Log("FileReceived : " + FileReceived);
		DDDebug.Log("FileCount : " + FileCount);
		// Float ratio of the two counters. For example, with FileCount 4, after the first finished
		// file FileReceived is 2 and FileProgress is 0.5. FileCount should come from DLCFileCount
		// first, since a count of zero gives an infinite ratio rather than an exception.
		FileProgress = (float)FileReceived / (float)FileCount;

	}

	//===================================================================================
	// Count total download files 
	//===================================================================================
	public void DLCFileCount()
	{
		// Replays DLCDownload's branch choices without downloading. Unchanged files are skipped,
		// while resumed, resized and new files add their size to AllFileSize and one to FileCount.
		// Neither total is reset here, so a second call adds onto the first.
		for (int i = 0; i < versionNew.files.Count; ++i)
		{
			DLCFile fileNew = versionNew.files[i];
			if (fileNew.name.StartsWith("ios/"))
				continue;

			var isFind = false;
			for (int j = 0; j < versionOld.files.Count; ++j)
			{
				DLCFile fileOld = versionOld.files[j];
				if (fileNew.name.Equals(fileOld.name))
				{
					isFind = true;
					FileInfo fi = new FileInfo(Path.Combine(Application.persistentDataPath, fileNew.name));
					if (fi.Exists && fileNew.size.Equals(fileOld.size) && fileNew.size.Equals(fi.Length))
					{
						if (fileNew.hash.Equals(fileOld.hash))
						{
							DDDebug.Log("Same file " + fileNew.name);
							break;
						}
						else
						{
							long currentSize = 0;

							if (fi.Exists)
							{
								currentSize = fi.Length;
							}
							else
							{
								currentSize = 0;
							}
							DDDebug.LogFormat("{0}, {1}", fileNew.size, currentSize);
							AllFileSize += fileNew.size;
							FileCount += 1;
							DDDebug.Log("resume file count " + fileNew.name);
							break;
						}
					}
					else
					{
						AllFileSize += fileNew.size;
						FileCount += 1;
						DDDebug.Log("upgrade file count " + fileNew.name);
						break;
					}
				}
			}

			if (!isFind)
			{
				AllFileSize += fileNew.size;
				FileCount += 1;
				DDDebug.Log("new file count " + fileNew.name);
			}
		}

		// Logs the total in megabytes and in bytes; for example, 3145728 bytes prints as 3.
		DDDebug.LogFormat("allSize : {0}, fileSize : {1}", AllFileSize / 1024f / 1024f, AllFileSize);
	}

	public bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
	{
		// Returns true only when the platform reported no SSL policy errors.
		return sslPolicyErrors == SslPolicyErrors.None;
	}

	//===================================================================================
	// Exception of downloading
	// StopCoroutineName "DLCDownload"
	//===================================================================================
	public void OnExceptionDownload(Exception e)
	{
		// DLCDownload checks this flag after each awaited download and stops before recording the
		// file.
		isException = true;
		StopCoroutine("DLCDownload");
		DDDebug.Log("OnExceptionDownload"+e.ToString());
		// Shows the update popup and switches it to retry mode with null arguments.
		UpdateConfirm.gameObject.SetActive(true);
		UpdateConfirm.GetComponent<UpdatePopUpView>().SetRetry(null, null);
	}

	private void Retry()
	{
		StartCoroutine(DLCDownload(null));
	}
}
