// Stand-in for NGUI's UISpriteData: one sprite of an atlas.
[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}
