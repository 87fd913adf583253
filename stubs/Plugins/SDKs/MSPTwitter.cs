// Stand-in for the Android Twitter plug-in (MSPTwitter): posts (text, image) are kept in a file under the data folder (or the folder GAME_TWITTER_POSTS names, one timeline for the installs that share it) and reported done; a search answers from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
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

	// The account signed in on this device.
	const string ScreenName = "player";

	static bool s_isAuthenticated;

	public event Action<MSPTwitter, Error, string> OnErrorAction;
	public event Action<MSPTwitter, List<TweetTemplate>, List<string>> OnSearchAction;
	public event Action<MSPTwitter, string> OnPostAction;
	public event Action<MSPTwitter> OnAuthenticateUserAction;
	public event Action<MSPTwitter> WillAuthenticateUserAction;
	public event Action<MSPTwitter> WillPostAction;

	public bool IsSpellTweetSearchTest { get; set; }

	public bool IsAuthenticateUser
	{
		get { return s_isAuthenticated; }
	}

	// The service's one timeline: a posts folder the installs on this machine share, when set.
	static string FolderPath
	{
		get { return Environment.GetEnvironmentVariable("GAME_TWITTER_POSTS") ?? Path.Combine(Application.persistentDataPath, "twitter"); }
	}

	static string PostsPath
	{
		get { return Path.Combine(FolderPath, "posts.json"); }
	}

	// Signs the user in first if needed, keeps the post (the image as a PNG beside it) and reports it with its id.
	public void Post(string text, Texture2D image)
	{
		Debug.Log("[MSPTwitter] Post " + text + (image != null ? " (with image)" : ""));
		if (!s_isAuthenticated) {
			if (WillAuthenticateUserAction != null) {
				WillAuthenticateUserAction(this);
			}
			s_isAuthenticated = true;
			if (OnAuthenticateUserAction != null) {
				OnAuthenticateUserAction(this);
			}
		}
		if (WillPostAction != null) {
			WillPostAction(this);
		}
		List<TweetTemplate> posts = LoadPosts();
		long id = posts.Count > 0 ? long.Parse(posts[posts.Count - 1].id) + 1 : 1;
		TweetTemplate post = new TweetTemplate();
		post.id = id.ToString();
		post.created_at = DateTime.UtcNow.ToString("ddd MMM dd HH:mm:ss +0000 yyyy", CultureInfo.InvariantCulture);
		post.text = text;
		post.user_screen_name = ScreenName;
		post.user_profile_image_url = string.Empty;
		post.media_url = string.Empty;
		if (image != null) {
			string imagePath = Path.Combine(FolderPath, post.id + ".png");
			File.WriteAllBytes(imagePath, image.EncodeToPNG());
			post.media_url = "file://" + imagePath;
		}
		posts.Add(post);
		File.WriteAllText(PostsPath, JsonSerializer.Serialize(posts, new JsonSerializerOptions { IncludeFields = true }));
		if (OnPostAction != null) {
			OnPostAction(this, post.id);
		}
	}

	// For each word (its terms all in the text), the newest posts up to its max id; the last ids are
	// the oldest post answered for each word (empty when none).
	public void Search(List<string> words, List<string> maxIds, int count)
	{
		Debug.Log("[MSPTwitter] Search " + string.Join(",", words.ToArray()) + " count=" + count + (IsSpellTweetSearchTest ? " (test)" : ""));
		List<TweetTemplate> posts = LoadPosts();
		List<TweetTemplate> results = new List<TweetTemplate>();
		List<string> lastIds = new List<string>();
		for (int i = 0; i < words.Count; i++) {
			long maxId;
			if (i >= maxIds.Count || !long.TryParse(maxIds[i], out maxId)) {
				maxId = long.MaxValue;
			}
			string[] terms = words[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string lastId = string.Empty;
			int found = 0;
			for (int n = posts.Count - 1; n >= 0 && found < count; n--) {
				TweetTemplate p = posts[n];
				if (long.Parse(p.id) > maxId || !ContainsAll(p.text, terms)) {
					continue;
				}
				results.Add(p);
				lastId = p.id;
				found++;
			}
			lastIds.Add(lastId);
		}
		if (OnSearchAction != null) {
			OnSearchAction(this, results, lastIds);
		}
	}

	public void LogOut()
	{
		Debug.Log("[MSPTwitter] LogOut");
		s_isAuthenticated = false;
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

	static bool ContainsAll(string text, string[] terms)
	{
		foreach (string t in terms) {
			if (text == null || text.IndexOf(t, StringComparison.OrdinalIgnoreCase) < 0) {
				return false;
			}
		}
		return true;
	}

	static List<TweetTemplate> LoadPosts()
	{
		Directory.CreateDirectory(FolderPath);
		if (!File.Exists(PostsPath)) {
			return new List<TweetTemplate>();
		}
		return JsonSerializer.Deserialize<List<TweetTemplate>>(File.ReadAllText(PostsPath), new JsonSerializerOptions { IncludeFields = true }) ?? new List<TweetTemplate>();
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
