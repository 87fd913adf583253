/*
 * A trophy-get view that also sets a sprite, sized to its pixel dimensions, and a description
 * label.
 */
using UnityEngine;

public class ChallengeMissionResultView : TrophyGetView {
	[SerializeField] private UISprite sprite;
	[SerializeField] private UILabel descriptionLabel;
	public void SetSprite(string spriteName) {
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
	}
	public void SetDescription(string description) {
		descriptionLabel.text = description;
	}
}
