/*
 * Loads a prefab named by ssFileName through DRAssetBundleManager from a fixed prefab folder, then
 * sets up the draw manager and mesh components and spawns the prefab as a child. It returns early
 * with an error log, before adding any component, if the name is empty or the load fails.
 * OnDestroy lowers the manager's reference counter using the same path and key.
 */
using UnityEngine;
using Library_SpriteStudio;

public class SsLoaderVer135 : MonoBehaviour
{
	public string	ssFileName;						//!< スプライトスタジオのファイル名.
	public int		renderQueueOffset;				//!< 描画プラオフセット.

	private GameObject ssFile;
	public float	sSObjectZPos			= 500.0f;		//!< 親から見たZ軸位置.

	public string	layerName		= "GameMain";	//!< 配置するレイヤ名.

	void Start()
	{
		if (string.IsNullOrEmpty(ssFileName))
		{
			Debug.LogError("SsLoaderVer135 Start ssFileName is null. gameObject.name:" + gameObject.name);
			return;
		}

		const string SPRITE_STUDIO_FILEPREFAB_PATH = "SpriteStudioFiles/Prefab/";
		// Example: ssFileName "Foo" gives path "SpriteStudioFiles/Prefab/Foo" and key
		// "SsLoaderVer135_SpriteStudioFiles/Prefab/Foo".
		string path = SPRITE_STUDIO_FILEPREFAB_PATH + ssFileName;

		//!< プレハブを読み込む.
		GameObject pref = DRAssetBundleManager.GetInstance().LoadSpriteStudioObject(path,"SsLoaderVer135_"+ path);
		if (null == pref)
		{
			Debug.LogError("SsLoaderVer135 Start pref is null. gameObject.name:" + gameObject.name + " path:"+ path);
			return;
		}
		gameObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
		Script_SpriteStudio_DrawManagerView ssDrawManager = gameObject.GetComponent<Script_SpriteStudio_DrawManagerView>();
		ssDrawManager.KindRenderQueueBase = DrawManager.KindDrawQueue.TRANSPARENT;
		ssDrawManager.OffsetDrawQueue = renderQueueOffset;

		//!< 必要なコンポーネントを仮で所持させています.
		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent<MeshRenderer>();

		ssFile = Object.Instantiate(
			pref,
			new Vector3(0, 0, 0),
			Quaternion.identity) as GameObject;

		//!< 親から見たファイル位置を調整.
		ssFile.transform.parent = transform;
		ssFile.transform.localPosition = new Vector3(0, 0, sSObjectZPos);
		ssFile.transform.localScale = new Vector3(1, 1, 1);
		ssFile.layer = LayerMask.NameToLayer(layerName);
	}

	void OnDestroy()
	{
		ssFile = null;
		Debug.Log("SsLoaderVer135 OnDestroy ssFileName:" + ssFileName);
		// The decrement depends only on the name being set, so it also runs when Start returned
		// early after a failed load.
		if (!string.IsNullOrEmpty(ssFileName))
		{
			const string SPRITE_STUDIO_FILEPREFAB_PATH = "SpriteStudioFiles/Prefab/";
			string path = SPRITE_STUDIO_FILEPREFAB_PATH + ssFileName;
			DRAssetBundleManager.GetInstance().SubtractionSpriteStudioReferenceCounter(path, "SsLoaderVer135_" + path);
		}
	}
}
