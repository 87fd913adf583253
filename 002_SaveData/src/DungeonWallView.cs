/*
 * Shows or hides one wall sprite chosen by index, either at once or by fading its alpha over a
 * given time. The sprite's parent is enabled before a fade-in and disabled once alpha has reached
 * zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DungeonWallView : MonoBehaviour {

	[SerializeField] UISprite[] spriteArray;

	/// <summary>
	/// Set by each SetActiveWall call and read on every frame of a running fade, so a later call
	/// with another index changes which sprite that fade drives.
	/// </summary>
	int spriteIndex;

	public void SetActiveWall(bool isActive, bool animation, float time = 0.5f, int index = 0) {
		spriteIndex = index;
		if (animation) {
			StartCoroutine(ExecuteWallAnimation(isActive, time));
		}
		else {
			spriteArray[spriteIndex].transform.parent.gameObject.SetActive(isActive);
			spriteArray[spriteIndex].alpha = (!isActive)? 0f : 1f;
		}
	}

	IEnumerator ExecuteWallAnimation(bool isActive, float time) {
		if (isActive) {
			spriteArray[spriteIndex].transform.parent.gameObject.SetActive(true);
		}
		float currentTime = 0f;
		float from = spriteArray[spriteIndex].alpha;
		float to = (!isActive)? 0f: 1f;
		
		if (from != to) {
			while (currentTime < time) {

				currentTime += Time.deltaTime;
				currentTime = Mathf.Min(currentTime, time);
				
				float alpha = Mathf.Lerp(from, to, currentTime / time);
				spriteArray[spriteIndex].alpha = alpha;
				
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}

		if (to == 0f) {
			spriteArray[spriteIndex].transform.parent.gameObject.SetActive(false);
		}
	}
}
