// Stand-in for NGUI's UIAtlas: the sprites an atlas holds, found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData sp in mSprites) {
			if (sp.name == name) {
				return sp;
			}
		}
		return null;
	}
}
