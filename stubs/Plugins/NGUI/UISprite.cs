// Stand-in for NGUI's UISprite: a sprite of an atlas, by name, with its fill amount.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;

	public string spriteName;
	public float fillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public override void MakePixelPerfect()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(spriteName) : null;
		if (sp != null) {
			width = sp.width;
			height = sp.height;
		}
	}
}
