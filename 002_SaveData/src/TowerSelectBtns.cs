/*
 * A dungeon selection menu button. On press it clears its NEW mark and passes the callback a
 * SelectedDungeonInfo built from its configured lock, play count and craft fields. Nothing happens
 * on release or when no callback is set.
 */
using System;
using UnityEngine;

/// <summary>
/// メニュー - ダンジョン選択  
/// </summary>
public class TowerSelectBtns : BaseMenuBtns
{
	public string lockDungeonKey;
	public int lockDungeonLevel;
	public int playCount;
	public long craftKey;
	public string[] collectLockDungeonKeyArray;

	private Action<SelectedDungeonInfo> _onPressButtonCallback;
	public Action<SelectedDungeonInfo> onPressButtonCallback
	{
		get { return _onPressButtonCallback; }
		set { _onPressButtonCallback = value; }
	}

	/// <summary>
	/// 押された時、NEW表示を消して、このボタンのダンジョンをコールバックに渡す.
	/// </summary>
	public void OnPress(bool isDown)
	{
		if (!isDown)
			return;

		if (_onPressButtonCallback != null)
		{
			if (lb != null)
			{
				// The NEW mark is cleared only when a label exists and a callback is set. A press
				// with no callback leaves the mark in place.
				hasNewIcon = false;
				lb.text = menuName;
			}

			SelectedDungeonInfo info = new SelectedDungeonInfo();
			info.id = id;
			info.lockDungeonKey = lockDungeonKey;
			info.lockDungeonLevel = lockDungeonLevel;
			info.lockDungeonPlayCount = playCount;
			info.craftKey = craftKey;
			// Example: an id containing "Dungeon_Yamanote_" sets isYamanote. A null or empty id
			// gives false without calling Contains.
			info.isYamanote = !string.IsNullOrEmpty(id) && id.Contains("Dungeon_Yamanote_");
			info.collectLockDungeonKeyArray = collectLockDungeonKeyArray;
			info.targetLabel = lb;
			_onPressButtonCallback(info);
		}
	}
}
