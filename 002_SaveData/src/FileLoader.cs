/*
 * Downloads a URL with Unity's WWW inside a coroutine on a lazily created GameObject that outlives
 * scene loads. It then passes either the finished WWW or an error code string to the caller's
 * callbacks.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// URLからファイルを読み込む(WWW). 初回アクセス時に生成され、シーンをまたいで残る.
/// </summary>
public class FileLoader : MonoBehaviour
{
	private static FileLoader instance;

	public static FileLoader GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("FileLoader");
			instance = go.AddComponent<FileLoader>();
			// Keeping the object across scene changes stops a scene unload from ending downloads
			// that are still running.
			DontDestroyOnLoad(go);
		}
		return instance;
	}

	/// <summary>
	/// 読み込みが終わるとcompleteCallbackにWWWを渡す. 失敗時はerrorCallbackに"code:<HTTP status>"(不明なら999)を渡す.
	/// </summary>
	public void LoadFromURL(string url, Action<WWW> completeCallback, Action<string> errorCallback)
	{
		StartCoroutine(Load(url, completeCallback, errorCallback));
	}

	private IEnumerator Load(string url, Action<WWW> completeCallback, Action<string> errorCallback)
	{
		Debug.Log("FileLoader LoadFromURL:" + url);
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("FileLoader LoadFromURL error:" + www.error + " url:" + url);
			if (errorCallback != null)
			{
				HTTPResponseHeader header = new HTTPResponseHeader(www.responseHeaders);
				// The code comes from the response headers, e.g. "code:404". A status of 0 or less
				// is reported as "code:999".
				errorCallback("code:" + (header.status > 0 ? header.status : 999));
			}
			yield break;
		}

		if (completeCallback != null)
		{
			completeCallback(www);
		}
	}
}
