/*
 * Creates a treasure-chest item view under spriteParent and keeps it placed, on every LateUpdate,
 * at this object's local position plus the summed local positions of the offset objects. The chest
 * sprite is chosen by rarity and dungeon theme.
 */
using UnityEngine;

public class BossTreasureDropView : MonoBehaviour {

	[SerializeField] private GameObject spriteParent;
	[SerializeField] private GameObject [] offsetArray;

	private MapItemView dropBossContentsView;

	/// <summary>
	/// col 4 or higher mirrors the X target of every child TweenPosition.
	/// </summary>
	public void InitContentsView(int col , int rare, string iconName, GameObject pref, TileTreasureInfo.eContentsType type, DungeonsMasterData.eTheme theme = DungeonsMasterData.eTheme.Normal) {
		GameObject itemIconObject = NGUITools.AddChild(spriteParent, pref);

		dropBossContentsView = itemIconObject.GetComponent<MapItemView>();

		// Rarity is clamped into four chest variants. Example: rare 1 gives TreasureChest00, and
		// rare 6 gives TreasureChest03. Rare 0 or below also gives 00.
		string ssName = "TreasureChest" + Mathf.Clamp((rare - 1), 0, 3).ToString("D2");

		// 8bitモードでは【11_ローニング広野】と【21_神殿】八角形 (e.g宝箱、扉)
		if (theme == DungeonsMasterData.eTheme.LonelyIsland || theme == DungeonsMasterData.eTheme.Shrine) {
			ssName += "8bit";
		}
		dropBossContentsView.InitSSObject(ssName);
		dropBossContentsView.SetPosition(new Vector2(0.0f, 0.0f));
		dropBossContentsView.AddTreasureContents(iconName, type, true);

		UpdatePosition();

		// Negating to.x flips each tween's horizontal travel. Calling this again on the same
		// object flips it back.
		if(col >= 4){
			TweenPosition[] tpS = base.gameObject.GetComponentsInChildren<TweenPosition>();
			if(tpS != null && tpS.Length > 0)
			{
				foreach(TweenPosition tp in tpS)
				{
					var to = tp.to;
					to.x = to.x * -1;
					tp.to = to;
				}
			}
		}
	}

	public MapItemView GetDropBossContentsView() {
		return dropBossContentsView;
	}

	/// <summary>
	/// The position is pushed only when at least one offset object is set. Otherwise the item keeps
	/// its last position.
	/// </summary>
	private void UpdatePosition() {
		if (dropBossContentsView != null) {
			Vector3 tmpVec = transform.localPosition;

			if (offsetArray != null && offsetArray.Length > 0) {
				foreach (GameObject go in offsetArray) {
					tmpVec += go.transform.localPosition;
				}

				dropBossContentsView.UpdatePosition(tmpVec, Vector3.zero);
			}
		}
	}

	/// <summary>
	/// Running in LateUpdate picks up tween movement made during the frame's Update.
	/// </summary>
	void LateUpdate() {
		UpdatePosition();
	}
}
