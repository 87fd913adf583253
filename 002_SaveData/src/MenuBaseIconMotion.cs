/*
 * Base for animated menu-button icons. Each method pads a frame counter to two digits and checks
 * that the label's bitmap font has the sprite named by the prefix plus those digits. If it does,
 * the method writes the text; if not, it returns true so the caller restarts its loop.
 */
using UnityEngine;

public class MenuBaseIconMotion : MonoBehaviour
{

	public bool UpdateIcon(DebugBtnInfo btnInfo, int count, string icon, string icon2)
	{
		bool f = false;
		// 表示文字数を 2 桁に
		string m_memberVal = count >= 10 ? count.ToString () : "0" + count.ToString ();
		if (btnInfo.lb.bitmapFont.UsesSprite (icon + m_memberVal)) {
			btnInfo.lb.text = btnInfo.mBtn.menuName + icon2 + m_memberVal+ btnInfo.collectCountStr;
		} else {
			f = true;
		}

		return f;
	}

	public bool UpdateNewIconWithLockDungeonIcon(DebugBtnInfo btnInfo, int count, string icon, string icon2, string licon)
	{
		bool f = false;
		// 表示文字数を 2 桁に
		string m_memberVal = count >= 10 ? count.ToString() : "0" + count.ToString();
		if (btnInfo.lb.bitmapFont.UsesSprite(icon + m_memberVal))
		{
			// Buttons with a new mark show the limited frame and the new frame side by side, both
			// using the same frame number.
			btnInfo.lb.text = btnInfo.mBtn.menuName + licon + m_memberVal + btnInfo.collectCountStr + icon2 + m_memberVal;
		}
		else
		{
			f = true;
		}
		return f;
	}

}
