/*
 * Plain data holder linking a debug menu button to its widgets and dungeon flags.
 */
using UnityEngine;

public class DebugBtnInfo
{
	public BoxCollider bc;
	public int index;
	public GameObject btn;
	public BaseMenuBtns mBtn;
	public UILabel lb;
	public UISprite trophy;
	public bool isLockDungeon;
	public bool isExistBoss;
	public string collectCountStr;
}
