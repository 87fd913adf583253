// Stand-in for NGUI's UILabel: the text and its look, with the printed size measured in fixed-size glyphs.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ResizeFreely,
		ResizeHeight,
		ClampContent
	}

	// Headless there is no font to measure with: every glyph counts as one em of this size.
	const int c_glyphSize = 20;

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	Overflow mOverflow = Overflow.ClampContent;

	public int spacingX;
	public int maxLineCount;
	public Color effectColor = Color.black;

	public UIFont bitmapFont
	{
		get { return mFont; }
	}

	public string text
	{
		get { return mText; }
		set {
			mText = value ?? "";
			ApplyOverflow();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set {
			mOverflow = value;
			ApplyOverflow();
		}
	}

	public Vector2 printedSize
	{
		get {
			string[] lines = mText.Length == 0 ? new string[0] : mText.Split('\n');
			int wrapWidth = mOverflow == Overflow.ResizeFreely ? int.MaxValue : width;
			int glyph = c_glyphSize + spacingX;
			float maxWidth = 0f;
			int lineCount = 0;
			foreach (string line in lines) {
				int w = line.Length * glyph;
				int wraps = (glyph > 0 && w > wrapWidth && wrapWidth > 0) ? (w + wrapWidth - 1) / wrapWidth : 1;
				lineCount += wraps;
				maxWidth = System.Math.Max(maxWidth, wraps > 1 ? wrapWidth : w);
			}
			return new Vector2(maxWidth, lineCount * c_glyphSize);
		}
	}

	public override void MakePixelPerfect()
	{
		Vector2 size = printedSize;
		width = System.Math.Max(1, (int)size.x);
		height = System.Math.Max(1, (int)size.y);
	}

	void ApplyOverflow()
	{
		Vector2 size = printedSize;
		if (mOverflow == Overflow.ResizeFreely) {
			width = (int)size.x;
			height = (int)size.y;
		}
		else if (mOverflow == Overflow.ResizeHeight) {
			height = (int)size.y;
		}
	}
}
