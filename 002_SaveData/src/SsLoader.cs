/*
 * On Start, adds a draw manager with a transparent queue base and the set offset, plus a mesh
 * filter and renderer. If a prefab is assigned, it instantiates the prefab as a child at local Z
 * sSObjectZPos, unit scale, on the named layer.
 */
using UnityEngine;
using Library_SpriteStudio;

public class SsLoader : MonoBehaviour
{
	public GameObject	ssFile;						//!< スプライトスタジオのファイル.
	public int		renderQueueOffset;				//!< 描画プラオフセット.
	public float	sSObjectZPos			= 500.0f;		//!< 親から見たZ軸位置.

	public string	layerName		= "GameMain";	//!< 配置するレイヤ名.

	void Start()
	{
		gameObject.AddComponent<Script_SpriteStudio_DrawManagerView>();
		Script_SpriteStudio_DrawManagerView ssDrawManager = gameObject.GetComponent<Script_SpriteStudio_DrawManagerView>();
		ssDrawManager.KindRenderQueueBase = DrawManager.KindDrawQueue.TRANSPARENT;
		ssDrawManager.OffsetDrawQueue = renderQueueOffset;

		gameObject.AddComponent<MeshFilter>();
		gameObject.AddComponent<MeshRenderer>();

		// The components above are added even when no file is assigned.
		if (null == ssFile)
		{
			return;
		}

		// From here on the field holds the spawned instance rather than the assigned prefab.
		ssFile = Object.Instantiate(
			ssFile,
			new Vector3(0, 0, 0),
			Quaternion.identity) as GameObject;

		//!< 親から見たファイル位置を調整.
		ssFile.transform.parent = transform;
		ssFile.transform.localPosition = new Vector3(0, 0, sSObjectZPos);
		ssFile.transform.localScale = new Vector3(1, 1, 1);
		ssFile.layer = LayerMask.NameToLayer(layerName);
	}
}
