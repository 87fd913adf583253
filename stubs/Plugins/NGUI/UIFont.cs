// Stand-in for NGUI's UIFont: a bitmap font whose symbols are sprites of its atlas.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] UIAtlas mAtlas;

	public bool UsesSprite(string s)
	{
		return mAtlas != null && mAtlas.GetSprite(s) != null;
	}
}
