// Stand-in for NGUI's UIDrawCall: the material a batch of widgets is drawn with, and the clipping kinds.
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		AlphaClip,
		SoftClip
	}

	public Material dynamicMaterial;
}
