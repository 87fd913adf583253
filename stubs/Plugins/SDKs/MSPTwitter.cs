// Stand-in for the Android Twitter plug-in (MSPTwitter): with no network, sign-in and search fail and report it through OnErrorAction.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MSPTwitter
{
	public enum Error
	{
		Init,
		AuthenticateUser,
		Search,
		HomeTimeLine,
		Post
	}

	const string NoNetwork = "Unable to reach Twitter: no network";

	public event Action<MSPTwitter, Error, string> OnErrorAction;
	public event Action<MSPTwitter, List<TweetTemplate>, List<string>> OnSearchAction;
	public event Action<MSPTwitter, string> OnPostAction;
	public event Action<MSPTwitter> OnAuthenticateUserAction;
	public event Action<MSPTwitter> WillAuthenticateUserAction;
	public event Action<MSPTwitter> WillPostAction;

	public bool IsSpellTweetSearchTest { get; set; }

	// No user signs in without a network.
	public bool IsAuthenticateUser
	{
		get { return false; }
	}

	// Posting needs a signed-in user first; the sign-in fails.
	public void Post(string text, Texture2D image)
	{
		Debug.Log("[MSPTwitter] Post " + text + (image != null ? " (with image)" : ""));
		if (WillAuthenticateUserAction != null) {
			WillAuthenticateUserAction(this);
		}
		error(Error.AuthenticateUser);
	}

	public void Search(List<string> words, List<string> maxIds, int count)
	{
		Debug.Log("[MSPTwitter] Search " + string.Join(",", words.ToArray()) + " count=" + count + (IsSpellTweetSearchTest ? " (test)" : ""));
		error(Error.Search);
	}

	public void LogOut()
	{
		Debug.Log("[MSPTwitter] LogOut");
	}

	public void Dispose()
	{
		OnErrorAction = null;
		OnSearchAction = null;
		OnPostAction = null;
		OnAuthenticateUserAction = null;
		WillAuthenticateUserAction = null;
		WillPostAction = null;
	}

	void error(Error kind)
	{
		Debug.Log("[MSPTwitter] " + kind + " error: " + NoNetwork);
		if (OnErrorAction != null) {
			OnErrorAction(this, kind, NoNetwork);
		}
	}
}

// One tweet of a search result.
public class TweetTemplate
{
	public string id;
	public string created_at;
	public string text;
	public string media_url;
	public string user_screen_name;
	public string user_profile_image_url;
}
