/*
 * Animates limited-dungeon marks on menu buttons. Every third call advances one frame index shared
 * by all buttons. Buttons with a new mark get both marks, and other buttons get the limited mark
 * only.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuLockDungeonIcon : MenuBaseIconMotion
{
	private int _framePerCount = 0;
	private int _iconLoopCount = 0;

	public void UpdateIconMotion(List<DebugBtnInfo> btnList)
	{
		// 3 フレームに 1
		_framePerCount++;
		// At 60 calls per second this advances the frame 20 times per second.
		if (_framePerCount % 3 == 0)
		{
			bool isInitIcon = false;

			for (int i = 0; i < btnList.Count; i++)
			{
				//new or リミテッド
				if(btnList[i].mBtn.hasNewIcon)
				{
					isInitIcon = UpdateNewIconWithLockDungeonIcon(btnList[i], this._iconLoopCount,"New!!_","iNew!_","iLtd");
				}
				else
				{
					isInitIcon = UpdateIcon(btnList[i],this._iconLoopCount,"Icon_Limited","iLtd");
				}

			}

			this._iconLoopCount++;
			// isInitIcon is overwritten for each button, so only the last button's result decides
			// whether the loop restarts at frame 0.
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
