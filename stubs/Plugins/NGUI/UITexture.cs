// Stand-in for NGUI's UITexture: a widget showing a texture through a material, drawn by its draw call.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	UIDrawCall mDrawCall;

	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMat; }
		set {
			mMat = value;
			mDrawCall = null;
		}
	}

	// The draw call renders the widget with its own copy of the material.
	public UIDrawCall drawCall
	{
		get {
			if (mDrawCall == null && mMat != null) {
				mDrawCall = new UIDrawCall();
				mDrawCall.dynamicMaterial = new Material(mMat);
			}
			return mDrawCall;
		}
	}

	public override void MakePixelPerfect()
	{
		if (mTexture != null) {
			width = (int)System.Math.Round(mTexture.width * uvRect.width);
			height = (int)System.Math.Round(mTexture.height * uvRect.height);
		}
	}
}
