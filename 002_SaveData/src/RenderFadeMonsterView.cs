/*
 * Shows one SpriteStudio monster under an offset object. Each update destroys the previous
 * instance, loads the prefab through the asset bundle manager, places it at the given x and y with
 * this object's own z, and plays the named animation count times. OnDestroy lowers the reference
 * counter for the stored path.
 */
using UnityEngine;

public class RenderFadeMonsterView : MonoBehaviour {

	[SerializeField]
	private GameObject renderFadeMonsterOffset;

	protected Script_SpriteStudio_PartsRoot ssPartsRoot;
	protected string ssPartsPrefPath;

	public void UpdateRenderFadeMonsterObject(string prefName, string animName, int count, Vector3 position) {
		
		// すでにあるものは削除
		if (ssPartsRoot != null) {
			Destroy( ssPartsRoot.gameObject );
			ssPartsRoot = null;
		}

		// 必要コンポーネント追加
		if (renderFadeMonsterOffset.GetComponent<Script_SpriteStudio_DrawManagerView>() == null) {
			// Only the draw manager is checked, so all three components are added together on the
			// first call.
			renderFadeMonsterOffset.AddComponent<Script_SpriteStudio_DrawManagerView>();
			renderFadeMonsterOffset.AddComponent<MeshFilter>();
			renderFadeMonsterOffset.AddComponent<MeshRenderer>();
		}

		// プレファブ読み込み
		ssPartsPrefPath = "SpriteStudioFiles/Prefab/" + prefName;
		// The key is "RenderFadeMonsterView_" plus the path; OnDestroy lowers the counter for
		// whichever path is stored at that time.
		GameObject ssObject = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(ssPartsPrefPath, "RenderFadeMonsterView_" + ssPartsPrefPath);
		GameObject ssObjectInstance = NGUITools.AddChild( renderFadeMonsterOffset, ssObject );
		ssPartsRoot = ssObjectInstance.GetComponent<Script_SpriteStudio_PartsRoot>();

		// 位置の調整
		Vector3 pos = position;
		pos.z = transform.position.z; // 自身のZ座標に
		renderFadeMonsterOffset.transform.position = pos;

		int ssAnimeNo = ssPartsRoot.AnimationGetIndexNo( animName );
		// count is passed as the play count.
		ssPartsRoot.AnimationPlay( ssAnimeNo, count, -1, 0.0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, "", int.MinValue, "", int.MaxValue );

	}

	private void OnDestroy() {

		ssPartsRoot = null;

		if (!string.IsNullOrEmpty (ssPartsPrefPath)) {
			DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(ssPartsPrefPath, "RenderFadeMonsterView_" + ssPartsPrefPath);
			ssPartsPrefPath = null;
		}
	}
}
