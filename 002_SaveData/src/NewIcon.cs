/*
 * Advances a looping frame animation on a new-item badge, either by rewriting a label's
 * font-sprite text or by swapping a sprite's atlas name; callers keep the returned timer and pass
 * it back each frame.
 */
using UnityEngine;

public class NewIcon
{
	public static float UpdateNewIconLabel(GameObject newIcon, float timer, string icon, string icon2, float timeScale = 1f)
	{
		if(newIcon.activeInHierarchy == false)
		{
			//非表示状態なら更新しない
			return timer;
		}
		
		UILabel[] label		= newIcon.GetComponentsInChildren<UILabel>();
		if(label == null) 
		{
			return timer;
		}
		// The timer becomes a two-digit frame index at 60 frames per second: timer 0.1 gives 6,
		// shown as "06", and 0.25 gives 15. When no matching glyph or sprite exists, the timer
		// resets to 0 and the loop restarts.
		float value			= 60f*timer*timeScale;
		int timeInt			= (int)value;
		string timeText		= (timeInt >= 10)? timeInt.ToString() : "0" + timeInt.ToString();
		if(label[0].bitmapFont.UsesSprite(icon + timeText))
		{
			label[0].text	= icon2 + timeText;
			timer			+= Time.deltaTime;
		}
		else
		{
			timer			= 0f;
		}
		
		return timer;
	}

	public static float UpdateNewIconSprite(GameObject newIcon, float timer, float timeScale = 1f)
	{
		// On low-spec devices the badge stays on its current frame.
		if(Utility.IsLowSpecDevice())
		{
			return timer;
		}

		if(newIcon.activeInHierarchy == false)
		{
			//非表示状態なら更新しない
			return timer;
		}
				
		float value	= 60f*timer*timeScale;
		int timeInt	= (int)value;
		string timeText = (timeInt >= 10)? timeInt.ToString() : "0" + timeInt.ToString();
		string name	= string.Format("New!!_{0}", timeText);
					
		UISprite sprite  = newIcon.GetComponent<UISprite>();
		UISpriteData data = sprite.atlas.GetSprite(name);
		if(data != null)
		{
			sprite.spriteName = name;
			timer	+= Time.deltaTime;
		}
		else
		{
			timer	= 0f;
		}

		return timer;
	}

}
