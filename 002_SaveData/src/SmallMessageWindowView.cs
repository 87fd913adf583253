/*
 * Sizes a small message window to its text and places it. SetupWindow works in UI-local space and
 * keeps the window on screen, while SetupWindow2 works in world space and shifts winPos toward the
 * side facing the center. A press is passed on to an optional callback.
 */
using UnityEngine;

public class SmallMessageWindowView : MonoBehaviour {
	private	const	int		ADJUSTMENT_BG_WIDTH		= 14;
	private	const	int		ADJUSTMENT_FRAME_WIDTH	= 12;
	
	[SerializeField] UILabel 	textLabel;
	[SerializeField] UISprite 	bgSprite;
	[SerializeField] UISprite 	frameSprite;
	[SerializeField] GameObject	winPos;
	
	///<summary>ウィンドウクリック時のコールバック</summary>
	System.Action _onPressWindowCallback;
	public System.Action onPressWindowCallback{
		get{ return _onPressWindowCallback; }
		set{ _onPressWindowCallback = value; }
	}
	
	///<summary>
	///小窓ウィンドウセットアップ.
	///</summary>
	///<param name="text">テキスト</param>
	///<param name="pos">ポジション</param>
	///<param name="scaleRate">UIのスケール値</param>
	public void SetupWindow(string text, Vector2 pos, float scaleRate)
	{
		textLabel.text  = text;
		
		bgSprite.width  = (int)textLabel.printedSize.x + ADJUSTMENT_BG_WIDTH;
		frameSprite.width = (int)textLabel.printedSize.x + ADJUSTMENT_FRAME_WIDTH;
		
		// Visible width in UI units, 640 at scale 1. With pos.x 300 and a 100-wide background, the
		// right edge at 350 passes 320, so the window shifts left by 30 to x 270; the left side
		// mirrors this.
		float scrRange = 640.0f/scaleRate;
		
		// 画面から外れる時のみ、画面内に移動する.
		float adjustValue = 0.0f;
		
		if (pos.x + bgSprite.width/2 > scrRange/2.0f) {
			adjustValue = pos.x + bgSprite.width/2 - scrRange/2.0f;
			pos.x = pos.x - adjustValue;
		} else if (pos.x - bgSprite.width/2 < -scrRange/2.0f) {
			adjustValue = Mathf.Abs(pos.x - bgSprite.width/2) - scrRange/2.0f;
			pos.x = pos.x + adjustValue;
		}
		
		transform.localPosition = new Vector3(pos.x, pos.y, 0f);
	}

	public void SetupWindow2(string text, Vector2 pos, float scaleRate)
	{
			textLabel.text  = text;

			bgSprite.width  = (int)textLabel.printedSize.x + ADJUSTMENT_BG_WIDTH;
			frameSprite.width = (int)textLabel.printedSize.x + ADJUSTMENT_FRAME_WIDTH;

			Vector3	newPos	= winPos.transform.localPosition;	
			Vector3	pos2;
			pos2 = new Vector3(newPos.x, winPos.transform.localPosition.y, winPos.transform.localPosition.z);
			// Beyond ±0.3, winPos moves to the opposite side, 24 units in from the background
			// edge: a width of 114 gives x -33 when pos.x is 0.5. Between the limits it stays
			// where it is.
			if(pos.x > 0.3f) {
					pos2.x = -(float)(bgSprite.width/2.0f - 24.0f);
					winPos.transform.localPosition		= pos2;
			} else if(pos.x < -0.3f) {
					pos2.x = (float)(bgSprite.width/2.0f - 24.0f);
					winPos.transform.localPosition		= pos2;
			}
			if(pos.y >= 0.6f) {
					pos.y	= 0.5f;
			}
			transform.position	= new Vector3(pos.x, pos.y, 0f);
			Vector3	v		= transform.localPosition;
			v.z				= 0.0f;
			transform.localPosition		= v;
	}
	
	#region -- ハンドラ --
	///<summary>
	///ウィンドウ押下時.
	///</summary>
	void OnPressWindow()
	{
		if(_onPressWindowCallback!=null)
			_onPressWindowCallback();
	}
	#endregion
	
}
