/*
 * Animates boss and new marks on menu buttons. Every third call advances one frame index shared by
 * all buttons. A boss mark takes priority, and new marks are skipped for locked dungeons.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuNewIcon : MenuBaseIconMotion
{
	private int _framePerCount = 0;
	private int _iconLoopCount = 0;

	public void UpdateIconMotion(List<DebugBtnInfo> btnList)
	{
		// 3 フレームに 1
		_framePerCount++;
		if (_framePerCount % 3 == 0)
		{
			bool isInitIcon = false;

			for (int i = 0; i < btnList.Count; i++)
			{
				if (btnList[i].isExistBoss)
				{
					isInitIcon = UpdateIcon(btnList[i], this._iconLoopCount, "Boss!!_", "iBoss");
					continue;
				}

				// Buttons with neither a boss nor an unlocked new mark keep their current text.
				if(btnList[i].mBtn.hasNewIcon && !btnList[i].isLockDungeon)
					isInitIcon = UpdateIcon(btnList[i], this._iconLoopCount, "New!!_", "iNew!_");

			}

			this._iconLoopCount++;
			// Only the last button that was updated decides the reset, because isInitIcon is
			// overwritten in the loop.
			if (isInitIcon) this._iconLoopCount = 0;
			_framePerCount = 0;
		}
	}


	private void Start()
	{

	}

	private void Update()
	{

	}

}
