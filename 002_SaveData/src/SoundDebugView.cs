/*
 * Debug IMGUI screen that lists every BGM and SE name from the audio manager in two scrolling
 * columns. Pressing a name stops current audio and plays that sound, and CLOSE removes the view
 * and reloads the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundDebugView : MonoBehaviour
{
	private Vector2 bgmScrollViewPosition = Vector2.zero;
	private Vector2 seScrollViewPosition = Vector2.zero;

	private void OnGUI()
	{
		if (GUI.Button(new Rect(500, 20, 150, 60), "CLOSE"))
		{
			RoomViewController.GetInstance().DestroyDebugView();
			App.GetInstance().ReloadScene();
		}

		// Scroll positions are kept in fields because immediate-mode GUI holds no state between
		// OnGUI calls.
		bgmScrollViewPosition = this.CreateSoundScrollView(bgmScrollViewPosition, "BGM一覧", DRAudioManager.GetInstance().GetBgmNameList(), 10, 10);
		seScrollViewPosition = this.CreateSoundScrollView(seScrollViewPosition, "SE一覧", DRAudioManager.GetInstance().GetSeNameList(), 250, 10);
	}

	private Vector2 CreateSoundScrollView(Vector2 scrollViewPosition, string title, List<string> soundList, int left, int top)
	{
		var audioManager = DRAudioManager.GetInstance();

		var common = 10;
		var heightTotal = 800;
		var height = 40;
		var width = 200;

		GUI.Box(new Rect(left + common, top + common, width / 2, height), title);
		// The arrow buttons shift the scroll position by one 40-unit row: the up arrow subtracts
		// from y and the down arrow adds to it.
		if (GUI.Button(new Rect(left + common + (width * 2 / 4), top + common, width / 4, height), "▲")) { scrollViewPosition += Vector2.down * height; }
		if (GUI.Button(new Rect(left + common + (width * 3 / 4), top + common, width / 4, height), "▼")) { scrollViewPosition += Vector2.up * height; }

		// Content height is one row per name plus half a row of padding.
		scrollViewPosition = GUI.BeginScrollView(new Rect(left + common, top + height + common, width + common * 2, heightTotal), scrollViewPosition, new Rect(0, 0, width, (soundList.Count * height) + (height / 2)));
		{
			for (var i = 0; i < soundList.Count; i++)
			{
				var soundName = soundList[i];
				if (GUI.Button(new Rect(common, i * height, width, height), soundName))
				{
					audioManager.StopBGM(false);
					audioManager.StopAllSE();

					// Names starting with bgm_ are played through PlayBGM, and every other name is
					// played as an SE.
					if (soundName.StartsWith("bgm_"))
					{
						audioManager.PlayBGM(soundName, 1f, true, 1f, false, 0f, false);
					}
					else
					{
						audioManager.PlaySE(soundName, null);
					}
				}
			}
		}
		GUI.EndScrollView();

		return scrollViewPosition;
	}
}
