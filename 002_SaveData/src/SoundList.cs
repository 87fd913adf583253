/*
 * Loads a sound table from a text resource and serves its entries by name, loading each audio clip
 * on first use. SoundList.Awake reads the comma-separated list named by soundFileList into a
 * dictionary of SoundListEntry objects keyed by name. GetEntryByName tries a language-suffixed
 * name first. Each entry loads its clip from an asset bundle or falls back to Resources, and the
 * release methods unload each clip through the source it came from.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundListEntry
{
	public AudioClip sound = null;
	public string name = string.Empty;
	public string fileName = string.Empty;
	public string bundleName = string.Empty;
	public bool isFromAssetBundle = false;
	public bool isInvalid = false;

	/// <summary>
	/// After both sources fail, isInvalid blocks further load attempts until UnloadSound resets it.
	/// </summary>
	public AudioClip CacheOrLoadSound()
	{
		if (sound == null && !isInvalid) LoadSound();
		return sound;
	}

	void LoadSound()
	{
		if (sound == null)
		{
			// The asset bundle is tried first and Resources only when it returns null;
			// isFromAssetBundle records which source to unload through.
			sound = DRAssetBundleManager.GetInstance().LoadAudioClip(fileName, bundleName);

			if (sound != null)
			{
				Debug.Log("@@@ LoadSound: " + fileName + "(AssetBundle:" + bundleName + ")");
				isFromAssetBundle = true;
			}
			else
			{
				Debug.Log("@@@ LoadSound: " + fileName + "(Resource)");
				isFromAssetBundle = false;
				sound = FileUtility.LoadResource(fileName) as AudioClip;
			}

			isInvalid = (sound == null);
		}
	}

	/// <summary>
	/// Resets every field even when no clip is loaded, which also clears isInvalid so that the next
	/// CacheOrLoadSound tries again.
	/// </summary>
	public void UnloadSound()
	{
		if (sound != null)
		{
			if (isFromAssetBundle)
			{
				DRAssetBundleManager.GetInstance().UnloadAudioClip(fileName, bundleName);
			}
			else
			{
				Resources.UnloadAsset(sound);
			}
		}

		sound = null;
		isFromAssetBundle = false;
		isInvalid = false;
	}
}

public class SoundList : MonoBehaviour
{
	public string soundFileList = string.Empty;

	Dictionary<string, SoundListEntry> soundsDictionary = new Dictionary<string, SoundListEntry>();

	void Awake()
	{
		// The list is read from Resources under Texts/Sound/, and the text asset is unloaded once
		// it has been parsed.
		var baseText = FileUtility.LoadResource("Texts/Sound/" + soundFileList) as TextAsset;
		if (baseText != null)
		{
			UpdateSoundsDictionary(baseText.text);

			Resources.UnloadAsset(baseText);
			baseText = null;
		}
	}

	public void UpdateSoundsDictionary(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			// Replaces the whole table; empty text leaves the old entries in place and only logs.
			soundsDictionary.Clear();

			string[] separator = new string[] { "\r", "\n" };
			string[] lines = text.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
			// The split drops blank lines, then the first two remaining lines are blanked so they
			// fail the field check below and are skipped.
			lines[0] = string.Empty;
			lines[1] = string.Empty;

			string[] comma = new string[] { "," };

			foreach (var line in lines)
			{
				string[] field = line.Split(comma, System.StringSplitOptions.None);
				// Rows need at least four comma fields and a name; field 1 is never read. Empty
				// fields are kept, so every column stays in its place.
				if (field.Length >= 4 && field[0].Length > 0)
				{
					var item = new SoundListEntry();
					item.name = field[0];
					item.fileName = field[2];
					item.bundleName = field[3];

					// On a duplicate name, the first entry is kept and later ones are logged.
					if (!soundsDictionary.ContainsKey(item.name))
					{
						soundsDictionary.Add(item.name, item);
					}
					else
					{
						Debug.LogError("SoundList Duplicate Key : " + item.name);
					}
				}
			}
		}
		else
		{
			Debug.LogError("SoundList UpdateSoundsDictionary text is null.");
		}
	}

	/// <summary>
	/// Name で定義されたサウンドを取り出す
	/// </summary>
	/// <param name="skipLocalize">
	/// ローカライズの"-JP"などの付加を行わない時はtrueにする
	/// 基本的に効果音に対してtrueにしている
	/// </param>
	public SoundListEntry GetEntryByName(string name, bool skipLocalize = false)
	{
		if (name != null)
		{
			SoundListEntry result = null;

			// ローカライズ付き名前で検索
			if (skipLocalize == false)
			{
				string lang = LangInfo.Lang;
				// For any language other than JP, a lowercase name-lang key is tried first. For
				// example, se_a with lang EN looks up se_a-en and then falls back to se_a as
				// given.
				if (!string.IsNullOrEmpty(lang) && lang != "JP" && !name.EndsWith ("-" + lang))
				{
					string tempName = string.Format("{0}-{1}", name, lang).ToLower();
					if (soundsDictionary.TryGetValue(tempName, out result))
					{
						return result;
					}
				}
			}

			//なければ通常の名前で検索
			if (soundsDictionary.TryGetValue(name, out result))
			{
				return result;
			}
		}

		return null;
	}

	public int GetEntryCount()
	{
		return soundsDictionary.Count;
	}

	public List<string> GetSoundNameList ()
	{
		List<string> soundNameList = new List<string>(soundsDictionary.Keys);
		return soundNameList;
	}

	/// <summary>
	/// Unloads every loaded clip except those in ignoreAudioClipList, which are compared by
	/// reference.
	/// </summary>
	public void ReleaseAutoLoadSound(List<AudioClip> ignoreAudioClipList = null)
	{
		foreach (string s in soundsDictionary.Keys)
		{
			SoundListEntry sList = soundsDictionary[s];
			if (sList.sound != null)
			{
				if (ignoreAudioClipList != null && ignoreAudioClipList.Count > 0)
				{
					AudioClip retIgnoreAudioClip = ignoreAudioClipList.Find (delegate(AudioClip ac) {
						return ac == sList.sound;
					});

					if (retIgnoreAudioClip != null)
					{
						continue;
					}
				}

				sList.UnloadSound();
			}
		}
	}

	public void ReleaseAllSound()
	{
		foreach (string s in soundsDictionary.Keys)
		{
			var entry = soundsDictionary[s];
			if (entry != null) entry.UnloadSound();
		}
	}
}
