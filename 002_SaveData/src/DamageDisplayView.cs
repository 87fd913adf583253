/*
 * Shows a number using a fixed list of one-digit labels. The group is shifted so the used digits
 * are centered on pos, and critical or big-font hits punch the scale. The object destroys itself
 * after an interval, which is longer for criticals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageDisplayView : MonoBehaviour {

	private const float CRITICAL_REMOVE_INTERVAL = 1.2f;
	private const float CRITICAL_PUNCH_INTERVAL = 1.0f;

	private float interval;
	
	[SerializeField]
	private List<UILabel> damageLabelList = new List<UILabel>();
	[SerializeField]
	private float removeInterval = CRITICAL_PUNCH_INTERVAL;
	[SerializeField]
	private float digitSpace = 6.0f;

	void Awake() {
	}

	public void PlayDamageDisplay(int damage, Vector2 pos) {
		PlayDamageDisplay(damage, pos, false, false);
	}

	public void PlayDamageDisplay(int damage, Vector2 pos, bool isCritical, bool isBigFont) {
		// A negative value is shown as its absolute value with a green outline.
		bool minus = damage < 0;

		if (isCritical) {
			interval = CRITICAL_REMOVE_INTERVAL;
		} else {
			interval = removeInterval;
		}

		damage = Mathf.Abs(damage);
		int damageDigit = damage.ToString().Length;
		
		Vector3 tmpPos = new Vector3(pos.x, pos.y, transform.localPosition.z);
		// The group shifts by half the width of the unused labels. Example: 5 labels, damage 123
		// (3 digits), digitSpace 6 gives -(6 × 2) / 2 = -6.
		tmpPos.x += -(digitSpace * (damageLabelList.Count - damageDigit)) / 2.0f;
		transform.localPosition = tmpPos;

		int tmpNum = damage;
		// Label i gets the digit for 10^i, so the list runs from the ones digit upward.
		for( int i = 0;i < damageLabelList.Count;i++ )
		{
			int nn = tmpNum % 10;

			// A zero is blank only at positions at or past the digit count, so no leading zeros
			// appear. Example 105: i=1 shows "0" and i=3 is blank. A lone 0 still shows in label
			// 0, because damageDigit is 1 there.
			damageLabelList[i].text = (nn <= 0 && i >= damageDigit - 1 && (i >= damageDigit || damageDigit != 1)) ? string.Empty : nn.ToString();
			tmpNum /= 10;

			if (minus) {
				damageLabelList[i].effectColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);
			}
		}

		if (isCritical || isBigFont) {
			iTween.PunchScale(transform.gameObject, new Vector3(CRITICAL_REMOVE_INTERVAL, CRITICAL_REMOVE_INTERVAL, 1), CRITICAL_PUNCH_INTERVAL);
		}

		// A coroutine cannot start on an inactive object, so in that case the display is removed
		// at once.
		if (this.gameObject.activeInHierarchy) {
			StartCoroutine("RemoveDamageDisplay");
		} else {
			Destroy(this.gameObject);
		}
	}

	IEnumerator RemoveDamageDisplay(){
		yield return new WaitForSeconds(interval);
		Destroy(this.gameObject);
	}
}
